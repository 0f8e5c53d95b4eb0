using System;

namespace SurroundVSTGui
{
	internal class Decibels
	{
		/// <summary>
		/// Converts an amplitude ratio to decibels: 1.0 gives 0 dB and 0.5 gives about -6.0 dB.
		/// </summary>
		public	static double ToDb(double r) 
		{
			return 20.0 * Math.Log10(r);
		}

		public	static string ToString(double r) 
		{
			// Log10(0) is negative infinity, so silence gets its own label.
			if (r == 0) return "-Inf";
			return ToDb(r).ToString("F1");
		}

		// volume calculation - the higher the threshold the more strongly will the lower values differ
		const double threshold1 = 0.5;           

		// 0..1 range increased by translated slider position to exceed linear volume calculation
		const double coeff1 = 0.35;
		// 1..threshold range increased by translated slider position to exceed linear volume calculation                   
		const double coeff2 = 1.1;
		double thresholdCalc;
		public int Maximum = 100;
		public int Minimum = 0;

		public Decibels(int Minimum, int Maximum) 
		{
			this.Maximum = Maximum;
			this.Minimum = Minimum;
			thresholdCalc = Math.Pow(10, -0.875);
		}

		/// <summary>
		/// On 0..100, slider 100 gives 1.0. Slider 50 gives 10^-0.875, about 0.133, which equals
		/// thresholdCalc, the point where ValueToSlider switches formula.
		/// </summary>
		public double ValueFromSlider(int currentVal)
		{
			if (currentVal == Minimum) return 0;
			double y = (double)(currentVal - Minimum) / (double)(Maximum - Minimum);

			// increase volume towards lower levels
			double value = Math.Pow(10, coeff1 * (y - 1) * 100.0 / 20.0);
			if (y < threshold1)
			{
				// put extra emphasis in low part of signal
				value *= Math.Pow(10, coeff2 * (y - threshold1) * 100.0 / 20.0);
			}
			return value;
		}

		public int ValueToSlider(double value) 
		{
			if (value <= 0) return Minimum;
			if (value >= 1) return Maximum;
			double y;
			if (value <= thresholdCalc) {
				// translated threshold2sliderPos
				y = 0.9 + 0.2 * Math.Log10(value);
				// translated threshold2 sliderPos
				y /= coeff1 + coeff2;
				// apply slider range
				y *= (Maximum - Minimum);
			}
			else {
				// translated output when Threshold2
				y = (Maximum - Minimum) * (1 + 0.5714285714285714 * Math.Log10(value));
			}
			return Minimum + (int)Math.Round(y);
		}

	}
}
