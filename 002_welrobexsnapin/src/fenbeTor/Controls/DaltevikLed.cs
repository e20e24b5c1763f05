using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace fenbeTor.Controls
{
	/// <summary>
	/// A LED with a label: off (dark), on, or blinking every BlinkInterval milliseconds.
	/// </summary>
	public class DaltevikLed : Control
	{
		public enum LedState
		{
			Off,
			On,
			Blink
		}

		public enum LedStyle
		{
			Circular,
			Rectangular
		}

		public enum LedLabelPosition
		{
			Left,
			Right
		}

		private LedState state = LedState.Off;
		private bool lit = false;
		private Timer blinkTimer = new Timer();

		public DaltevikLed()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			LedColor = Color.GreenYellow;
			LedSize = new SizeF(16F, 16F);
			Label = string.Empty;
			blinkTimer.Interval = 500;
			blinkTimer.Tick += new EventHandler(OnBlink);
		}

		public LedStyle Style { get; set; }
		public Color LedColor { get; set; }
		public SizeF LedSize { get; set; }
		public string Label { get; set; }
		public LedLabelPosition LabelPosition { get; set; }

		public int BlinkInterval
		{
			get { return blinkTimer.Interval; }
			set { blinkTimer.Interval = value; }
		}

		public LedState State
		{
			get { return state; }
			set
			{
				state = value;
				lit = value != LedState.Off;
				blinkTimer.Enabled = value == LedState.Blink;
				Invalidate();
			}
		}

		/// <summary>Whether the LED is lit now (while blinking, every other interval).</summary>
		public bool Lit
		{
			get { return lit; }
		}

		private void OnBlink(object sender, EventArgs e)
		{
			lit = !lit;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			SizeF text = e.Graphics.MeasureString(Label, Font);
			float ledX = LabelPosition == LedLabelPosition.Left ? text.Width : 0;
			RectangleF led = new RectangleF(ledX, (Height - LedSize.Height) / 2, LedSize.Width - 1, LedSize.Height - 1);
			Color color = lit ? LedColor : ColorManager.StepColor(LedColor, 30);
			using (LinearGradientBrush brush = new LinearGradientBrush(led, ColorManager.StepColor(color, 160), color, LinearGradientMode.ForwardDiagonal))
			using (Pen border = new Pen(ColorManager.StepColor(LedColor, 20)))
			{
				if (Style == LedStyle.Circular)
				{
					e.Graphics.FillEllipse(brush, led);
					e.Graphics.DrawEllipse(border, led);
				}
				else
				{
					e.Graphics.FillRectangle(brush, led);
					e.Graphics.DrawRectangle(border, led.X, led.Y, led.Width, led.Height);
				}
			}
			float labelX = LabelPosition == LedLabelPosition.Left ? 0 : LedSize.Width + 2;
			using (Brush brush = new SolidBrush(ForeColor))
				e.Graphics.DrawString(Label, Font, brush, labelX, (Height - text.Height) / 2);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				blinkTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
