/*
 * Draws an interactive circular surround panner: a gradient disk with speaker icons placed from
 * polar coordinates, plus one microphone icon per input channel that the user drags around the
 * disk. ISurroundParameters supplies the speaker layout, speaker and input states, gains and input
 * positions, and receives the user's edits. SurroundPosition converts between those polar values
 * and pixels around the control's centre. Each paint draws a cached background bitmap (disk and
 * speakers), then the optional gain labels, then the microphones on top. The background, the
 * speaker-state cache and the cursor-image cache are discarded on resize or speaker-state change
 * and rebuilt lazily on the next paint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using zalbeLia;

namespace SurroundVSTGui
{
    public class SurroundControl : Control       
    {
		private const float	margin	= 22.0f;
		/// <summary>
		/// Pairs a polar position with the control that owns it; Cartesian reads the owner's
		/// current size on every access, so one instance stays valid across resizes.
		/// </summary>
		private class SurroundPosition 
		{
			private	SurroundControl parent;
			
			public SurroundPosition(SurroundControl parent) 
			{
				this.parent = parent;
			}

			/// <summary>
			/// Angle 0 points straight up and positive angles turn counter-clockwise; R is a
			/// fraction of the disk radius. Example: in a 300×300 control the disk side is 256, so
			/// R=1, Alpha=0 maps to (150, 22).
			/// </summary>
			public	PointF Cartesian {
				get	{
					double alphaRad	= Math.PI / 2.0f + polar.Alpha;
					double r = (parent.surroundArea.Width / 2f) * polar.R;
					float x = (float)(r * Math.Cos(alphaRad));
					float y = (float)(r * Math.Sin(alphaRad));
					return new PointF(x + parent.Width / 2, parent.Height / 2 - y);
				}
				// Inverse of the getter: the point is made relative to the centre with y flipped
				// upward, and the PI/2 offset is removed again so that straight up reads as angle
				// 0.
				set {
					double tmpX = value.X - parent.Width / 2;
					double tmpY = parent.Height / 2 - value.Y;
					polar.R = Math.Sqrt(tmpX * tmpX + tmpY * tmpY) / (parent.surroundArea.Width / 2f);
					polar.Alpha = Math.Atan2(tmpY, tmpX) - Math.PI / 2.0f;
				}
			}
			public	PolarCoordinates polar;

		}
		// == UI Artwork ==
		private	const float CursorImageThreshold = 1.0f;
		/// <summary>
		/// Replaced with a mock in the constructor, so later code reads it without null checks.
		/// </summary>
		private	ISurroundParameters surroundParameters = null;
		private	Image speakerImage = null;
		private	Image speakerImageSolo = null;
		private	Image speakerImageMute = null;
		private	Image cursorImageLeft = null;
		private	Image cursorImageRight = null;
		private	Image cursorImageSmall = null;
		/// <summary>
		/// Static, so the chosen speed is shared by every instance and survives
		/// SetSurroundParameters; it indexes responseSpeeds, and the default 2 selects 1.0.
		/// </summary>
		private static int responseLast = 2;
		/// <summary>
		/// Index 0 is the "very slow" menu entry and index 4 the "very fast" one.
		/// </summary>
		private	double[] responseSpeeds	= new double[] {0.1, 0.4, 1.0, 10.0, 100.0};
		private	void OnSurroundConfiguration(object sender, EventArgs e) 
		{
			surroundParameters.SurroundConfiguration();	
		}
		/// <summary>
		/// Rebuilding the menu moves the check mark to the new index. Show volumes keeps its
		/// state.
		/// </summary>
		private void SetResponseSpeed(int speed) 
		{
			// Must be stored before CreateContextMenu, which reads it to place the check mark.
			responseLast = speed;
			surroundParameters.SetResponseSpeed(responseSpeeds[responseLast]);
			CreateContextMenu();
		}
		/// <summary>
		/// Recreated on every menu rebuild; its Checked flag is the only store of the show-volumes
		/// setting.
		/// </summary>
		private MenuItem showVol;

		private	void OnResponseVeryFast(object sender, EventArgs e) 
		{
			SetResponseSpeed(4);	
		}
		private void OnResponseFast(object sender, EventArgs e) 
		{
			SetResponseSpeed(3);	
		}
		private void OnResponseNormal(object sender, EventArgs e) 
		{
			SetResponseSpeed(2);	
		}
		private void OnResponseSlow(object sender, EventArgs e) 
		{
			SetResponseSpeed(1);	
		}
		private void OnResponseVerySlow(object sender, EventArgs e) 
		{
			SetResponseSpeed(0);	
		}
		private void OnShowVolumes(object sender, EventArgs e) 
		{
			showVol.Checked = !showVol.Checked;
			Invalidate();
		}

		private bool LockInputChannelsRelativePosition {
			get {
				return surroundParameters.LockInputChannelsRelativePosition;
			}
		}

		/// <summary>
		/// Set only for the duration of OnPaint and nulled afterwards; DrawBackground,
		/// DrawSpeakersVolumes and DrawMicrophones draw through it, so they must only run inside
		/// OnPaint.
		/// </summary>
		private	Graphics g = null;
		private	Point lastTooltipPosition = new Point(0,0);
		private ToolTip toolTip1;
		private ContextMenu contextMenu1;
		private IContainer components = null;

		public SurroundControl()
		{
			InitializeComponent();
			// Painting builds the image in layers, so double buffering keeps the partial frames
			// off screen.
			DoubleBuffered = true;
			speakerImage		= ResourceStrings.testSpeakerBig;
			speakerImageSolo	= ResourceStrings.testSpeakerSolo;
			speakerImageMute	= ResourceStrings.testSpeakerMute;
			cursorImageRight	= ResourceStrings.micBigRight;
			cursorImageLeft		= ResourceStrings.micBigDefaultLeft;
			cursorImageSmall	= ResourceStrings.mic;

			// Registers the control with the tooltip so later SetToolTip calls only change the
			// text.
			toolTip1.SetToolTip(this, "");

			// Starts on a mock until the host supplies real parameters. This call already rebuilds
			// the menu.
			SetSurroundParameters(new MockSurroundParameters());
			CreateContextMenu();
		}

		/// <summary>
		/// Clears and rebuilds the whole menu. On the first build showVol is still null, so volumes
		/// default to shown; later builds copy the old item's state to the new item.
		/// </summary>
		private void CreateContextMenu() 
		{
			contextMenu1.MenuItems.Clear();
			contextMenu1.MenuItems.Add(new MenuItem(ResourceStrings.surroundConfiguration, OnSurroundConfiguration));
			bool showVolumes = showVol == null || showVol.Checked;
			showVol	= new MenuItem(ResourceStrings.showVolumes, OnShowVolumes);
			showVol.Checked = showVolumes;
			contextMenu1.MenuItems.Add(showVol);

			MenuItem responseMenu = new MenuItem("Response speed");
			contextMenu1.MenuItems.Add(responseMenu);

			MenuItem responseVeryFast = new MenuItem(ResourceStrings.responseVeryFast, OnResponseVeryFast);
			responseVeryFast.Checked = responseLast == 4;
			responseMenu.MenuItems.Add(responseVeryFast);

			MenuItem responseFast = new MenuItem(ResourceStrings.responseFast, OnResponseFast);
			responseFast.Checked = responseLast == 3;
			responseMenu.MenuItems.Add(responseFast);

			MenuItem responseNormal = new MenuItem(ResourceStrings.responseNormal, OnResponseNormal);
			responseNormal.Checked = responseLast == 2;
			responseMenu.MenuItems.Add(responseNormal);

			MenuItem responseSlow = new MenuItem(ResourceStrings.responseSlow, OnResponseSlow);
			responseSlow.Checked = responseLast == 1;
			responseMenu.MenuItems.Add(responseSlow);

			MenuItem responseVerySlow = new MenuItem(ResourceStrings.responseVerySlow, OnResponseVerySlow);
			responseVerySlow.Checked = responseLast == 0;
			responseMenu.MenuItems.Add(responseVerySlow);


			// Reassigned because MouseDown sets ContextMenu to null in thumbnail view.
			ContextMenu = contextMenu1;
		}

		/// <summary>
		/// Pushes the stored speed to the new parameters and rebuilds the menu.
		/// </summary>
		public void SetSurroundParameters(ISurroundParameters surroundParameters) 
		{
			this.surroundParameters = surroundParameters;
			// Sends the stored speed to the new object and rebuilds the menu, so a host-supplied
			// object inherits the current choice.
			SetResponseSpeed(responseLast);
		}

		/// <summary>
		/// True when the smaller side is under 200 px; it hides the dashed lines and gain labels
		/// and changes right-click and tooltip behaviour.
		/// </summary>
		private bool IsThumbnail 
		{
			get {
				return Math.Min(this.Height, this.Width) < 200;
			}
		}
		
		// == ~UI Artwork ==
		protected RectangleF GetRectangleCenteredOn(PointF p, float width, float height)
		{
			return new RectangleF(p.X - width/2, p.Y - height/2, width, height);
		}
		protected RectangleF GetRectangleCenteredOn(PointF p, float side)
		{
			float width = side * 1.5f;
			return new RectangleF(p.X - width/2, p.Y - side/2, width, side);
		}

		/// <summary>
		/// Renders the image scaled into a temporary bitmap, rotated about that bitmap's centre,
		/// then draws the bitmap centred on center; all temporary GDI objects are disposed before
		/// returning.
		/// </summary>
		public	static void DrawBitmapWithAngle(Graphics g, Image image, double angle, PointF center, float scale)
		{
			int w = (int)(image.Width * scale);
			int h = (int)(image.Height * scale);

			// A very small scale rounds a side down to zero, and a Bitmap needs positive
			// dimensions.
			if (w == 0 || h == 0) return;
			
			Bitmap rotated = new Bitmap(w, h);
			Graphics graphics = Graphics.FromImage(rotated);

			graphics.Clear(Color.Transparent);
	    
			//Make smoothing mode AntiAliazed
			graphics.SmoothingMode = SmoothingMode.HighQuality;
	    
			graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			Matrix m = new Matrix();
    
			// RotateAt takes degrees, and with y pointing down a positive angle turns clockwise,
			// which is why callers pass the negated counter-clockwise Alpha.
			float	angF = (float)(angle*180.0/Math.PI);
			m.RotateAt(angF, new PointF(rotated.Width / 2, rotated.Height / 2));

			graphics.Transform = m;
			// Draw image to screen.

			graphics.DrawImage(image, 0, 0, rotated.Width, rotated.Height);
			g.DrawImage(rotated, new PointF(center.X - rotated.Width/2, center.Y - rotated.Height/2));
			m.Dispose();
			graphics.Dispose();
			rotated.Dispose();
		}

		private	PointF cursorPosition = new PointF(0.0f, 0.0f);

		public	Image GetSpeakerImage(int speakerOrder) 
		{
			switch (surroundParameters.GetSpeakerState(speakerOrder)) {
				case SpeakerState.Mute: return speakerImageMute;
				case SpeakerState.Solo:	return speakerImageSolo;
				default: return speakerImage;
			}
		}

		/// <summary>
		/// Records the state before the LFE check, so LFE speakers are cached too and the cache
		/// size matches the speaker count that SpeakerCacheValid compares.
		/// </summary>
		private	void DrawSpeaker(int speakerOrder, ISurroundSpeaker spk, Graphics g) 
		{
			speakerStatesCache[speakerOrder] = surroundParameters.GetSpeakerState(speakerOrder);
			
			if (spk.IsLFE) return;

			SurroundPosition spos = new SurroundPosition(this);
			spos.polar = spk.Coordinates;

			// R=0 places this point at the control centre, the start of the dashed line.
			SurroundPosition center = new SurroundPosition(this);
			center.polar.R = 0.0f;

			if (!IsThumbnail) {
				
				Pen dashPen = new Pen(Brushes.DarkGray, 0.5f);
				dashPen.DashStyle = DashStyle.Dash;
				dashPen.DashPattern = new float[] {1.3f, 1.5f, 1.3f, 1.5f};
			
				g.DrawLine(dashPen, center.Cartesian, spos.Cartesian);
				dashPen.Dispose();
			}

			// Pushes the icon 3% past the end of the dashed line so it sits just outside it.
			spos.polar.R *=  1.03;
			var loc	= spos.Cartesian;
			DrawBitmapWithAngle(g, GetSpeakerImage(speakerOrder), -spos.polar.Alpha, loc, 0.25f * DialogSizeScale);
		}


		/// <summary>
		/// Writes one gain line per input under the speaker, 11 px apart; with more than two inputs
		/// the column moves right and up. Draws through the field g, so it must only run inside
		/// OnPaint.
		/// </summary>
		private	void DrawSpeakerVolume(ISurroundSpeaker spk, int speakerOrder) 
		{
			SurroundPosition spos = new SurroundPosition(this);
			spos.polar = spk.Coordinates;

			var loc	= spos.Cartesian;
			
			var format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			var font = new Font("Arial", 6);
			for (int i = 0; i < NumInputs; ++i)
			{
				var pt = new PointF(loc.X, loc.Y + 11 * (1 + i));
				if (NumInputs > 2)
				{
					pt.X	+= 18 * DialogSizeScale;
					pt.Y	-= 20 * DialogSizeScale;
				}
				// Decibels.ToString shows "-Inf" for a gain of 0 and otherwise dB with one
				// decimal.
				g.DrawString(Decibels.ToString(surroundParameters.GetGain(i, speakerOrder)), font, Brushes.Black, pt, format);
			}
			font.Dispose();
			format.Dispose();
		}

		private	void DrawSpeakers(Graphics g)
		{
			if (surroundParameters == null || surroundParameters.CurrentSurroundType == null) return;
			int i = 0;
			foreach (ISurroundSpeaker spk in surroundParameters.CurrentSurroundType.Speakers) {
				DrawSpeaker(i++, spk, g);
			}
		}

		/// <summary>
		/// The index also counts LFE speakers, so each index stays the speaker order that GetGain
		/// expects.
		/// </summary>
		private	void DrawSpeakersVolumes()
		{
			if (surroundParameters == null || surroundParameters.CurrentSurroundType == null) return;
			int i = 0;
			foreach (ISurroundSpeaker spk in surroundParameters.CurrentSurroundType.Speakers) {
				if (!spk.IsLFE) DrawSpeakerVolume(spk, i);
				i++;
			}	
		}
		/// <summary>
		/// 1.0 when the disk is 220 px wide; a 300 px control gives a 256 px disk, so the scale is
		/// about 1.16.
		/// </summary>
		protected	float	DialogSizeScale {
			get {
				return surroundArea.Width / 220;
			}
		}
		/// <summary>
		/// A square centred in the control whose side is the smaller dimension minus 44 px per 300
		/// px. Example: for 400×300, side = 300 − 44 = 256, left = 72, top = 22.
		/// </summary>
		private	RectangleF surroundArea {
			get {
				int side =  Math.Min(Width, Height);
				
				float scale = side / 300f;
				side -= (int)(44 * scale);
				
				int left = (Width - side)/2;
				int top = (Height - side)/2;
				
				return new RectangleF(left, top, side, side);

			}
		}

		private	Bitmap background = null;
		/// <summary>
		/// Speaker order to the state the background was drawn with; cleared and refilled on each
		/// rebuild.
		/// </summary>
		private Dictionary<int,SpeakerState> speakerStatesCache = new Dictionary<int,SpeakerState>();

		/// <summary>
		/// Paints the disk gradient, its outline and all speakers into a bitmap the size of the
		/// control; a zero-sized disk throws instead.
		/// </summary>
		private	void CreateBackground() 
		{
			speakerStatesCache.Clear();
			var surrArea = surroundArea;
			if (surroundArea.Width == 0 || surroundArea.Height == 0)
				throw new System.Data.InvalidConstraintException();
			background = new Bitmap(Width, Height);
			var	gp = new GraphicsPath();
			gp.AddEllipse(surrArea);
			PathGradientBrush	pb = new PathGradientBrush(gp);
			pb.CenterColor = Color.White;
			
			pb.CenterPoint = new PointF(surrArea.X + surrArea.Width / 2, surrArea.Y + surrArea.Height / 2);
			// A single surround colour makes the gradient fade from white at the centre to slate
			// grey at the rim.
			var colors = new Color[1] {Color.SlateGray};
			pb.SurroundColors = colors;

			Graphics g = Graphics.FromImage(background);
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			
			g.FillEllipse(pb, surrArea);
			g.DrawEllipse(Pens.DarkGray, surroundArea);
			DrawSpeakers(g);
			g.Dispose();
			pb.Dispose();
			gp.Dispose();
		}

		private void DrawBackground() 
		{
			// Builds the bitmap lazily, so dropping it is enough to force a rebuild.
			if (background == null) CreateBackground();
			if (background != null) g.DrawImageUnscaled(background, new Point(0,0));
		}
		
		/// <summary>
		/// False when the speaker count differs, including the emptied cache after a rebuild, or
		/// when any speaker's state changed since the background was drawn.
		/// </summary>
		protected	bool SpeakerCacheValid() 
		{
			int	numSpeakers	= surroundParameters.CurrentSurroundType.Speakers.Count;
			if (numSpeakers != speakerStatesCache.Count) return false;
			for (int i = 0; i < numSpeakers; ++i)
				if (speakerStatesCache[i] != surroundParameters.GetSpeakerState(i)) return false;
			return true;
		}

		/// <summary>
		/// Host refresh entry: rebuilds the background only when speaker states changed; otherwise
		/// it just repaints the overlays.
		/// </summary>
		public	void UpdateAll() 
		{
			if (!SpeakerCacheValid()) RedrawBackground();
			else Invalidate();
		}

		private	void RedrawBackground() 
		{
			if (background != null) background.Dispose();
			background = null;
			Invalidate();
		}

		/// <summary>
		/// A mono input gets no label, so GetImageForInput can hand back the plain image.
		/// </summary>
		private string GetInputsChannelDescription(int channel) 
		{
			if (NumInputs == 1) return "";
			else if (channel == 0) return "L";
			else if (channel == 1) return "R";
			//Shouldn't happen
			else return channel.ToString();
		}

		/// <summary>
		/// Below a scale of 1 the small image is used at a scale of at least 0.7; otherwise the
		/// large image is drawn at a fifth of DialogSizeScale.
		/// </summary>
		private	float CursorImageRatio {
			get {
				if (CursorUseSmall) return Math.Max(0.7f, DialogSizeScale);
				return 0.2f * DialogSizeScale;
			}
		}

		private	bool CursorUseSmall {
			get {return DialogSizeScale < CursorImageThreshold;}
		}

		/// <summary>
		/// Labelled or greyed cursor bitmaps per channel and mute flag; disposed and replaced on
		/// resize, because the size picks the base image.
		/// </summary>
		private	Dictionary<CursorID, Image> cachedCursors = new Dictionary<CursorID, Image>();

		private	struct CursorID 
		{
			public CursorID(int channel, bool mute) 
			{
				this.channel = channel;
				this.mute = mute;
			}
			public int channel;
			public bool mute;
		}
		// ==/UI Artwork==
		
		private static void ToGrayScale(Bitmap b) 
		{
			// Replaces each fully opaque pixel with the average of its channels, e.g. (200,100,0)
			// becomes (100,100,100); pixels with any transparency are skipped, so antialiased
			// edges keep their colour.
			int maxj = b.Height;
			int maxi = b.Width;
			for(int j = 0; j < maxj; j++)
				for(int i = 0; i < maxi; i++)
				{
					Color p = b.GetPixel(i,j);
					if (p.A < 255) continue;
					b.SetPixel(i, j, Color.FromArgb((p.R + p.G + p.B)/3, (p.R + p.G + p.B)/3, (p.R + p.G + p.B)/3));
				}			
		}

		/// <summary>
		/// Returns a cached bitmap when one exists. An unlabelled, unmuted input gets the shared
		/// base image uncached. Otherwise it copies the base, draws "L" in red or "R" in green near
		/// the lower right, greys it if muted and caches it.
		/// </summary>
		private	Image GetImageForInput(int channel) 
		{
			bool mute = surroundParameters.GetInputState(channel) == SpeakerState.Mute;
			if (cachedCursors.ContainsKey(new CursorID(channel, mute))) return cachedCursors[new CursorID(channel, mute)];
			string s = GetInputsChannelDescription(channel);

			Image cursor;
			if (CursorUseSmall) cursor = cursorImageSmall;
			else cursor	= channel == 0 ? cursorImageLeft : cursorImageRight;
			if (s.Length == 0 && !mute) return cursor;

			Bitmap b = new Bitmap(cursor);
			Graphics gr = Graphics.FromImage(b);

			// The font size is a sixth of the bitmap height, rounded down by integer division.
			Font font = new Font("Arial", b.Height / 6);
			gr.DrawString(s, font, channel == 0 ? Brushes.Red : Brushes.Green, 
				new PointF(b.Width - (b.Width / 2.5f), b.Height - b.Height / 4f));
			font.Dispose();

			if (mute) ToGrayScale(b);

			gr.Dispose();
			cachedCursors.Add(new CursorID(channel, mute), b);
			return b;
		}

		/// <summary>
		/// Input i is paired with speaker i: it is skipped when no such speaker exists or that
		/// speaker is the LFE.
		/// </summary>
		private	void DrawMicrophones() 
		{	
			SurroundPosition spos = new SurroundPosition(this);
			
			for (int i = 0; i < NumInputs; ++i) 
			{
				if (i >= surroundParameters.CurrentSurroundType.Speakers.Count) continue;
				if (surroundParameters.CurrentSurroundType.Speakers[i].IsLFE) continue;
				spos.polar = surroundParameters.GetCoordinates(i);
				
				DrawBitmapWithAngle(g, GetImageForInput(i), -spos.polar.Alpha, spos.Cartesian, CursorImageRatio);
			}
		}

		/// <summary>
		/// The order of the layers matters: background first, then gain labels, then microphones on
		/// top; the finally block clears g even if drawing throws.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			g = pe.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			g.TextRenderingHint	= TextRenderingHint.ClearTypeGridFit;
            try
            {
                DrawBackground();
                if (!IsThumbnail && showVol.Checked) DrawSpeakersVolumes();
                DrawMicrophones();
            }
            finally
            {
                base.OnPaint(pe);
                g = null;
            }
		}

		private int numInputChannels = 2;
		private int NumInputs {
			get {return surroundParameters.NumInputs;}
			set {numInputChannels = value;}
		}

		private	bool moving = false;
		private int currentChannel = 0;

		/// <summary>
		/// Subtracts the grab offset so the icon keeps its position relative to the pointer. When
		/// positions are locked, the other inputs move by the same change in angle and radius:
		/// dragging input 0 from Alpha 0.2 to 0.5 moves input 1 from −0.2 to 0.1.
		/// </summary>
		private void UpdatePosition(PointF p)
		{
			PointF location = new PointF();
			location.X = (p.X - mouseCursorDelta.X);
			location.Y = (p.Y - mouseCursorDelta.Y);
			SurroundPosition pos = new SurroundPosition(this);
			PolarCoordinates oldPos = surroundParameters.GetCoordinates(currentChannel);
			pos.Cartesian = location;
			PolarCoordinates newPos = pos.polar;
			surroundParameters.SetCoordinates(currentChannel, newPos);
			// oldPos is reused here to hold the change from the old position to the new one.
			oldPos.Alpha = newPos.Alpha - oldPos.Alpha;
			oldPos.R = newPos.R - oldPos.R;
			if (LockInputChannelsRelativePosition)
			{
				for (int i = 0; i < NumInputs; ++i) 
				{
					if (i == currentChannel) continue;
					PolarCoordinates p2 = surroundParameters.GetCoordinates(i);
					p2.Alpha += oldPos.Alpha;
					p2.R += oldPos.R;
					surroundParameters.SetCoordinates(i, p2);
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Changes only on a real transition, so Cursor.Show and Cursor.Hide calls stay balanced.
		/// </summary>
		private	bool cursorVisible = true;
		private bool CursorVisible 
		{
			get {
				return cursorVisible;
			}
			set {
				if (cursorVisible == value) return;
				cursorVisible = value;
				if (value) Cursor.Show();
				else Cursor.Hide();
			}
		}
		private	PointF mouseCursorDelta = new PointF();
		/// <summary>
		/// A square hit box of 25 px at scale 1 around the speaker's position; LFE speakers are
		/// never hit.
		/// </summary>
		private	bool IsPointOnSpeaker(ISurroundSpeaker spk, Point cPoint) 
		{
			if (spk.IsLFE) return false;

			PointF p = new PointF(cPoint.X, cPoint.Y);
			SurroundPosition spos = new SurroundPosition(this);
			spos.polar = spk.Coordinates;
			if (GetRectangleCenteredOn(spos.Cartesian, 25 * DialogSizeScale, 25 * DialogSizeScale).Contains(p)) return true;
		    return false;
		}

		/// <summary>
		/// Skips work when the pointer hasn't moved since the last text was set. The first speaker
		/// under the pointer gets its name, state and help text; otherwise a thumbnail shows the
		/// enlarge hint and a full view turns the tooltip off.
		/// </summary>
		private void ToolTipMove() 
		{
			Point pClient = PointToClient(Cursor.Position);
			if (pClient == lastTooltipPosition) return;
			int i = 0;
			string s;
			SpeakerState state;
			foreach (ISurroundSpeaker spk in surroundParameters.CurrentSurroundType.Speakers)
			{
				if (IsPointOnSpeaker(spk, pClient)) {
					toolTip1.Active = true;
					s = spk.Name+ " " + ResourceStrings.stringSpeaker;
					state = surroundParameters.GetSpeakerState(i);
					if (state == SpeakerState.Mute) s += " [Muted]";
					else if (state == SpeakerState.Solo) s += " [Soloed]";
					s += "\n\n";
					s += ResourceStrings.stringMouseHelp;
					SetTooltipText(s, pClient);
					return;
				}
				i++;
			}
			if (IsThumbnail) 
			{
				SetTooltipText(ResourceStrings.rightClickToEnlarge, pClient);
			}
			else 
			{
				toolTip1.SetToolTip(this, "");
				toolTip1.Active = false;
			}
		}

		private void SetTooltipText(string toolString, Point pClient) 
		{
			toolTip1.SetToolTip(this, toolString);
			lastTooltipPosition = pClient;
		}

		private void SurroundControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (!moving) 
			{
				ToolTipMove();
				return;
			}
			UpdatePosition(new PointF(e.X, e.Y));
		}

		
		/// <summary>
		/// Shows the cursor on every release, even if no drag was in progress.
		/// </summary>
		private void SurroundControl_MouseUp(object sender, MouseEventArgs e)
		{
			CursorVisible = true;
			if (!moving) return;
			moving = false;
			Capture = false;
		}

		private	void SurroundControl_MouseDown(object sender, MouseEventArgs e)
		{
			// In thumbnail view a non-left click clears the context menu and opens the properties;
			// in a larger view it puts the menu back.
			if (e.Button != MouseButtons.Left) 
			{
				if (IsThumbnail) 
				{
					ContextMenu = null;
					surroundParameters.OpenProperties();
				}
				else ContextMenu = contextMenu1;
				return;
				
			}
			// Microphones are tested before speakers, in input order, with a 20 px box at scale 1,
			// so a microphone overlapping a speaker takes the click.
			PointF point = new PointF(e.X, e.Y);
			
			for (int i = 0; i < NumInputs; i++) 
			{
				SurroundPosition s = new SurroundPosition(this);
				s.polar = surroundParameters.GetCoordinates(i);
				if (GetRectangleCenteredOn(s.Cartesian, 20 * DialogSizeScale, 20 * DialogSizeScale).Contains(point)) 
				{
					if ((Control.ModifierKeys & Keys.Control) != 0) 
					{						
						// Adds 1 modulo 2 to the numeric state, flipping it between the states
						// numbered 0 and 1; the drag still starts afterwards.
						surroundParameters.SetInputState(i, (SpeakerState)((((int)surroundParameters.GetInputState(i))+1)%2));
						Invalidate();
					}
					currentChannel = i;
					// The grab offset makes the first UpdatePosition call leave the icon where it
					// is.
					mouseCursorDelta.X = point.X - s.Cartesian.X;
					mouseCursorDelta.Y = point.Y - s.Cartesian.Y;
					UpdatePosition(point);
					moving = true;
					// Capture keeps mouse moves arriving while the pointer is outside the control.
					Capture = true;
					CursorVisible = false;
					return;
				}
			}
			int speakerId = 0;
			Point pClient = new Point(e.X,e.Y);
			foreach (ISurroundSpeaker spk in surroundParameters.CurrentSurroundType.Speakers)
			{
				if (IsPointOnSpeaker(spk, pClient)) {
					UpdateSpeakerState(speakerId);
					// Speaker images are baked into the background, so a state change needs a
					// rebuild.
					RedrawBackground();
					return;
				}
				speakerId++;
			}
		}

		/// <summary>
		/// With Ctrl held it toggles between Mute and Normal, otherwise between Solo and Normal;
		/// clicking a muted speaker without Ctrl makes it Solo.
		/// </summary>
		public void UpdateSpeakerState(int speaker) 
		{
			SpeakerState state = surroundParameters.GetSpeakerState(speaker);
			if ((Control.ModifierKeys & Keys.Control) != 0) state = state == SpeakerState.Mute ? SpeakerState.Normal : SpeakerState.Mute;
			else state = state == SpeakerState.Solo ? SpeakerState.Normal : SpeakerState.Solo;
			surroundParameters.SetSpeakerState(speaker, state);
			
		}

		/// <summary>
		/// The background and cursor images both depend on the control size, so both are dropped
		/// here and rebuilt at the next paint.
		/// </summary>
		private void SurroundControl_SizeChanged(object sender, EventArgs e)
		{
			if (background != null) background.Dispose();
			background = null;
			foreach (Image cursor in cachedCursors.Values) cursor.Dispose();
			cachedCursors = new Dictionary<CursorID, Image>();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the tooltip and context menu that the constructor uses right after this call,
		/// and wires the mouse and resize handlers.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			toolTip1 = new ToolTip(components);
			contextMenu1 = new ContextMenu();
			SuspendLayout();
			MouseMove += new MouseEventHandler(SurroundControl_MouseMove);
			MouseUp += new MouseEventHandler(SurroundControl_MouseUp);
			SizeChanged += new EventHandler(SurroundControl_SizeChanged);
			MouseDown += new MouseEventHandler(SurroundControl_MouseDown);
			ResumeLayout(false);
		}
	}
}
