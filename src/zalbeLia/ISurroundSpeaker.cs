/*
 * Describes one speaker: a display name, an LFE flag and a polar position.
 */
using System.Windows.Forms;


namespace zalbeLia
{
	public interface ISurroundSpeaker
	{
		string Name {get;}
		bool IsLFE {get;}
		PolarCoordinates Coordinates {get;}
	}
}
