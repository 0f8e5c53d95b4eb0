/*
 * Pairs an angle Alpha with a radius R as a mutable value.
 */
namespace zalbeLia
{
	public struct PolarCoordinates {
		public double Alpha;
		public double R;
		public PolarCoordinates(double a, double r) {
			Alpha = a;
			R = r;
		}
	}
}
