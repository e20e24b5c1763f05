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
    }
}
