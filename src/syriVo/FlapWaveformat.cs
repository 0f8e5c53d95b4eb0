/*
 * Holds a sample rate, a channel count and a bit format, plus a fixed list of display labels for
 * bit formats.
 */
namespace syriVo
{
	/// <summary>
	/// Summary description for FlapWaveformat.
	/// </summary>
	public class FlapWaveformat
	{
		public static string [] WaveBitFormatDescription = 
			{ "16 bit", "24 bit", "24 bit unpacked", "32 bit float", "64 bit float" };

		public int            nSamplesPerSec;
		public int            nChannels;
		public WaveBitFormat	bitFormat;
		public FlapWaveformat()
		{
		}
	}
}
