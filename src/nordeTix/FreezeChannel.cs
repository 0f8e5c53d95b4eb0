/*
 * Test case base whose run calls setUp and then records Freeze's outcome in the test result.
 * Subclasses supply setUpFreeze and fileName. The constructor creates two native time units, which
 * Dispose destroys along with channelId.
 */
using System;
using System.Runtime.InteropServices;

using zalbeLia;
using draviTra;

namespace nordeTix
{
	public abstract unsafe partial class FreezeChannel : TestCaseOld, IDisposable
	{
		protected StripeIDType *channelId;
		protected TimeUnit *calcFrom, calcCutBy;
		protected abstract void setUpFreeze();

		protected abstract String fileName
		{
			get;
		}

		protected virtual TimeUnit * TruncateSongAt()
		{
			return null;
		}

		public FreezeChannel()
		{
			calcFrom = QD.timeUnitCreate(0L);
			calcCutBy = QD.timeUnitCreate(44100L);
		}

		public override void doRunInternal(ITestResult result)
		{
			// setUp runs first so that Freeze sees prepared state.
			setUp();
			result.setResult(this, Freeze());
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				QD.StripeIDDestroy(ref channelId);
				QD.TimeUnitDestroy(ref calcFrom);
				QD.TimeUnitDestroy(ref calcCutBy);
			}
		}

		public sealed override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
