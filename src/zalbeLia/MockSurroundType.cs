/*
 * Describes a fixed eight-speaker surround layout for tests, with one LFE speaker. Each speaker
 * carries a polar position, given as an angle in radians and a radius, and reports a constant
 * gain.
 */
using System;
using System.Collections.Generic;

namespace zalbeLia
{
	internal class GCSpeaker : ISurroundSpeaker
	{
		private string name;
		private bool lfe;
		private PolarCoordinates coords;

		public string Name
		{
			get
			{
				return name;
			}
		}

		public bool IsLFE
		{
			get
			{
				return lfe;
			}
		}

		public PolarCoordinates Coordinates
		{
			get
			{
				return coords;
			}
		}



    	public double GetGain(int forChannel, ISurroundParameters surroundParameters)
    	{
			// Returns 0.5 regardless of channel or parameters.
			return 0.5;

    	}

		public GCSpeaker(bool isLfe, string name, PolarCoordinates coords)
		{
			this.lfe =isLfe;
			this.name = name;
			this.coords = coords;
		}

		public override string ToString() {
			return Name;
		}
	}

	public class MockSurroundType : ISurroundType
	{
		public string Name 
		{
			get
			{
				return "Surround 7.1";
			}
		}
		public List<ISurroundSpeaker> Speakers {
			get {
			    // Builds a new list and new speaker objects on every read, so callers cannot
			    // change the layout, and speakers from two reads are different objects.
			    List<ISurroundSpeaker> speakers = new List<ISurroundSpeaker>();
			    speakers.Add(new GCSpeaker(false, "Left", new PolarCoordinates(Math.PI / 4.0, 1.0)));
			    speakers.Add(new GCSpeaker(false, "Right", new PolarCoordinates(-Math.PI / 4.0, 1.0)));
			    // The LFE entry has radius 0, so it sits at the centre rather than on the unit
			    // circle.
			    speakers.Add(new GCSpeaker(true, "Lfe", new PolarCoordinates(0, 0)));
			    speakers.Add(new GCSpeaker(false, "Center", new PolarCoordinates(0, 1)));
			    speakers.Add(new GCSpeaker(false, "Surround Left", new PolarCoordinates(Math.PI * 3.0 / 4.0, 1)));
			    // 5π/4 points the same way as -3π/4, mirroring Surround Left at 3π/4.
			    speakers.Add(new GCSpeaker(false, "Surround Right", new PolarCoordinates(Math.PI * 5.0 / 4.0, 1)));
			    speakers.Add(new GCSpeaker(false, "Side Left", new PolarCoordinates(Math.PI / 2.0, 1)));
			    speakers.Add(new GCSpeaker(false, "Side Right", new PolarCoordinates(-Math.PI / 2.0, 1)));

			    return speakers;
			}
		}
		
		public override string ToString() {
			return Name;
		}

        public int LFESpeaker {
            get {
                // Scans in the order Speakers builds and returns the first LFE index, which is 2
                // here, or -1 if none is marked.
                int i = 0;
                
                foreach (ISurroundSpeaker speaker in Speakers)
                {
                    if (speaker.IsLFE)
                        return i;
                    i++;
                }
                
                return -1;
            }
        }
	}
    

}
