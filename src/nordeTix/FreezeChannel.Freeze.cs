using draviTra;

namespace nordeTix
{
	public abstract unsafe partial class FreezeChannel
	{
		/// <summary>
		/// Freezes the channel over the set range into fileName and reports whether the engine did.
		/// </summary>
		protected InordeTixResult Freeze()
		{
			setUpFreeze();
			return new BoolResult(QD.FreezeChannel(channelId, calcFrom, calcCutBy, TruncateSongAt(), fileName));
		}
	}
}
