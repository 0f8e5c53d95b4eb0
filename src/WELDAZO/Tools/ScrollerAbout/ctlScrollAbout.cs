using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Text;

namespace WELDAZO.Tools.ScrollerAbout
{
    /// <summary>
    /// Summary description for ctlScrollAbout.
    /// </summary>
    public class ctlScrollAbout : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer tmeScrolling;
        private bool _IsScrolling = false;

        private float _ScrollingTime = 1;
        private int _LineSpacing = 20;
        private float _ScrollingStep = 0.05f;


        private float scrollPosition = 0;
        private int m_XMargin = 30;
        private int m_YMargin = 20;
        private float _Yoffset = 0;

        private clsDisplayList m_DisplayObject = new clsDisplayList();
        private Bitmap m_TempDrawing = new Bitmap(15, 15);

        public ctlScrollAbout()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // SupportsTransparentBackColor must be set before BackColor becomes Transparent, or
            // WinForms throws. Double buffering together with AllPaintingInWmPaint avoids flicker
            // from the Invalidate on every tick.
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.SupportsTransparentBackColor
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer
                , true);
            BackColor = Color.Transparent;
            UpdateStyles();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The drawing buffer is owned by this control and is released with it.
                if (m_TempDrawing != null) m_TempDrawing.Dispose();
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
            this.tmeScrolling = new System.Windows.Forms.Timer(components);
            this.SuspendLayout();
            // 
            // tmeScrolling
            // 
            this.tmeScrolling.Interval = 10;
            this.tmeScrolling.Tick += new System.EventHandler(this.tmeScrolling_Tick);
            // 
            // ctlScrollAbout
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ctlScrollAbout";
            this.VisibleChanged += new System.EventHandler(this.ctlScrollAbout_VisibleChanged);
            this.Load += new System.EventHandler(this.ctlScrollAbout_Load);
            this.Click += new System.EventHandler(this.ctlScrollAbout_Click);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlScrollAbout_Paint);
            this.SizeChanged += new System.EventHandler(this.ctlScrollAbout_SizeChanged);
            this.ResumeLayout(false);
        }
        #endregion


        //*******************
        //* Properties Area *
        //*******************
        #region -- Properties --

        /// <summary>
        /// Shows whether the control is currently scrolling.
        /// </summary>
        public bool IsScrolling
        {
            get { return _IsScrolling; }
        }

        /// <summary>
        /// Interval of the scrolling timer in milliseconds.
        /// Values outside 1..2000 are reset to 100.
        /// default is 1
        /// </summary>
        public float ScrollingTime
        {
            get { return _ScrollingTime; }
            set
            {
                _ScrollingTime = value;
                // Values outside 1..2000 fall back to 100, not to the nearest limit. For example,
                // 0.5 becomes 100 ms. The fraction is truncated when it is copied to the timer.
                if (_ScrollingTime > 2000 || _ScrollingTime < 1)
                {
                    _ScrollingTime = 100;
                }
                // The timer is stopped while its interval changes, and its previous running state
                // is restored afterwards.
                bool wasEnabled = tmeScrolling.Enabled;
                tmeScrolling.Enabled = false;
                tmeScrolling.Interval = (Int32)this._ScrollingTime;
                tmeScrolling.Enabled = wasEnabled;
            }
        }

        /// <summary>
        /// Step of scrolling.
        /// default is 0.05
        /// </summary>
        public float ScrollingStep
        {
            get { return _ScrollingStep; }
            set
            {
                _ScrollingStep = value;
                // Values outside 0..100 become 1. A step of 0 is accepted and holds the text still
                // while the timer runs.
                if (_ScrollingStep > 100 || _ScrollingStep < 0)
                {
                    _ScrollingStep = 1;
                }
            }
        }

        /// <summary>
        /// margin after you setup you will see the difference at right and left margin.
        /// default is 30
        /// </summary>
        public int XMargin
        {
            get { return m_XMargin; }
            set
            {
                m_XMargin = value;
                // The limit depends on the current Width. For example, with Width 200 a margin of
                // 120 is rejected and becomes 10, not 100.
                if (m_XMargin > Width / 2 || m_XMargin < 10)
                {
                    m_XMargin = 10;
                }
                // The buffer size depends on the margins, so it is rebuilt here. This also resets
                // Yoffset to 0.
                DimensionCaculate();
            }
        }

        /// <summary>
        /// margin after you setup you will see the difference at top and bottom.
        /// default is 20
        /// </summary>
        public int YMargin
        {
            get { return m_YMargin; }
            set
            {
                m_YMargin = value;
                // Same rule vertically: the limit is Height / 2, and any rejected value becomes
                // 10.
                if (m_YMargin > Height / 2 || m_YMargin < 10)
                {
                    m_YMargin = 10;
                }
                DimensionCaculate();
            }
        }

        /// <summary>
        /// lines' Space.
        /// default is 20
        /// </summary>
        public int LineSpacing
        {
            get { return _LineSpacing; }
            set
            {
                _LineSpacing = value;
                if (_LineSpacing < 0)
                {
                    _LineSpacing = 0;
                }
                // The cap uses the current Height. For example, a control 100 high allows a
                // spacing of at most 50.
                if (_LineSpacing > Height / 2)
                {
                    _LineSpacing = Height / 2;
                }
            }
        }

        /// <summary>
        /// maintain Ypostion.
        /// Setting it lays out all display items again starting at this offset.
        /// </summary>
        public float Yoffset
        {
            get { return _Yoffset; }
            set
            {
                _Yoffset = value;
                if (_Yoffset < 0) _Yoffset = 0;
                // Clamped to 0..buffer height.
                if (_Yoffset > m_TempDrawing.Height) _Yoffset = m_TempDrawing.Height;
                float itemOffset = _Yoffset;
                // Re-lays out every item from itemOffset using the current LineSpacing. For example,
                // Yoffset 0, heights 18 and 100, spacing 20 give offsets 0, 38 and 158.
                for (int i = 0; i < m_DisplayObject.Count; i++)
                {
                    m_DisplayObject[i].DisplayYOffset = itemOffset;
                    // move offset of next lines
                    itemOffset += (m_DisplayObject[i].DisplayHeight + _LineSpacing);
                }
            }
        }

        /// <summary>
        /// Display items.
        /// </summary>
        public clsDisplayList DisplayItems
        {
            get
            {
                return m_DisplayObject;
            }
            set
            {
                m_DisplayObject = value;
            }
        }

        /// <summary>
        /// Init control to start scrolling
        /// It's must be well done before scrolling.
        /// if your window resize you need call it again.
        /// 
        /// scrolling need to know how long we draw.
        /// defaut drawing size is Window size,if you want more long text,or image,
        /// you can resize the control.
        /// 
        /// DimensionCaculate() -> for internal using.
        /// </summary>
        public void InitScrollingView()
        {
            DimensionCaculate();
        }

        #endregion

        #region -- Methods of ScrollAbout --

        /// <summary>
        /// Start when it's stopped.
        /// setup Mouse.Move event with this one.
        /// </summary>
        public void StartScrolling()
        {
            tmeScrolling.Enabled = true;
            _IsScrolling = true;
        }

        /// <summary>
        /// Stop
        /// setup Mouse.Hover event with this method.
        /// </summary>
        public void StopScrolling()
        {
            tmeScrolling.Enabled = false;
            _IsScrolling = false;
        }

        public void ResetDisplayList()
        {
            m_DisplayObject.Clear();
        }

        public void AddDisplayText(string text, Font font, Brush textColor)
        {
            // The spacing is applied when the item is added. A later LineSpacing change moves
            // nothing until Yoffset is set again.
            m_DisplayObject.Add(new clsDisplayObject(text, font, textColor), _LineSpacing);
        }

        public void AddDisplayText(string text, string fontName, int fontSize, FontStyle fontStyle, Brush textColor)
        {
            m_DisplayObject.Add(new clsDisplayObject(text, fontName, fontSize, fontStyle, textColor), _LineSpacing);
        }

        /// <summary>
        /// Add bitmap using filename
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="bmpHeight"></param>
        /// <param name="bmpWidth"></param>
        public void AddDisplayBitmap(string fileName, int bmpHeight, int bmpWidth)
        {
            // The arguments are passed in the order width, height, the reverse of this method's
            // own parameter order.
            m_DisplayObject.Add(new clsDisplayObject(fileName, bmpWidth, bmpHeight), _LineSpacing);
        }

        /// <summary>
        /// Add bitmap using bitmap object
        /// </summary>
        /// <param name="b"></param>
        public void AddDisplayBitmap(Bitmap b, int xOffset)
        {
            // The bitmap object itself is stored and drawn later, so the caller must keep it
            // alive.
            m_DisplayObject.Add(new clsDisplayObject(b, xOffset), _LineSpacing);
        }

        /// <summary>
        /// it's the core calculating.
        /// we can draw all stuff at once at buffer bitmap,text and paint it easily.
        /// one thing watch it is that buffer bitmap can't be memory-overflowed.
        /// -> so use image resizing or make it simple.
        /// </summary>
        private void DimensionCaculate()
        {
            bool wasEnabled = tmeScrolling.Enabled; // save current state
            tmeScrolling.Enabled = false; // stop scrolling
            // Only the field is reset here. The items keep their stored offsets.
            _Yoffset = 0; // reset yoffset
            // The old buffer is released before it is replaced, because this runs on every resize.
            if (m_TempDrawing != null) m_TempDrawing.Dispose();
            // The buffer is the client size minus the margins on both sides. For example, 300 x
            // 200 with margins 30/20 gives 240 x 160. A control smaller than its margins gets a
            // buffer of 1 pixel, since the Bitmap constructor throws on a size below that.
            m_TempDrawing = new Bitmap(Math.Max(1, this.Width - (2 * m_XMargin)),
                                       Math.Max(1, this.Height - (2 * m_YMargin)),
                                       System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // reset current state
            tmeScrolling.Enabled = wasEnabled;
        }
        #endregion

        #region -- Scroll UI part - event handlings and paint --
        private void ctlScrollAbout_Load(object sender, System.EventArgs e)
        {
            DimensionCaculate();
        }

        private void BuildScrollingBitMap(Graphics tmpGraphics)
        {
            int itemYoffset;
            bool IsNothingInThePage = true;
            // Items are drawn inside the margins, in the area the buffer size describes.
            tmpGraphics.TranslateTransform(m_XMargin, m_YMargin);
            tmpGraphics.SetClip(new Rectangle(0, 0, m_TempDrawing.Width, m_TempDrawing.Height));
            for (int i = 0; i < m_DisplayObject.Count; i++)
            {
                // Both values are truncated separately before subtracting. For example, offset
                // 45.9 and scroll 10.7 give 45 - 10 = 35.
                itemYoffset = (Int32)m_DisplayObject[i].DisplayYOffset - (Int32)scrollPosition;
                if (m_DisplayObject[i].IsBitmap)
                {
                    tmpGraphics.DrawImage(m_DisplayObject[i].DisplayBitmap,
                                            m_DisplayObject[i].XOffset, itemYoffset,
                                            m_DisplayObject[i].DisplayBitmap.Width,
                                            m_DisplayObject[i].DisplayBitmap.Height);
                }
                else
                {
                    // Text is drawn at the left margin with the item's own font and brush.
                    tmpGraphics.DrawString(m_DisplayObject[i].Text,
                                            m_DisplayObject[i].DisplayFont,
                                            m_DisplayObject[i].TextColor,
                                            0, itemYoffset);
                }
                // The flag stays true only while every item satisfies offset + height <
                // scrollPosition. One item still on or below the top edge clears it for this
                // paint.
                if (!(m_DisplayObject[i].DisplayYOffset + m_DisplayObject[i].DisplayHeight < scrollPosition))
                    IsNothingInThePage = false;

            }
            // Reached only when every item ends above the current scroll position, i.e. the whole
            // list has scrolled out of the top. Setting -200 draws each item 200 pixels lower than
            // its layout offset, so the list comes back in from below and the credits wrap around.
            if (IsNothingInThePage) scrollPosition = -200.0f;
        }

        private int initialPreroll;

        private void tmeScrolling_Tick(object sender, System.EventArgs e)
        {
            // Preroll: the first 350 ticks only count and do not move anything. At the default 10
            // ms interval that is about 3.5 s of pause. The counter is never reset, so the pause
            // happens only on the first start, not after a stop/resume or a wrap.
            if (initialPreroll++ < 350)
            {
                return;
            }
            // The position advances per tick, not per elapsed time. With the defaults, 0.05 px
            // every 10 ms is about 5 px per second, and a slower timer slows the scroll.
            scrollPosition += _ScrollingStep;
            Invalidate();
        }

        private void ctlScrollAbout_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            // Everything is drawn directly on the paint surface on each paint, and scrollPosition
            // decides what is visible.
            BuildScrollingBitMap(e.Graphics);

        }

        private void ctlScrollAbout_SizeChanged(object sender, System.EventArgs e)
        {
            DimensionCaculate();
        }

        private void ctlScrollAbout_VisibleChanged(object sender, System.EventArgs e)
        {
            // Showing the control starts scrolling, and hiding it stops the timer so no ticks run
            // while it is hidden.
            if (Visible)
                StartScrolling();
            else
                StopScrolling();
        }

        private void ctlScrollAbout_Click(object sender, System.EventArgs e)
        {
            // A click toggles between stopped and running. The preroll is not repeated on resume.
            if (_IsScrolling)
                StopScrolling();
            else
                StartScrolling();
        }
        #endregion
    }

    /// <summary>
    /// defines text object and methods.
    /// though it's public you don't need to consider it.
    /// </summary>
    public class clsDisplayObject
    {
        private string _displayText = "";
        private System.Drawing.Font _objFont;
        private System.Drawing.FontStyle _fontStyle = FontStyle.Bold;
        private string _fontName = "Tahoma";
        private int _fontSize = 10;
        private System.Drawing.Brush _textColor = Brushes.White;
        private int _bitmapHeight = 100;
        private int _bitmapWidth = 100;
        private bool _isBitMap = false;
        private int _displayHeight = 0;
        private float _displayYOffset = 0;
        private System.Drawing.Bitmap _bitmap = null;
        private int xOffset = 0;

        public Font DisplayFont
        {
            get
            {
                return _objFont;
            }
            set
            {
                _objFont = value;
                // The line height is truncated to whole pixels. For example, a font height of 18.4
                // gives 18.
                _displayHeight = (Int32)_objFont.GetHeight();
            }
        }

        public System.Drawing.Bitmap DisplayBitmap
        {
            get
            {
                return _bitmap;
            }
        }
        public string Text
        {
            get { return _displayText; }
            set { _displayText = value; }
        }

        public int DisplayHeight
        {
            get { return _displayHeight; }
        }

        public float DisplayYOffset
        {
            get { return _displayYOffset; }
            set { _displayYOffset = value; }
        }

        public Brush TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        public bool IsBitmap
        {
            get { return _isBitMap; }
        }

        public int XOffset
        {
            get { return xOffset; }
        }

        public clsDisplayObject(Bitmap bitMap, int xOffset)
        {
            _bitmap = bitMap;
            _bitmapHeight = _bitmap.Height;
            _bitmapWidth = _bitmap.Width;
            _displayHeight = _bitmapHeight;
            this.xOffset = xOffset;
            _isBitMap = true;
        }

        public clsDisplayObject(string fileName, int bmpWidth, int bmpHeight)
        {
            // Loads the image from disk and scales it to bmpWidth x bmpHeight, the size it is laid
            // out and drawn at. The file is closed again at once.
            using (Bitmap file = new Bitmap(fileName))
            {
                _bitmap = new Bitmap(file, bmpWidth, bmpHeight);
            }
            _bitmapHeight = bmpHeight;
            _bitmapWidth = bmpWidth;
            _displayHeight = bmpHeight;
            _isBitMap = true;
        }

        public clsDisplayObject(string text, System.Drawing.Font objFont, Brush textColor)
        {
            _displayText = text;
            _textColor = textColor;
            // _objFont is always null in a fresh object, so nothing is disposed here. The caller's
            // font is kept by reference.
            if (_objFont != null) _objFont.Dispose();
            _objFont = objFont;
            _displayHeight = (Int32)_objFont.GetHeight();
        }

        public clsDisplayObject(string text, string fontName, int fontSize, FontStyle fontStyle, Brush textColor)
        {
            _displayText = text;
            _fontName = fontName;
            _fontSize = fontSize;
            _fontStyle = fontStyle;
            _textColor = textColor;
            if (_objFont != null) _objFont.Dispose();
            // This object creates its own font here from the name, size and style.
            _objFont = new Font(_fontName, _fontSize, _fontStyle);
            _displayHeight = (Int32)_objFont.GetHeight();
        }


    }

    /// <summary>
    /// contains bitmap or text list.
    /// </summary>
    public class clsDisplayList : System.Collections.CollectionBase
    {
        public int Add(clsDisplayObject value, int LineSpacing)
        {
            // The first item keeps offset 0. Each later one starts below the previous item's
            // offset plus height plus spacing. For example, 0 + 18 + 20 = 38.
            if (List.Count > 0)
            {
                // assuming the Yoffset has allready been set for the current last object in the list
                clsDisplayObject lastObject = (clsDisplayObject)List[List.Count - 1];
                value.DisplayYOffset = lastObject.DisplayYOffset + lastObject.DisplayHeight + LineSpacing;
            }
            return List.Add(value);
        }
        public clsDisplayObject this[int index]
        {
            get
            {
                return (clsDisplayObject)(List[index]);
            }
            set
            {
                List[index] = value;
            }
        }
    } // end of clsDisplayList
}
