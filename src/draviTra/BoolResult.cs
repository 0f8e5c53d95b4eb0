namespace draviTra
{
	/// <summary>
	/// The outcome of a test that only tells pass or fail, e.g. a native test's return value.
	/// </summary>
	public class BoolResult : InordeTixResult
	{
		bool ok;

		public BoolResult(bool ok)
		{
			this.ok = ok;
		}

		public bool Success()
		{
			return ok;
		}

		public override string ToString()
		{
			return ok ? "returned true" : "returned false";
		}
	}
}
