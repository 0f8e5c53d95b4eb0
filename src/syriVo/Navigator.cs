/*
 * Paints a small overview of a song and lets the user move and resize the current zoom window on
 * it. On each paint the track channels are stacked top to bottom and each part is drawn as a
 * rectangle. A vertical time cursor and the zoom frame with eight grab handles are then drawn on
 * top. Mouse events go through a state object (rest, dragging or resize), which writes new bounds
 * into the shared IZoom. Song and Zoom must be set first, and mouse input is ignored until the
 * first paint has set maxX. Song reads happen under a read lock, and ApplicationException is
 * caught and ignored.
 */
namespace syriVo
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;

	using NativeControlsInterop;
	using zalbeLia;

	/// <summary>
	/// Navigator
	/// </summary>
	public class Navigator : SdkHostedForm
	{
		/// <summary>
		/// Milliseconds passed to each GetLockRead call in this class.
		/// </summary>
		private const int LockTimeout = 1000;	// 1 sec

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Reloaded from the song on every paint by InitDisplay and iterated by ShowTracks.
		/// </summary>
		private ArrayList theChannels;
		/// <summary>
		/// Pixels per unit of relative channel height, computed in InitDisplay.
		/// </summary>
		private double baseHeight;
		/// <summary>
		/// Time that maps to the full form width; stays null until the first paint, and TimeToX
		/// throws while it is null.
		/// </summary>
		private ITimeUnit maxX;
		private ISong theSong;
		private IZoom theZoom;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem antialiaseddrawingToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem framecolorToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem redToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem zoomAllDoubleClickToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem blueToolStripMenuItem;
		private Pen cursorPen = new Pen(Color.FromArgb(180, 250, 250, 250));
		/// <summary>
		/// Handle under the pointer, or null; set by RestState.MouseMove and read by
		/// RestState.MouseDown to choose between moving and resizing.
		/// </summary>
		private BoxHandle currentHandle;
		private MouseState<Navigator> mouseState;
		/// <summary>
		/// True while a drag is in progress; ObserverRefresh skips its repaint then because
		/// MouseMove already invalidates.
		/// </summary>
		private bool mouseMoved;

		/// <summary>
		/// Hit-testing walks this array in order and the first match wins; all eight are drawn by
		/// ShowZoomRectangle.
		/// </summary>
		BoxHandle [] boxHandles = new BoxHandle[] { 
													  new BoxHandleN(), new BoxHandleNE(), new BoxHandleE(), new BoxHandleSE(),
													  new BoxHandleS(), new BoxHandleSW(), new BoxHandleW(), new BoxHandleNW() };
		private MouseState<Navigator> draggingState, restState, resizeState;
		/// <summary>
		/// Red and blue frame options are kept opposite each other by the menu handlers; red is the
		/// default.
		/// </summary>
		private bool optionFrameRed = true;
		private bool optionFrameBlue;
		private bool optionAntialiased;
		/// <summary>
		/// Time shown by the vertical cursor, updated through OnOffsetChange.
		/// </summary>
		private ITimeUnit currentOffset = new MTimeUnit(0);

		/// <summary>
		/// Constructor.
		/// </summary>
		public Navigator()
		{
			InitializeComponent();
			SetStyle(ToolWindowUtils.GetStyle(), true);
			// Each handle needs its parent before any Rect or CenterPoint call, because those read
			// the parent's zoom rectangle.
			foreach (BoxHandle handle in boxHandles)
				handle.SetParent(this);
			CreateMouseStates();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.zoomAllDoubleClickToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.framecolorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.redToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.blueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.antialiaseddrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.zoomAllDoubleClickToolStripMenuItem,
				this.toolStripSeparator1,
				this.framecolorToolStripMenuItem,
				this.antialiaseddrawingToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.contextMenuStrip1.Size = new System.Drawing.Size(202, 76);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// zoomAllDoubleClickToolStripMenuItem
			// 
			this.zoomAllDoubleClickToolStripMenuItem.Name = "zoomAllDoubleClickToolStripMenuItem";
			this.zoomAllDoubleClickToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.zoomAllDoubleClickToolStripMenuItem.Text = "Zoom All [Double Click]";
			this.zoomAllDoubleClickToolStripMenuItem.Click += new System.EventHandler(this.zoomAllDoubleClickToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(198, 6);
			// 
			// framecolorToolStripMenuItem
			// 
			this.framecolorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.redToolStripMenuItem,
				this.blueToolStripMenuItem});
			this.framecolorToolStripMenuItem.Name = "framecolorToolStripMenuItem";
			this.framecolorToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.framecolorToolStripMenuItem.Text = "Frame color";
			// 
			// redToolStripMenuItem
			// 
			this.redToolStripMenuItem.Name = "redToolStripMenuItem";
			this.redToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
			this.redToolStripMenuItem.Text = "Red";
			this.redToolStripMenuItem.Click += new System.EventHandler(this.redToolStripMenuItem_Click);
			// 
			// blueToolStripMenuItem
			// 
			this.blueToolStripMenuItem.Name = "blueToolStripMenuItem";
			this.blueToolStripMenuItem.Size = new System.Drawing.Size(97, 22);
			this.blueToolStripMenuItem.Text = "Blue";
			this.blueToolStripMenuItem.Click += new System.EventHandler(this.blueToolStripMenuItem_Click);
			// 
			// antialiaseddrawingToolStripMenuItem
			// 
			this.antialiaseddrawingToolStripMenuItem.Name = "antialiaseddrawingToolStripMenuItem";
			this.antialiaseddrawingToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.antialiaseddrawingToolStripMenuItem.Text = "Anti-aliased drawing";
			this.antialiaseddrawingToolStripMenuItem.Click += new System.EventHandler(this.antialiaseddrawingToolStripMenuItem_Click);
			// 
			// Navigator
			// 
			this.ClientSize = new System.Drawing.Size(350, 323);
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Navigator";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Navigator_MouseWheel);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Navigator_Paint);
			this.DoubleClick += new System.EventHandler(this.Navigator_DoubleClick);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Navigator_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Navigator_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Navigator_MouseDown);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region BoxHandle interface
		/// <summary>
		/// A grab square on the zoom frame: Rect is a side-by-side square inside the frame at its
		/// edge or corner, CenterPoint is the exact edge or corner point, and Moved maps pointer
		/// pixels to zoom edges via MovedN, MovedE, MovedS and MovedW.
		/// </summary>
		private abstract class BoxHandle
		{
			protected Navigator parent;
			protected float side = 4;

			protected RectangleF GetZoomParent() { return parent.GetZoomRectangle(); }
			public abstract RectangleF Rect { get; }
			public void SetParent(Navigator n) { parent = n; }
			/// <summary>
			/// Changes the parent's cursor as a side effect when the point is over this handle's
			/// enlarged hit area.
			/// </summary>
			public bool MouseOver(Point p)
			{ 
				if (GetRectMouse().Contains(p))
				{ 
					parent.Cursor = Cursor; 
					return true; 
				}
				return false;
			}
			protected virtual Cursor Cursor { get { return Cursors.Arrow; } }
			public virtual Point CenterPoint { get { return new Point(0, 0); } }
			protected virtual void SetCursor() { }
			public virtual void Moved(int X, int Y) { }

			public RectangleF GetRectMouse()
			{
				RectangleF r = Rect;
				// Growing by 3 on each side turns a 4-pixel square into a 10 by 10 hit area.
				r.Inflate(3, 3);
				return r;
			}
			
			public void MovedS(int X, int Y)
			{
				// Converts pixels to zoom height units; with maxY 1000, Height 200 and Y 50, newY
				// is 250. The value is accepted only if it stays under twice TotalHeight and more
				// than one unit below Top.
				long newY = (long)(parent.maxY() / parent.Height * Y);
				if ((newY < parent.theZoom.TotalHeight * 2) && (newY > parent.theZoom.Top + 1))
					parent.theZoom.Bottom = newY;
			}
			public void MovedE(int X, int Y)
			{
				// With maxX 9600, Width 320 and X 160, newX is 4800; the end is accepted only if
				// it stays after the range start.
				long newX = (long)((double)parent.maxX.Time / parent.Width * X);
				if (newX > parent.theZoom.XRange.Start.Time)
					parent.SetXRange(
						new MTimeUnitSpan(parent.theZoom.XRange.Start, 
							new MTimeUnit(newX)));
			}
			public void MovedW(int X, int Y)
			{
				// Clamping to 0 keeps the start from going negative; the new start must stay
				// before the range end.
				X = Math.Max(0, X);
				long newX = (long)((double)parent.maxX.Time / parent.Width * X);
				if (newX < parent.theZoom.XRange.End.Time)
					parent.SetXRange(
						new MTimeUnitSpan(
							new MTimeUnit(newX) , 
							parent.theZoom.XRange.End));
			}
			public void MovedN(int X, int Y)
			{
				// The top is clamped at 0 and must stay more than one unit above Bottom.
				Y = Math.Max(0, Y);
				long newY = (long)(parent.maxY() / parent.Height * Y);
				if (newY < parent.theZoom.Bottom - 1)
					parent.theZoom.Top = newY;
			}
		}

		private class BoxHandleN : BoxHandle
		{
			protected override Cursor Cursor { get { return Cursors.SizeNS; } }
			public override void Moved(int X, int Y) {  MovedN(X, Y); }
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					// N handle: centred horizontally on the top edge.
					return new RectangleF(r.X + r.Width/2 -side/2, r.Y, side, side);
				}
			}
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X + r.Width/2), (int)(r.Y) );
				}
			}
		}

		private class BoxHandleNE : BoxHandle
		{
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new RectangleF(r.X + r.Width-side, r.Y, side, side);
				}
			}
			protected override Cursor Cursor { get { return Cursors.SizeNESW; } }
			/// <summary>
			/// The two axes are checked independently, so one can be rejected while the other still
			/// moves.
			/// </summary>
			public override void Moved(int X, int Y) 
			{
				MovedN(X, Y); 
				MovedE(X, Y); 
			}
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X + r.Width), (int)(r.Y) );
				}
			}
		}

		private class BoxHandleE : BoxHandle
		{
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new RectangleF(r.X + r.Width-side, 
											r.Y + r.Height/2 - side/2, side, side);
				}
			}
			protected override Cursor Cursor { get { return Cursors.SizeWE; } }
			public override void Moved(int X, int Y) { MovedE(X, Y); }
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X + r.Width), (int)(r.Y + r.Height/2) );
				}
			}
		}

		private class BoxHandleSE : BoxHandle
		{
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new RectangleF(r.X + r.Width-side, r.Y + r.Height-side, side, side);
				}
			}
			protected override Cursor Cursor { get { return Cursors.SizeNWSE; } }
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X + r.Width), (int)(r.Y + r.Height) );
				}
			}
			public override void Moved(int X, int Y) 
			{ 
				MovedS(X, Y); 
				MovedE(X, Y); 
			}
		}

		private class BoxHandleS : BoxHandle
		{
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new RectangleF(r.X + r.Width/2 - side/2, r.Y + r.Height-side, side, side);
				}
			}
			protected override Cursor Cursor { get { return Cursors.SizeNS; } }
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X + r.Width/2), (int)(r.Y + r.Height) );
				}
			}
			public override void Moved(int X, int Y) {  MovedS(X, Y); }
		}

		private class BoxHandleSW : BoxHandle
		{
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new RectangleF(r.X, r.Y + r.Height-side, side, side);
				}
			}
			protected override Cursor Cursor { get { return Cursors.SizeNESW; } }
			public override void Moved(int X, int Y)  
			{ 
				MovedS(X, Y); 
				MovedW(X, Y); 
			}
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X), (int)(r.Y + r.Height) );
				}
			}
		}

		private class BoxHandleW : BoxHandle
		{
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new RectangleF(r.X, r.Y + r.Height/2 - side/2, side, side);
				}
			}
			protected override Cursor Cursor { get { return Cursors.SizeWE; } }
			public override void Moved(int X, int Y) { MovedW(X, Y); }
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X), (int)(r.Y + r.Height/2) );
				}
			}
		}

		private class BoxHandleNW : BoxHandle
		{
			public override RectangleF Rect 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new RectangleF(r.X, r.Y, side, side);
				}
			}
			protected override Cursor Cursor { get { return Cursors.SizeNWSE; } }
			public override void Moved(int X, int Y) { MovedN(X, Y); MovedW(X, Y); }
			public override Point CenterPoint 
			{ 
				get
				{
					RectangleF r = GetZoomParent();
					return new Point( (int)(r.X), (int)(r.Y) );
				}
			}
		}
		#endregion

		#region MouseState interface
		/// <summary>
		/// Shared by moving and resizing. originalPointCompensate holds the offset between the
		/// press point and the reference point, so the frame does not jump to the pointer.
		/// </summary>
		private abstract class AbstractDraggingState : MouseState<Navigator>
		{
			protected Point originalPointCompensate = new Point(0, 0);

			protected abstract void Action(MouseEventArgs e);
			public override void MouseUp(MouseEventArgs e)
			{
				// Clearing mouseMoved lets ObserverRefresh repaint again once the drag ends.
				parent.mouseMoved = false;
				parent.theZoom.RefreshParent();
				parent.mouseState = parent.restState;	// restore to resting state (currentHandle must be set OK for that)
			}
			public override void MouseMove(MouseEventArgs e)
			{
				// Set before Action so that zoom changes made during the drag do not queue extra
				// repaints through ObserverRefresh.
				parent.mouseMoved = true;
				Action(e);
				parent.Invalidate();
			}
		}

		private class DraggingState : AbstractDraggingState
		{
			public override void MouseDown(MouseEventArgs e)
			{
				// A press outside the frame recentres it on the pointer at once. A press inside
				// records the offset from the centre. For a frame spanning x 100 to 140 and a
				// press at 130, the offset is 10, so a later move to 150 centres the frame on 140.
				RectangleF rect = parent.GetZoomRectangle();
				if (rect.Contains(e.X, e.Y) == false)
				{
					// not on the zoom-rect, center on point;
					parent.CenterZoomOn(e.X, e.Y);
					originalPointCompensate.X = 0;
					originalPointCompensate.Y = 0;
				}
				else
				{
					originalPointCompensate.X = e.X - (int)(rect.Right+rect.Left)/2;
					originalPointCompensate.Y = e.Y - (int)(rect.Bottom+rect.Top)/2;
				}
			}
			protected override void Action(MouseEventArgs e) 
			{ 
				parent.CenterZoomOn(e.X - originalPointCompensate.X, e.Y - originalPointCompensate.Y); 
			}
		}

		private class ResizeState : AbstractDraggingState
		{
			Point lastCursorPos = new Point(0, 0);

			public override void MouseDown(MouseEventArgs e)
			{
				// Offset from the grabbed handle's exact corner or edge point, so the edge follows
				// the pointer by the same offset.
				Point center = parent.currentHandle.CenterPoint;
				originalPointCompensate.X = e.X - center.X;
				originalPointCompensate.Y = e.Y - center.Y;
			}
			protected override void Action(MouseEventArgs e) 
			{ 
				// Repeated events at the same position are dropped to avoid redundant zoom
				// updates.
				if ((e.X == lastCursorPos.X) && (e.Y == lastCursorPos.Y))
					return;
				lastCursorPos.X = e.X;
				lastCursorPos.Y = e.Y;
				parent.currentHandle.Moved(e.X - originalPointCompensate.X, e.Y - originalPointCompensate.Y); 
			}
		}

		private class RestState : MouseState<Navigator>
		{
			/// <summary>
			/// Picks the state from the handle found by the last MouseMove, then forwards the same
			/// press so that state can record its offset.
			/// </summary>
			public override void MouseDown(MouseEventArgs e)
			{
				if (parent.currentHandle == null)
					parent.mouseState = parent.draggingState;
				else
					parent.mouseState = parent.resizeState;
				parent.mouseState.MouseDown(e);
			}
			public override void MouseMove(MouseEventArgs e)
			{
				Point cursorPos = new Point(e.X, e.Y);
				// The interior is tested before the handles, so a press there moves the frame.
				// Shrinking the rectangle by 2 pixels leaves the edge handles reachable, except
				// when the frame is 8 pixels wide or less.
				parent.currentHandle = null;

				RectangleF rect = parent.GetZoomRectangle();
				if (rect.Width > 8)
					rect.Inflate(-2, -2); // ensure the interior is not always 'over'
				if (rect.Contains(cursorPos) == true)
				{ 
					parent.Cursor = Cursors.SizeAll; 
					return; 
				}
				foreach (BoxHandle handle in parent.boxHandles)
					if (handle.MouseOver(cursorPos))
					{ 
						parent.currentHandle = handle; 
						break; 
					}
				if (parent.currentHandle == null)
					parent.Cursor = Cursors.Arrow;
			}
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Linear time-to-pixel map. With Width 320 and maxX 9600, time 2400 gives x 80. The
		/// divisor is at least 1, so a zero length cannot divide by zero.
		/// </summary>
		private float TimeToX(ITimeUnit t)
		{
			if (maxX == null)
				throw new System.ApplicationException();
			return (float)((double)Width*t.Time / System.Math.Max(1d, (double)maxX.Time));
		}

		private bool InitDisplay(Graphics g)
		{
			// Fills the background, refreshes the channel list and scaling, and always returns
			// true.
			theChannels = theSong.GetChannels(MStripeID.StripeMode.Track);

			// Background

			using (Brush background = new SolidBrush(ToolWindowUtils.GetBackgroundColor()))
				g.FillRectangle(background, 
					new Rectangle(0, 0, Width, Height));
		
			// Init drawing parameters
		
			if (optionAntialiased)
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			maxX = theSong.TotalLength;
			// Using the later of the song length and the zoom end keeps a zoom range that runs
			// past the song end on screen.
			maxX.Time = Math.Max(theSong.TotalLength.Time, theZoom.XRange.End.Time);

			double relHeight = 0;

			foreach(IChannel ch in theChannels)
				relHeight += theZoom.GetRelativeHeight(ch.ChannelHeight);

			// With Height 300 and channels of relative height 1 and 2, baseHeight is 100 pixels
			// per unit.
			baseHeight = Height / relHeight;

			// Matches the track scale to maxY(): with TotalHeight 1000 and Bottom 1200, tracks
			// shrink to 1000/1200 of the height, consistent with the zoom frame.
			if (theZoom.Bottom > theZoom.TotalHeight) 
			{
				// early zoom-out hack. To ensure all is shown when user scales down on first zoom level
				baseHeight *= (double)theZoom.TotalHeight / theZoom.Bottom;
			}

			return true;
		}

		private Brush ChannelBrush(IChannel ch)
		{
			// MIDI channels get a brick hatch of the channel colour over a 0.1-lighter shade, and
			// others get a solid fill; the caller disposes the brush.
			HLSRGB hls = new HLSRGB(ch.ChannelColor);
			hls.LightenColor(0.1f);
			if (ch.IsMIDI)
				return new HatchBrush(HatchStyle.HorizontalBrick, ch.ChannelColor, hls.Color);
			else 
				return new SolidBrush(ch.ChannelColor);
		}

		private void ShowTracks(System.Drawing.Graphics g)
		{
			double currentHeight = 0;
			foreach (IChannel ch in theChannels)
			{
				// Each channel band starts where the previous one ended.
				double realHeight = baseHeight * theZoom.GetRelativeHeight(ch.ChannelHeight);
				foreach (ITrackItem item in ch.Parts)
				{
					RectangleF rect = new RectangleF(TimeToX(item.Offset), 
						(float)currentHeight, 
						TimeToX(item.Length)/item.Speed - 1, (float)realHeight - 1);
					using (Brush brush = ChannelBrush(ch))
						g.FillRectangle(brush, rect);
					g.DrawRectangle(Pens.Black, rect.Left, rect.Top, rect.Width, rect.Height);
				}
				currentHeight += realHeight;
			}
		}

		/// <summary>
		/// The vertical extent grows to include a zoom bottom past the total height, in the same
		/// units as Top and Bottom.
		/// </summary>
		private double maxY() { return Math.Max(theZoom.TotalHeight, theZoom.Bottom); }

		private RectangleF GetZoomRectangle()
		{
			try
			{
				using (ISongLock lck = theSong.GetLockRead(LockTimeout))
				{
					// With no track channels, the frame covers the whole form.
					if (theSong.GetChannels(MStripeID.StripeMode.Track).Count == 0)
						return new RectangleF(0, 0, Width, Height);
			
					// With Height 300, Top 250, Bottom 500 and maxY 1000, the frame has y 75 and
					// height 75.
					return new RectangleF(
						TimeToX(theZoom.XRange.Start), 
						(float)(Height*(float)theZoom.Top/maxY()), 
						TimeToX(theZoom.XRange.End.Subtract(theZoom.XRange.Start)), 
						(float)(Height*(float)(theZoom.Bottom-theZoom.Top)/maxY()));
				}
			}
			catch(System.ApplicationException)
			{
				// TimeToX throws while maxX is null, which yields a 1-by-1 frame at the origin.
				return new RectangleF(0, 0, 1, 1);
			}
		}

		private void ShowZoomRectangle(Graphics g)
		{
			RectangleF r = GetZoomRectangle();

			Brush brush, subBrush;
			// The frame is 2 pixels wide in full red or blue, and its handles are filled with a
			// darker shade of the same colour.
			if (optionFrameRed)
			{
				brush = new SolidBrush(Color.FromArgb(255, 250, 0, 0));
				subBrush = new SolidBrush(Color.FromArgb(255, 140, 0, 0));
			}
			else
			{
				brush = new SolidBrush(Color.FromArgb(255, 0, 0, 250));
				subBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 140));
			}

			Pen pen = new Pen(brush, 2);
		
			g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
			foreach (BoxHandle handle in boxHandles)
				g.FillRectangle(subBrush, handle.Rect);
			pen.Dispose();
			brush.Dispose();
			subBrush.Dispose();
		}

		private void ShowTimeCursor(Graphics g)
		{
			// Vertical line at the cursor time, from the top of the form downwards.
			float x = TimeToX(currentOffset);
			g.DrawLine(cursorPen, new PointF(x, 0), new PointF(x, Bottom));
		}

		private void Navigator_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Nothing is drawn until Song is set; any exception during drawing is swallowed and
			// the frame stays partly drawn.
			if (theSong == null)
				return;
			try
			{
				using (ISongLock lck = theSong.GetLockRead(LockTimeout))
				{
					Graphics g = e.Graphics;

					if (InitDisplay(g) == true)
					{
						if (maxX == null)
							return;
			
						ShowTracks(g);
					}
					// Drawn after the tracks, so the cursor and the zoom frame stay on top.
					ShowTimeCursor(g);
					ShowZoomRectangle(g);
				}
			}
			catch(System.Exception) {}
		}

		delegate void VoidDelegate();

		private void SetXRange(ITimeUnitSpan range)
		{
			try
			{
				using (ISongLock lck = theSong.GetLockRead(LockTimeout))
				{
					// Copies the start and end into a new span before storing it in the zoom.
					ITimeUnitSpan realrange = 
						new MTimeUnitSpan( new MTimeUnit(range.Start.Time), 
							new MTimeUnit(range.End.Time) );
					
					// Level 2 hack for flakey song length...
					if (realrange.End.Time > theSong.TotalLength.Time*2 && realrange.End.Time >= theZoom.XRange.End.Time)
						return; // no, bad song info
					
					theZoom.XRange = realrange;
				}
			}
			catch(System.ApplicationException) {}
		}

		private void CenterZoomOn(int x, int y)
		{
			// Check zoom buffer bounds for top
			try
			{
				// Converts the pointer to zoom units and centres the current height on it. With
				// maxY 1000, Height 200 and y 100, the offset is 500, and a height of 200 gives
				// newTop 400, clamped at 0.
				double pixelOffset = (int)((float)maxY() / Height * y);
				double pixelHeight = theZoom.Bottom - theZoom.Top;
				double newTop = Math.Max(0, pixelOffset - pixelHeight/2);
				// The vertical move is applied if newTop stays under twice the total height or
				// moves upward.
				if ((newTop < theZoom.TotalHeight*2)  || (newTop < theZoom.Top))
					theZoom.SetTopAndMaintainZoom(newTop);
			
				// Check zoom buffer bounds in X
				long timeOffset = (long)((float)maxX.Time / Width*x);
				long timeLength = theZoom.XRange.End.Subtract(theZoom.XRange.Start).Time;
				long newLeft = Math.Max(0, timeOffset - timeLength/2);

				theZoom.SetLeftAndMaintainZoom(new MTimeUnit(newLeft));
			}
			catch(System.ApplicationException) {}
		}

		private void Navigator_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A positive wheel delta zooms in and any other delta zooms out.
			if (e.Delta > 0)
				theZoom.ZoomIn();
			else
				theZoom.ZoomOut();
		}

		private void CreateMouseStates()
		{
			// Each state needs its parent before use; input starts in the rest state.
			draggingState = new DraggingState();
			draggingState.SetParent(this);
			restState = new RestState();
			restState.SetParent(this);
			resizeState = new ResizeState();
			resizeState.SetParent(this);
			mouseState = restState;
		}

		private void Navigator_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Presses are ignored before the first paint has set maxX, and the right button is
				// ignored so the context menu opens without starting a drag.
				if (maxX == null)
					return;
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
					return;

				// Taking focus lets the form receive wheel events.
				Focus();
				mouseState.MouseDown(e);
			}
			catch(System.ApplicationException) {}
		}

		private void Navigator_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				mouseState.MouseUp(e);
			}
			catch(System.ApplicationException) {}
		}

		private void Navigator_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				if (maxX == null)
					return;
				mouseState.MouseMove(e);
			}
			catch(System.ApplicationException) {}
		}

		private void ResetView()
		{
			// Reached from both double-click and the Zoom All menu item.
			theZoom.ZoomAll();
		}

		private void Navigator_DoubleClick(object sender, System.EventArgs e)
		{
			ResetView();
		}
		#endregion
		#region Public methods and properties
		/// <summary>
		/// Write-only; painting and locking read this song.
		/// </summary>
		public ISong Song
		{
			set
			{
				theSong = value;
			}
		}

		public IZoom Zoom
		{
			set
			{
				theZoom = value;
			}
			get
			{
				return theZoom;
			}
		}

		public void ObserverRefresh()
		{ 
			// BeginInvoke needs a created window handle, so calls before then are dropped. The
			// queued Invalidate runs on the form's thread.
			if (!Created)
				return ;

			if (mouseMoved == false)
				BeginInvoke(new VoidDelegate(Invalidate)); 
		}


		private void zoomAllDoubleClickToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ResetView();
		}

		private void redToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Toggling red also sets blue to the opposite, so turning red off selects blue.
			optionFrameRed = !optionFrameRed;
			optionFrameBlue = !optionFrameRed;
			Invalidate(); 
		}

		private void blueToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Mirror of the red handler, keeping exactly one frame colour selected.
			optionFrameBlue = !optionFrameBlue;
			optionFrameRed = !optionFrameBlue;
			Invalidate(); 
		}

		private void antialiaseddrawingToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			optionAntialiased = !optionAntialiased;
			Invalidate(); 
		}

		private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Check marks are synced from the options each time the menu opens.
			redToolStripMenuItem.Checked = optionFrameRed;
			blueToolStripMenuItem.Checked = optionFrameBlue;
			antialiaseddrawingToolStripMenuItem.Checked = optionAntialiased;
		}
		public void OnOffsetChange(ITimeUnit offset)
		{
			// Stores the new cursor time and repaints so the vertical line moves.
			currentOffset = offset;
			Invalidate(); 
		}
		#endregion Public methods
	}
}
