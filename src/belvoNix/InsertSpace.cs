/*
 * Chooses the stripes an insert applies to and lets a modal dialog edit the shared insertInfo.
 */
using System;
using zalbeLia;
using System.Runtime.InteropServices;
using NativeControlsInterop;

namespace belvoNix
{
	unsafe internal partial class InsertSpace : IDisposable
	{
		TimePos start = new TimePos();
		TimePos length = new TimePos();
		InsertInfo insertInfo;

		protected StripeID *GetTracksToProcess()
		{
			// When applyToAllTracks is set, every project stripe is taken deep; otherwise the
			// selected stripes are chain-expanded.
			return insertInfo.applyToAllTracks
				? QD.sgsAll(QD.getProject(), StripeMode.SelectAllDeep)
			: QD.sgcChainExpand3(QD.getSelectedStripeIDs(), true);
		}

		protected void ShowDialog()
		{
			// The dialog is owned by the main window handle.
			new InsertDialog(insertInfo).ShowDialog(new Win32Window(QD.hwind));
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}
