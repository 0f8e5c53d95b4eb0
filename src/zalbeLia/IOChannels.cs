/*
 * Describes a configuration as a list of named I/O channels, each exposing its named sub-channels
 * and how many there are.
 */
using System.Collections.Generic;

namespace zalbeLia
{
    public interface IOChannelsConfiguration
    {
	    List<IOChannel> Channels { get; }
    }
	
	public interface IOChannel
	{
		string Name { get; }
		int SubChannelsCount { get; }
		List<IOSubChannel> SubChannels { get; }
	}
	
	public interface IOSubChannel
	{
		string Name { get; }
	}
}
