/*
 * Lightens or darkens a colour by blending each of its red, green and blue channels toward white
 * or black, keeping its alpha channel.
 */
using System;
using System.Drawing;

namespace fenbeTor.Controls
{
	public class ColorManager : object
	{
		/// <summary>
		/// Linear blend bg + alpha * (fg - bg), clamped to 0..255; e.g. fg 100, bg 255 and alpha
		/// 0.5 give 177.5.
		/// </summary>
		public static double BlendColour(double fg, double bg, double alpha)
		{
			double Result = bg + (alpha * (fg - bg));
			if (Result < 0.0)
			{
				Result = 0.0;
			}
			if (Result > 255)
			{
				Result = 255;
			}
			return Result;
		}

		/// <summary>
		/// Alpha 100 returns clr unchanged. Otherwise alpha is clamped to 0..200: above 100 it
		/// blends toward 255, below 100 toward 0. E.g. 150 turns red 100 into 177, 50 turns it into
		/// 50, and 200 gives white.
		/// </summary>
		public static Color StepColor(Color clr, int alpha)
		{
			if (alpha == 100)
			{
				return clr;
			}
			else
			{
				Byte a = clr.A;
				Byte Red = clr.R;
				Byte Green = clr.G;
				Byte Blue = clr.B;

				float short_red = 0;
				int edit_alpha;
				edit_alpha = Math.Min(alpha, 200);

				double saturation_amount = (Math.Max(edit_alpha, 0) - 100.0) / 100.0;
				//   lighten

				if (saturation_amount > 0)
				{
					short_red = 255.0f;
					saturation_amount = 1.0 - saturation_amount;

				}
				//    darken

				else
				{
					short_red = 0.0f;
					saturation_amount = 1.0 + saturation_amount;
				}


				Red = (Byte)BlendColour(Red, short_red, saturation_amount);
				Green = (Byte)BlendColour(Green, short_red, saturation_amount);
				Blue = (Byte)BlendColour(Blue, short_red, saturation_amount);

				return Color.FromArgb(a, Red, Green, Blue);
			}
		}

	}
}
