/*
 * Holds per-speaker and per-input surround state for tests. Speaker and input states, input
 * positions, the LFE level and a lock flag are plain stored values, gain is fixed, and the UI and
 * speed methods do nothing. The constructor sizes the lists: two input positions with two matching
 * states, and one speaker state per speaker of the current surround type.
 */
using System.Collections.Generic;

namespace zalbeLia
{
	public class MockSurroundParameters : ISurroundParameters  
	{
	
		public MockSurroundParameters()
		{
			inputCoords = new List<PolarCoordinates>();
			inputCoords.Add(new PolarCoordinates());
			inputCoords.Add(new PolarCoordinates());
			speakerStates = new List<SpeakerState>();
			// Field initializers have already set surroundType to a MockSurroundType, so this loop
			// runs over its eight speakers and yields eight Normal states.
			foreach (ISurroundSpeaker s in surroundType.Speakers)
			{
			    speakerStates.Add(SpeakerState.Normal);
			}
			inputStates = new List<SpeakerState>();
			foreach (PolarCoordinates s in inputCoords)
			{
				inputStates.Add(SpeakerState.Normal);
			}
		}
		
	    public SpeakerState GetSpeakerState(int speaker) 
	    {
			// Indexes straight into the list, so a speaker outside the range filled by the
			// constructor throws.
			return speakerStates[speaker];
	    }
	    
	    public void SetSpeakerState(int speaker, SpeakerState s) 
	    {
			speakerStates[speaker] = s;
	    }

	    public SpeakerState GetInputState(int inputCh) 
	    {
	        return inputStates[inputCh];
	    }

	    public void SetInputState(int inputCh, SpeakerState s) 
	    {
	        inputStates[inputCh] = s;
	    }

        public PolarCoordinates GetCoordinates(int channel)
        {
            return inputCoords[channel];
        }

        public void SetCoordinates(int channel, PolarCoordinates p)
        {
            inputCoords[channel] = p;
        }



	    public ISurroundType CurrentSurroundType 
	    {
		    get {
				    return surroundType;
		    }
		    set {
	                // Replacing the type does not resize speakerStates, which keeps the count set
	                // in the constructor.
	                surroundType = value;
		    }
	    }

        private bool lockInputChannelsRelativePosition;
        public bool LockInputChannelsRelativePosition
        {
            get
            {
				return lockInputChannelsRelativePosition;
            }
            set
            {
                lockInputChannelsRelativePosition = value;
            }
		}
		
        public void SetResponseSpeed(double speed)
        {
        }

        private int numInputs=1;
        public int NumInputs
        {
            get
            {
				return numInputs;
            }
            set
            {
                numInputs = value;
            }
        }

    	public void OpenProperties()
    	{
    	}

        public void SurroundConfiguration()
        {}

        private double lfeLevel;
        public double LFELevel
        {
				get
				{
					return lfeLevel;
				}

				set
				{
					lfeLevel = value;
				}
		    }

		    public double GetGain(int forChannel, int forSpeaker)
		    {
				// Returns 0.5 for every channel and speaker pair.
				return .5;

		    }

	    private List<SpeakerState> speakerStates = new List<SpeakerState>();
	    private List<SpeakerState>  inputStates = new List<SpeakerState>();
	    private List<PolarCoordinates> inputCoords = new List<PolarCoordinates>();
	    public ISurroundType surroundType = new MockSurroundType();
	}

	

}
