using System;
using System.Drawing;

namespace syriVo
{
	/// <summary>
	/// A colour held as hue (degrees, 0 to 360), lightness and saturation (0 to 1), so it can be
	/// made lighter or darker without changing its tint. Alpha is kept as given.
	/// </summary>
	public class HLSRGB
	{
		private int alpha;
		private float hue;
		private float luminance;
		private float saturation;

		public HLSRGB(Color color)
		{
			alpha = color.A;
			float r = color.R / 255f;
			float g = color.G / 255f;
			float b = color.B / 255f;
			float max = Math.Max(r, Math.Max(g, b));
			float min = Math.Min(r, Math.Min(g, b));
			luminance = (max + min) / 2;
			if (max == min)
			{
				// Greys have no hue or saturation.
				hue = 0;
				saturation = 0;
				return;
			}
			float delta = max - min;
			saturation = luminance <= 0.5f ? delta / (max + min) : delta / (2 - max - min);
			if (r == max)
				hue = (g - b) / delta;
			else if (g == max)
				hue = 2 + (b - r) / delta;
			else
				hue = 4 + (r - g) / delta;
			hue *= 60;
			if (hue < 0)
				hue += 360;
		}

		/// <summary>
		/// Raises the lightness by amount (0.1 is ten points on the 0 to 1 scale), up to white.
		/// </summary>
		public void LightenColor(float amount)
		{
			luminance = Math.Min(1f, luminance + amount);
		}

		public Color Color
		{
			get
			{
				if (saturation == 0)
				{
					int grey = ToByte(luminance);
					return Color.FromArgb(alpha, grey, grey, grey);
				}
				float m2 = luminance <= 0.5f ? luminance * (1 + saturation) : luminance + saturation - luminance * saturation;
				float m1 = 2 * luminance - m2;
				return Color.FromArgb(alpha,
					ToByte(HueToValue(m1, m2, hue + 120)),
					ToByte(HueToValue(m1, m2, hue)),
					ToByte(HueToValue(m1, m2, hue - 120)));
			}
		}

		private static float HueToValue(float m1, float m2, float h)
		{
			if (h < 0)
				h += 360;
			else if (h >= 360)
				h -= 360;
			if (h < 60)
				return m1 + (m2 - m1) * h / 60;
			if (h < 180)
				return m2;
			if (h < 240)
				return m1 + (m2 - m1) * (240 - h) / 60;
			return m1;
		}

		private static int ToByte(float v)
		{
			return (int)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255);
		}
	}
}
