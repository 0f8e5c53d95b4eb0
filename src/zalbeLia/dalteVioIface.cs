/*
 * Declares the contracts for a song model and the services that edit, load and build it. A song
 * holds channels that it lists by MStripeID.StripeMode and removes by MStripeID. Each channel
 * holds track items placed by ITimeUnit offsets and lengths. Time values are ITimeUnit, combined
 * through Add and Subtract, and spans and positions are built on them. InTrackFactory creates
 * these values, and MTimeUnit and MTimeUnitSpan implement the unit and span contracts.
 */
using System.Collections;
using System.Drawing;

namespace zalbeLia
{
	/// <summary>
	/// The managed syleNex interface. Contains all classes
	/// that represent a song, and some useful enums and defines.
	/// </summary>
	public interface IChannel			
	{
		bool IsMIDI { get; } 

        // Items
        int numberOfParts { get; }

        ITimeUnit GetPartOffset (int part);
        ITimeUnit GetPartLength (int part);
        ITimeUnit GetPartLengthWithSpeed (int part);
        void AddPart (ITrackItem item);
        ArrayList Parts { get;  }

        IChannelHeight ChannelHeight { get; }
        Color ChannelColor { get; }

        void NormalizeZOrders ();
        string Name { get; set; }
	}

    public interface IChannelHeight
    {
        double GetHeight (double baseHeight);
    }


	public interface ISong
	{
		ArrayList GetChannels (MStripeID.StripeMode mode);
		void AddAudioTrack (string waveFile, ITimeUnit offset);
		void AddAudioTrack (string waveFile);

        /// <summary>
        /// With ManagedStripeID, two ids match when their mode and order are equal, so any instance
        /// that carries those values selects the channel.
        /// </summary>
        void RemoveChannel (MStripeID id);
        void AddChannel (IChannel ch);
        ITimeUnit TotalLength { get; }

        IChannel GetTrack (int track);

        ISongLock GetLockRead (int timeout);
        ISongLock GetLockWrite (int timeout);
	}

	public interface ITimeMode
	{
		string name { get; }
		string text { get; }
		int customFps { get; set; }

		void SetFromString (ITimePos pos, string str);
	}

	public interface ITimePos
	{
		string ToString ();
		void SetFromString (string s);
		ITimeMode timeMode { get; set; }
		ArrayList GetTimeModes ();
	}

	///<summary>
	/// ITimeUnit defines a time unit with addition and subtraction.
	/// The time is stored in 'fractions' because a TimeUnit can
	/// represent different time units.
	///</summary>
	public interface ITimeUnit
	{
		long Time { get; set; }
		/// <summary>
		/// MTimeUnit returns a new unit from Add and Subtract and leaves both operands unchanged,
		/// so callers must keep the result.
		/// </summary>
		ITimeUnit Add (ITimeUnit a);
		ITimeUnit Subtract (ITimeUnit a);
	}

	///<summary>
	/// ITimeUnitSpan defines a length of time.
	///</summary>
	public interface ITimeUnitSpan
	{
		bool IsEmpty ();
		ITimeUnit Start { get; }
        ITimeUnit End { get; }
        /// <summary>
        /// In MTimeUnitSpan, Length is End minus Start, so a span from 10 to 25 gives 15, and an
        /// empty span has no Length to read.
        /// </summary>
        ITimeUnit Length { get; }
	}

	public interface ITrackItem
	{
		ITimeUnit Offset { get; set; }
		float Speed { get; set; }
        ITimeUnit Length { get; set; }
        ITimeUnit Indent { get; set; }
        string Name { get; set; }
        int ZOrder { get; set; }
	}

	public interface IWaveFile
	{
		string FileName { get; set; }
		string Format { get; }
	}

	public interface InTrackEditing
	{
		void Cut (ITimeUnitSpan span);
		void Copy (ITimeUnitSpan span);
		void Paste (ITimeUnitSpan span);
		void Paste ();
		void SelectTrack (int track);
	}

	public interface InTrackEnvironment
	{
		Color GetColor (int colorCode);
	}

	public interface InTrackFactory
	{
		ITimeUnit TimeUnit (long time);
		ITimeUnit TimeUnit ();
		ITimePos TimePos (long time);
		ITimeUnitSpan TimeUnitSpan (ITimeUnit a, ITimeUnit b);
		ITimeUnitSpan TimeUnitSpan ();
		ITrackItem TrackItem (string fileName);
		IWaveFile GetWaveFile (string fileName);
	}

	public interface InTrackLoading
	{
		void LoadSong (string song);
        void LoadSong (string song, bool doingBackup);
		void NewProject ();
	}

    /// <summary>
    /// mainUIBackground is the first and only member of this int-backed enum, so it has the value
    /// 0.
    /// </summary>
    public enum UIColors: int
    {
        mainUIBackground
    }
}
