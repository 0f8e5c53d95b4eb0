/*
 * A vertical slider control that maps Value linearly to the thumb's y position. ValueToY serves
 * painting and YToValue serves dragging; both are inverses over the travel between TrackTop and
 * TrackBottom. Mouse, wheel and key input all assign Value, so its setter is the one place that
 * clamps, repaints and raises the event. Minimum and Maximum keep the range from inverting and
 * re-clamp the current value whenever they change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AVFader
{
	/// <summary>
	/// Vertical fader: Maximum at the top, Minimum at the bottom. Dragging with the left button,
	/// the wheel and the arrow keys change Value; every change of Value, also one set in code,
	/// raises ValueChanged.
	/// </summary>
	public class AVFader : Control
	{
		/// <summary>
		/// Thumb height in pixels; half of it pads the travel at each end so the thumb stays inside
		/// the control.
		/// </summary>
		private const int thumbHeight = 10;
		private const int tickLength = 4;

		private int minimum = 0;
		private int maximum = 10;
		private int value = 0;
		private int smallChange = 1;
		private int tickFrequency = 1;
		private Color tickColor = Color.Gray;
		private bool dragging = false;

		public event EventHandler ValueChanged;

		public AVFader()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			DoubleBuffered = true;
			TabStop = true;
		}

		public int Minimum
		{
			get { return minimum; }
			set
			{
				minimum = value;
				// Raising Minimum above Maximum pulls Maximum up with it, so the range never
				// inverts.
				if (maximum < minimum) maximum = minimum;
				// Reassigning the current value through the setter clamps it into the new range
				// and raises ValueChanged only if it moved.
				Value = this.value;
				Invalidate();
			}
		}

		public int Maximum
		{
			get { return maximum; }
			set
			{
				maximum = value;
				if (minimum > maximum) minimum = maximum;
				Value = this.value;
				Invalidate();
			}
		}

		/// <summary>
		/// Values outside Minimum..Maximum are clamped to the range.
		/// </summary>
		public int Value
		{
			get { return value; }
			set
			{
				// Example: with range 0..10, setting 15 stores 10; setting 10 again then returns
				// early, with no repaint and no event.
				int v = Math.Max(minimum, Math.Min(maximum, value));
				if (v == this.value) return;
				this.value = v;
				Invalidate();
				if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Step of one wheel notch or one arrow key press.
		/// </summary>
		public int SmallChange
		{
			get { return smallChange; }
			set { smallChange = value; }
		}

		/// <summary>
		/// Distance in value units between two tick marks; 0 or less draws none.
		/// </summary>
		public int TickFrequency
		{
			get { return tickFrequency; }
			set { tickFrequency = value; Invalidate(); }
		}

		public Color TickColor
		{
			get { return tickColor; }
			set { tickColor = value; Invalidate(); }
		}

		// The thumb centre travels between these two y positions.
		private int TrackTop { get { return thumbHeight / 2 + 1; } }
		/// <summary>
		/// For a control 100 pixels high the thumb centre runs from y 6 down to y 93.
		/// </summary>
		private int TrackBottom { get { return Height - thumbHeight / 2 - 2; } }

		private int ValueToY(int v)
		{
			if (maximum == minimum) return TrackBottom;
			// Equal Minimum and Maximum put the thumb at the bottom. The long cast keeps the
			// product from overflowing on wide ranges. Example: range 0..10, height 100, value 5
			// gives 93 - 5*87/10 = 93 - 43 = 50.
			return TrackBottom - (int)((long)(v - minimum) * (TrackBottom - TrackTop) / (maximum - minimum));
		}

		private int YToValue(int y)
		{
			int travel = TrackBottom - TrackTop;
			// A control too short to have any travel maps every position to Minimum.
			if (travel <= 0) return minimum;
			// Rounds to the nearest value. Positions above TrackTop or below TrackBottom give
			// out-of-range values, which the Value setter clamps. Example: y 50 in the 0..10,
			// height-100 case gives round(43*10/87) = round(4.94) = 5.
			return minimum + (int)Math.Round((double)(TrackBottom - y) * (maximum - minimum) / travel);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			int cx = Width / 2;

			if (tickFrequency > 0 && maximum > minimum)
			{
				using (Pen tickPen = new Pen(tickColor))
				{
					// The counter is long so stepping past Maximum cannot wrap around int.MaxValue
					// and loop forever.
					for (long v = minimum; v <= maximum; v += tickFrequency)
					{
						int y = ValueToY((int)v);
						g.DrawLine(tickPen, cx - 3 - tickLength, y, cx - 3, y);
						g.DrawLine(tickPen, cx + 3, y, cx + 3 + tickLength, y);
					}
				}
			}

			g.FillRectangle(Brushes.DarkGray, cx - 1, TrackTop, 3, TrackBottom - TrackTop);

			Rectangle thumb = new Rectangle(1, ValueToY(value) - thumbHeight / 2, Width - 3, thumbHeight);
			g.FillRectangle(Brushes.Gainsboro, thumb);
			// The outline is black only while the control has focus, which is why focus changes
			// repaint.
			g.DrawRectangle(Focused ? Pens.Black : Pens.DimGray, thumb);
			g.DrawLine(Pens.DimGray, thumb.Left + 2, thumb.Top + thumbHeight / 2, thumb.Right - 2, thumb.Top + thumbHeight / 2);

			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Any button takes focus, but only the left one starts a drag; Capture keeps move
			// events coming when the pointer leaves the control.
			Focus();
			if (e.Button == MouseButtons.Left)
			{
				dragging = true;
				Capture = true;
				Value = YToValue(e.Y);
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (dragging) Value = YToValue(e.Y);
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (dragging)
			{
				dragging = false;
				Capture = false;
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Each wheel event moves one SmallChange, whatever the size of Delta.
			if (e.Delta > 0) Value += smallChange;
			else if (e.Delta < 0) Value -= smallChange;
			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Claiming the arrow keys stops them from moving focus to another control, so OnKeyDown
		/// receives them.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Up and Right raise the value by SmallChange, Down and Left lower it; the Value
				// setter clamps at either end.
				case Keys.Up:
				case Keys.Right:
					Value += smallChange;
					e.Handled = true;
					break;
				case Keys.Down:
				case Keys.Left:
					Value -= smallChange;
					e.Handled = true;
					break;
			}
			base.OnKeyDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();
			base.OnLostFocus(e);
		}
	}
}
