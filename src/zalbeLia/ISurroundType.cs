/*
 * Names a speaker layout and holds its speaker list and an int LFESpeaker.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace zalbeLia
{
	public interface ISurroundType
	{
		string Name {get;}
		List<ISurroundSpeaker> Speakers {get;}
		int LFESpeaker {get;}
	}
}
