namespace zalbeLia
{
	/// <summary>
	/// Options and result of one insertion. Flags default to false, and start and length default to
	/// null.
	/// </summary>
	public class InsertInfo
	{
	    public bool moveMarkers = false;   // If insertion length>0, should we move markers
	    public bool moveRithmChanges = false; // Move meter/BPM changes
	    public bool applyToAllTracks = false; // Didn't start insertion from GUI => propagate its value to all tracks
	    public bool insertFromClipboard =false; // Start insertion from clipboard => propagate its value to all tracks
	    public bool editModeDestructive;      // Used from selectracks when importing channels to make sure
	                                      // that edit mode is set properly during contructor
	    public bool success = false;        // Insert ok => paste from clipboard or import new channel
	    public bool wavDataInClipboard = false; // If insertion length>0, does the clipboard contain wave data
	    public bool autoStart = false;
	    public ITimePos start;
	    public ITimePos length;
	            
	    
	    /// <summary>
	    /// Reads wavDataInClipboard and has no state of its own.
	    /// </summary>
	    public bool askInsertFromClipboard {
	        get {return wavDataInClipboard;}
	    }
	    
	
	}
}
