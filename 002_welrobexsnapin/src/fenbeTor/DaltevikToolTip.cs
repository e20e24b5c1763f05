using System.Drawing;
using System.Windows.Forms;

namespace fenbeTor
{
	/// <summary>
	/// A tool tip drawn with a border of its own colour (balloon tool tips keep the system's look),
	/// of a fixed Size when AutoSize is off.
	/// </summary>
	public class DaltevikToolTip : ToolTip
	{
		public DaltevikToolTip()
		{
			BorderColor = SystemColors.WindowFrame;
			AutoSize = true;
			Size = new Size(200, 60);
			OwnerDraw = true;
			Popup += new PopupEventHandler(OnPopup);
			Draw += new DrawToolTipEventHandler(OnDraw);
		}

		public Color BorderColor { get; set; }
		public bool AutoSize { get; set; }
		public Size Size { get; set; }

		private void OnPopup(object sender, PopupEventArgs e)
		{
			if (!AutoSize)
				e.ToolTipSize = Size;
		}

		private void OnDraw(object sender, DrawToolTipEventArgs e)
		{
			e.DrawBackground();
			using (Pen pen = new Pen(BorderColor))
				e.Graphics.DrawRectangle(pen, 0, 0, e.Bounds.Width - 1, e.Bounds.Height - 1);
			e.DrawText();
		}
	}
}
