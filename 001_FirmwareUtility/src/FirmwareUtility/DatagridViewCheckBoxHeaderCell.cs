/*
 * Draws a check box centred in a column header and toggles it on clicks that land on it. Paint
 * works out the box's position and size and, the first time it runs on a grid, subscribes to that
 * grid's ColumnHeaderMouseClick. The click handler hit-tests against that geometry, flips Checked
 * and raises OnCheckBoxClicked with the new state. A click can only register after the cell has
 * been painted at least once.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace FirmwareUtility
{
    public delegate void CheckBoxClickedHandler(bool state);

    /// <summary>
    /// A column header cell that draws a check box; a click on the box toggles it and raises
    /// OnCheckBoxClicked with the new state. The click comes from the grid's ColumnHeaderMouseClick,
    /// which both .NET and Mono raise (Mono does not pass header clicks to the header cell).
    /// </summary>
    public class DatagridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// These three fields are written only by Paint, so the hit test is only accurate for the
        /// most recently painted bounds.
        /// </summary>
        private Point checkBoxLocation;
        private Size checkBoxSize;
        private Point cellLocation;
        private bool isChecked = false;
        private DataGridView clickSource;

        public event CheckBoxClickedHandler OnCheckBoxClicked;

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                // Setting the same value returns early, so it causes no repaint.
                if (isChecked == value)
                    return;
                isChecked = value;
                // A cell that has not yet been added to a grid just stores the value.
                if (DataGridView != null)
                    DataGridView.InvalidateCell(this);
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
            checkBoxSize = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);
            // For example, a cell at X 10 that is 100 wide, with a 13-wide glyph, puts the box at
            // 10 + 87 / 2 = 53.
            checkBoxLocation = new Point(cellBounds.X + (cellBounds.Width - checkBoxSize.Width) / 2,
                                         cellBounds.Y + (cellBounds.Height - checkBoxSize.Height) / 2);
            cellLocation = cellBounds.Location;
            // When the cell has moved to a different grid, the handler is removed from the old
            // grid first, so one click is never handled by two grids.
            if (clickSource != DataGridView)
            {
                if (clickSource != null)
                    clickSource.ColumnHeaderMouseClick -= OnHeaderMouseClick;
                clickSource = DataGridView;
                clickSource.ColumnHeaderMouseClick += OnHeaderMouseClick;
            }
            CheckBoxRenderer.DrawCheckBox(graphics, checkBoxLocation,
                isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
        }

        private void OnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // e.X and e.Y are relative to the header cell. Adding the cell's location puts the
            // point in grid coordinates, the same frame as checkBoxLocation.
            Point p = new Point(e.X + cellLocation.X, e.Y + cellLocation.Y);
            // The grid raises this event for every header, so clicks on other columns are filtered
            // out here.
            if (e.ColumnIndex == ColumnIndex && new Rectangle(checkBoxLocation, checkBoxSize).Contains(p))
            {
                // Checked toggles the state and invalidates the cell, and the event then reports
                // the state after the toggle.
                Checked = !isChecked;
                if (OnCheckBoxClicked != null)
                    OnCheckBoxClicked(isChecked);
            }
        }
    }
}
