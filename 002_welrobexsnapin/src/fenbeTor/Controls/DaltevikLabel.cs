using System.Windows.Forms;

namespace fenbeTor.Controls
{
	/// <summary>A label drawn double buffered, that can stand on a transparent background.</summary>
	public class DaltevikLabel : Label
	{
		public DaltevikLabel()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
		}
	}
}
