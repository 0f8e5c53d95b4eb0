/*
 * Gives a named test I/O channel whose sub-channel list starts empty and is returned live. Callers
 * add sub-channels to it directly, SubChannelsCount follows that list, and ToString shows the
 * name.
 */
using System.Collections.Generic;

namespace zalbeLia
{
	public class MockIOChannel : IOChannel
	{
		private List<IOSubChannel> subChannels = new List<IOSubChannel>();
		
		private string name;
		
		public List<IOSubChannel> SubChannels 
		{
			get 
			{
				return subChannels;
			}
		}

		public string Name 
		{
			get 
			{
				return name;
			}
		}

		public int SubChannelsCount 
		{
			get 
			{
				return subChannels.Count;
			}
		}

		public MockIOChannel(string name)
		{
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
	}
}
