/*
 * Records usage events such as playbacks, recordings and song loads in one process-wide list, and
 * persists that list with BinaryFormatter. Add appends events, the count properties filter the
 * list by exact type, and TotalRecordingLength sums recording lengths. Serialize writes the whole
 * object, and DeSerialize replaces the shared instance, reading through a binder that accepts only
 * the statistics types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;

namespace zalbeLia
{
	[Serializable()]
	public abstract class UsageStatistic
	{
	}

	[Serializable()]
	public class UsageStatisticPlayback : UsageStatistic
	{
	}

	[Serializable()]
	public class UsageStatisticRecording : UsageStatistic
	{
		public long Length;
		
		public UsageStatisticRecording(long length)
		{
			this.Length = length;	
		}
	}

	[Serializable()]
	public class UsageStatisticSongLoad : UsageStatistic
	{
	}

	internal sealed class UsageStatisticsBinder : SerializationBinder
	{
		/// <summary>
		/// UsageStatistic[] is listed because a List&lt;T&gt; serializes its items as a T[] array.
		/// </summary>
		private static readonly Type[] allowedTypes = new Type[] {
			typeof(UsageStatistics),
			typeof(UsageStatistic),
			typeof(UsageStatistic[]),
			typeof(UsageStatisticPlayback),
			typeof(UsageStatisticRecording),
			typeof(UsageStatisticSongLoad)
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			// Matches on the full type name alone and ignores the assembly name.
			foreach (Type t in allowedTypes)
			{
				if (typeName == t.FullName)
					return t;
			}
			// The generic list's name embeds the element type's assembly-qualified name, so only
			// the part up to the first comma is compared.
			if (typeName != null && typeName.StartsWith("System.Collections.Generic.List`1[[" + typeof(UsageStatistic).FullName + ","))
				return typeof(List<UsageStatistic>);
			// Any other type stops deserialization; DeSerialize catches the exception and shows it
			// in a message box.
			throw new SerializationException("Unexpected type in usage statistics: " + typeName);
		}
	}

	[Serializable()]
	public class UsageStatistics
	{
		private static UsageStatistics _instance;
		
		public List<UsageStatistic> usageInstances = new List<UsageStatistic>();
	    public static UsageStatistics Instance {
	    	get {
	    		// Created on first read, unless DeSerialize has already set it.
	    		if (_instance == null)
	    		{
	    			_instance = new UsageStatistics();
	    		}
	    		return _instance;
	    	}
	    }
	    
	    public void Add(UsageStatistic s)
	    {
	    	usageInstances.Add(s);
	    }
	    
	    int CountInstances(Type t)
	    {
	    	int count = 0;
	    	foreach (UsageStatistic s in usageInstances)
	    	{
	    		// Compares exact types, so subclasses of the requested type are not counted.
	    		if (s.GetType() == t)
	    		{
	    			count++;
	    		}
	    	}
	    	return count;
	    }
	    
	    public int NumPlaybacks
	    {
	    	get
	    	{
	    		return CountInstances(typeof(UsageStatisticPlayback));
	    	}
	    }

	    public int NumRecordings
	    {
	    	get
	    	{
	    		return CountInstances(typeof(UsageStatisticRecording));
	    	}
	    }

	    public long TotalRecordingLength
	    {
	    	get
	    	{
	    		long length = 0;
	    		foreach (UsageStatistic s in usageInstances)
	    		{
	    			UsageStatisticRecording rec = s as UsageStatisticRecording;
	    			if (rec != null)
	    			{
	    				length += rec.Length;
	    			}
	    		}
	    		return length;
	    	}
	    }
	    
	    public int SongsLoaded
	    {
	    	get
	    	{
	    		return CountInstances(typeof(UsageStatisticSongLoad));
	    	}
	    }
	    
		public void Serialize(string filename)
		{
			IFormatter formatter = new BinaryFormatter();
			
			// Serialize to a file so that we can reload.
			try {
			
				// Writing a side file first means a failure during the write leaves the existing
				// statistics file unchanged; the copy then overwrites it.
				String tempFile = filename+".temp";
				Stream stream = new FileStream(tempFile, FileMode.Create,
					FileAccess.Write, FileShare.None);
				using(stream)
					formatter.Serialize(stream, this);
					
				File.Copy(tempFile, filename, true);
				File.Delete(tempFile);
					
			} catch (Exception e) {
				// Errors are shown to the user, not rethrown, so callers get no sign of failure.
				MessageBox.Show(e.ToString());
			}
		    
		}
		
		
		public static void DeSerialize(string filename)
		{
			try {
				IFormatter formatter = new BinaryFormatter();
				formatter.Binder = new UsageStatisticsBinder();
				Stream stream = new FileStream(filename, 
					FileMode.Open, FileAccess.Read, FileShare.Read);

				using(stream)
			      _instance = (UsageStatistics) formatter.Deserialize(stream);

			} catch (Exception e) {
				// A missing file is ignored without a message and Instance stays unchanged; other
				// errors are shown.
				if (! (e is FileNotFoundException))
					MessageBox.Show(e.ToString());
			}

		}
	}
	
	
	
}
