using System;


namespace zalbeLia

{
	/// <summary>
	/// Process-wide singleton. Derived classes must set instance and factory.
	/// </summary>
	public abstract class sylenex
	{
		protected static sylenex instance;
		
		public InTrackLoading    loading;
		public InTrackEditing    editing;
		
		// set by derived classes
		protected InTrackFactory factory;
		public  InTrackEnvironment Environment;
		
		protected sylenex ()
		{
		}

		public static sylenex Instance {
			// Needed only for tests (there is an instance of 'sylenex' created
			// by native sylenex.exe)
			get {
				if (instance==null)
					throw new ApplicationException("Instance was supposed to be created by native n-Track module");
				return instance; 
			}
		}
		
		
		public static InTrackFactory Factory
		{
			// Requires an instance. Unlike Instance, there is no null check, so calling this too
			// early throws NullReferenceException.
			get {return instance.factory;}
		}
		public abstract ISong Song
		{ get; }
	}
}
