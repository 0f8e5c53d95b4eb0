/*
 * Declares the contract for per-channel surround positions, mute or solo states for inputs and
 * speakers, LFE level, and a per-speaker gain lookup.
 */
using System.Windows.Forms;


namespace zalbeLia
{
	public interface ISurroundParameters
	{
		PolarCoordinates GetCoordinates(int channel);
		void SetCoordinates(int channel, PolarCoordinates channelCoordinates);
		SpeakerState GetInputState(int inputCh);
		void SetInputState(int inputCh, SpeakerState state);
		int NumInputs {get;}

		ISurroundType CurrentSurroundType {get;}
		
		void SetResponseSpeed(double speed);
		bool LockInputChannelsRelativePosition {get; set;}
		void SetSpeakerState(int speaker, SpeakerState state);
		SpeakerState GetSpeakerState(int speaker);
		double LFELevel {get; set;}
		
		void OpenProperties();
		void SurroundConfiguration();
		double GetGain(int forChannel, int speaker);
	}
	
	/// <summary>
	/// Shared by inputs and speakers; Normal is the enum's default value (zero).
	/// </summary>
	public enum SpeakerState
	{
		Normal,
		Mute,
		Solo
	}
}
