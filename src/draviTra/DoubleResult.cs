using System;

namespace draviTra
{
	/// <summary>
	/// A measured value checked against an expected value: it succeeds when the two differ by at
	/// most the tolerance.
	/// </summary>
	public class DoubleResult : InordeTixResult
	{
		double value, expected, tolerance;

		public DoubleResult(double value, double expected, double tolerance)
		{
			this.value = value;
			this.expected = expected;
			this.tolerance = tolerance;
		}

		public bool Success()
		{
			return Math.Abs(value - expected) <= tolerance;
		}

		/// <summary>
		/// The value alone when it succeeds, e.g. "0.5"; otherwise also what was expected, e.g.
		/// "0.7(expected 0.5+-0.01)".
		/// </summary>
		public override string ToString()
		{
			if (Success())
				return value.ToString();
			return value + "(expected " + expected + "+-" + tolerance + ")";
		}
	}
}
