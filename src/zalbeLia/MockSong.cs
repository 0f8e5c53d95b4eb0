/*
 * Stands in for a song in tests. Tracks are kept in one list that AddChannel fills, and both lock
 * getters hand back one shared no-op lock. Adding tracks from files and removing channels do
 * nothing.
 */
using System;
using System.Collections;

namespace zalbeLia
{
	public class MockLock : ISongLock, IDisposable
	{
		public void Dispose ()
		{
		}
	}

	public class MockSong : ISong
	{
		private ArrayList theTracks = new ArrayList ();
		private ISongLock songLock = new MockLock ();

		public ISongLock GetLockWrite (int timeout)
		{
			return songLock;
		}

		public ISongLock GetLockRead (int timeout)
		{
			return songLock;
		}

		// Assumes mode==AudioTrack
		public IChannel GetTrack(int track)
		{
			// Indexes the Track-mode list, so an out-of-range track throws, and the entry must be
			// an IChannel.
			return (IChannel) GetChannels(MStripeID.StripeMode.Track)[track];
		}

		public ArrayList GetChannels (MStripeID.StripeMode mode)
		{
			if (mode != MStripeID.StripeMode.Track)
				throw new ApplicationException ("Unsupported channel");
			return theTracks;
		}

		public void AddAudioTrack (string waveFile, ITimeUnit offset)
		{
		}

		public void AddAudioTrack (string waveFile)
		{
		}

		public void RemoveChannel (MStripeID id)
		{
		}

		public void AddChannel (IChannel ch)
		{
			theTracks.Add (ch);
		}

		public ITimeUnit TotalLength {
			get {
				MTimeUnit max = new MTimeUnit(0);
				foreach (IChannel ch in GetChannels(MStripeID.StripeMode.Track)) {
					if (ch.numberOfParts == 0)
						continue;
					// Looks only at each channel's last part, taking its offset plus length
					// (offset 1000 and length 500 give 1500), and keeps the largest end. Channels
					// without parts are skipped, so an empty song yields 0.
					max = new MTimeUnit (Math.Max (max.Time, ch.GetPartOffset (ch.numberOfParts-1).Add (ch.GetPartLength (ch.numberOfParts-1)).Time));
				}
				return max;
			}
		}
	}
}
