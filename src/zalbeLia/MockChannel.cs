/*
 * Provides a test channel that keeps its parts in an untyped list and answers offset and length
 * queries by part index. Two height strategies turn a base height into a display height.
 */
using System.Collections;
using System.Drawing;

namespace zalbeLia
{
	public class ChannelHeightAbsolute : IChannelHeight
	{
		private double height;

		/// <summary>
		/// Ignores baseHeight, so the height stays fixed whatever the view scale.
		/// </summary>
		public double GetHeight (double baseHeight)
		{
			return height;
		}

		public ChannelHeightAbsolute (double height)
		{
			this.height = height;
		}
	}

	public class ChannelHeightRelative : IChannelHeight
	{
		private double factor;

		/// <summary>
		/// Scales the base height: base 200 with factor 0.5 gives 100.
		/// </summary>
		public double GetHeight (double baseHeight)
		{
			return baseHeight*factor;
		}

		public ChannelHeightRelative (double factor)
		{
			this.factor = factor;
		}
	}

	public class MockChannel : IChannel
	{
		public void NormalizeZOrders ()
		{
		}

		private string name;
		private bool isMidi;
		private ArrayList parts = new ArrayList ();
		private float displayHeight = 1.0f;

		public string Name {
			get { return name; }
			set { name = value; }
		}

		public bool IsMIDI {
			get { return isMidi; }
		}

		public MockChannel (bool isMidi)
		{
			this.isMidi = isMidi;
		}

		public int numberOfParts {
			get { return parts.Count; }
		}

		private ITrackItem GetPart (int part)
		{
			// Casts the stored element, so an index out of range or a non-ITrackItem entry throws.
			return (ITrackItem)parts[part];
		}

		public ArrayList Parts {
			get { return parts; }
		}

		public ITimeUnit GetPartOffset (int part)
		{
			return GetPart (part).Offset;
		}

		public ITimeUnit GetPartLength (int part)
		{
			return GetPart (part).Length;
		}

		public ITimeUnit GetPartLengthWithSpeed (int part)
		{
			// Ignores the part's Speed and returns the plain length.
			return GetPart (part).Length;
		}

		public void AddPart (ITrackItem item)
		{
			parts.Add (item);
		}

		public IChannelHeight ChannelHeight 
		{
			get 
			{
				// displayHeight stays 1.0, so the channel is drawn at exactly the base height.
				return new ChannelHeightRelative (displayHeight);
			}
		}

		public Color ChannelColor 
		{
			get 
			{
				return Color.Gainsboro;
			}
		}
	}
}
