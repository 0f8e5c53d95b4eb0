using System.Windows.Forms;

namespace syriVo
{
	/// <summary>
	/// One state of a window's mouse handling. The window forwards its mouse events to its current
	/// state; a state changes the window's current state itself, through parent. Events a state
	/// does not override are ignored.
	/// </summary>
	public abstract class MouseState<T>
	{
		protected T parent;

		public void SetParent(T parent)
		{
			this.parent = parent;
		}

		public virtual void MouseDown(MouseEventArgs e)
		{
		}

		public virtual void MouseMove(MouseEventArgs e)
		{
		}

		public virtual void MouseUp(MouseEventArgs e)
		{
		}
	}
}
