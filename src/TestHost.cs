using System.Drawing;
using System.Runtime.InteropServices;
using draviTra;

internal partial class Module1
{
	internal static unsafe TestHost* testHost;
	internal static bool testingInProgress;

	/// <summary>
	/// Opens the test pane, with the test window at +4; with autoTest every test runs at once.
	/// </summary>
	internal static unsafe void DoTests([MarshalAs(UnmanagedType.U1)] bool autoTest, [MarshalAs(UnmanagedType.U1)] bool startup)
	{
		if (testHost == null)
		{
			testHost = (TestHost*)@new((uint)sizeof(TestHost));
			*(int*)((byte*)testHost + 4) = GCHandle.ToIntPtr(GCHandle.Alloc(new FormMessage(autoTest))).ToInt32();
		}
		WindowsFormsHostUserControl_Show((WindowsFormsHostUserControl*)testHost);
	}
}
