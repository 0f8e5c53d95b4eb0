using draviTra;

namespace zalbeLia
{
	public class TestCaseNewPrj : TestCase
	{
		/// <summary>
		/// Runs before each test, so tests never share tracks or parts.
		/// </summary>
		public override void setUp ()
		{
			// Before each test method
			
			sylenex.Instance.loading.NewProject();
		}
	}
}
