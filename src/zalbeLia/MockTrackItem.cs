/*
 * Holds a track part's offset, length, indent, name, z-order and speed as plain settable values
 * for tests. Times start at zero and speed at 1.0, and no value is checked.
 */
namespace zalbeLia
{
	public class MockTrackItem : ITrackItem
	{
		public ITimeUnit offset = new MTimeUnit (0);
		public ITimeUnit length = new MTimeUnit (0);
		public ITimeUnit indent = new MTimeUnit (0);
		public string name = "";
		private int zOrder = 0;
		private float speed = 1.0f;

		public ITimeUnit Offset {
			get { return offset; }
			set { offset = value; }
		}

		public ITimeUnit Length {
			get { return length; }
			set { length = value; }
		}

		public ITimeUnit Indent {
			get { return indent; }
			set { indent = value; }
		}

		public string Name {
			get { return name; }
			set { name = value; }
		}

		public int ZOrder {
			get { return zOrder; }
			set { zOrder = value; }
		}

		public float Speed {
			get { return speed; }
			set { speed = value; }
		}
	}

}
