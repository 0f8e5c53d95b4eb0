namespace syleNex.UI
{
	// create one class implementing message handling interface
	internal struct SignalPathWindowImpl
	{
		public class SignalPathEventHandler
		{
			public void ChannelSelected(zalbeLia.MStripeID id)
			{
				// Forwards the stripe mode and order to the native channel selection.
				Native.selectChannel(id.Mode, id.Order);
			}
		}
	}
}
