using System.Windows.Forms;

namespace FirmwareUtility
{
    /// <summary>
    /// The card grid: double buffered, so that the blinking beacon cells redraw without flicker.
    /// </summary>
    public class DaltevikDataGridView : DataGridView
    {
        public DaltevikDataGridView()
        {
            DoubleBuffered = true;
        }

        /// <summary>
        /// A cell by column name and row. Setting it replaces the cell there: Mono inserts the new
        /// cell before the old one instead, so the old one is taken out again.
        /// </summary>
        public new DataGridViewCell this[string columnName, int rowIndex]
        {
            get { return base[columnName, rowIndex]; }
            set
            {
                base[columnName, rowIndex] = value;
                DataGridViewCellCollection cells = Rows[rowIndex].Cells;
                if (cells.Count > ColumnCount)
                    cells.RemoveAt(value.ColumnIndex + 1);
            }
        }
    }
}
