/*
 * Holds a settable channel list for tests; it stays null until Channels is assigned.
 */
using System.Collections.Generic;

namespace zalbeLia
{
	public class MockIOChannelsConfiguration : IOChannelsConfiguration
	{
		private List<IOChannel> channels;
		public List<IOChannel> Channels 
		{ 
			get 
			{
				return channels;
			}
			set
			{
				channels = value;
			}
		}
	}
}
