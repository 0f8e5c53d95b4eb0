using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WELDAZO.Tools.ScrollerAbout;
using Xunit;

namespace Tests
{
	public class AboutTests
	{
		[Fact]
		public void ItemsAreStackedByHeightAndSpacingAndYoffsetLaysThemOutAgain()
		{
			using (var scroller = new ctlScrollAbout())
			using (var small = new Bitmap(10, 18))
			using (var large = new Bitmap(10, 100))
			{
				scroller.Size = new Size(300, 300);
				// Default spacing 20: 0, 0 + 18 + 20, 38 + 100 + 20.
				scroller.AddDisplayBitmap(small, 0);
				scroller.AddDisplayBitmap(large, 0);
				scroller.AddDisplayBitmap(small, 0);
				Assert.Equal(new float[] { 0, 38, 158 }, Offsets(scroller));

				// A new spacing moves nothing until Yoffset is set; then all items start at it.
				scroller.LineSpacing = 5;
				Assert.Equal(new float[] { 0, 38, 158 }, Offsets(scroller));
				scroller.Yoffset = 7;
				Assert.Equal(new float[] { 7, 30, 135 }, Offsets(scroller));
				// Below 0 the offset is held at 0.
				scroller.Yoffset = -4;
				Assert.Equal(new float[] { 0, 23, 128 }, Offsets(scroller));
			}
		}

		[Fact]
		public void ControlSmallerThanItsMarginsAndFileBitmapsKeepTheirLayout()
		{
			string file = Path.GetTempFileName();
			using (var scroller = new ctlScrollAbout())
			using (var small = new Bitmap(10, 18))
			{
				// Margins 30/20 leave nothing of 40 x 30, yet resizing must not throw.
				scroller.Size = new Size(40, 30);
				scroller.Size = new Size(300, 300);

				// A file bitmap is drawn at the size asked for, height 40 and width 20 here, as
				// the layout (0, 40 + 20) counts it.
				small.Save(file, ImageFormat.Png);
				scroller.AddDisplayBitmap(file, 40, 20);
				scroller.AddDisplayBitmap(small, 0);
				Assert.Equal(new Size(20, 40), scroller.DisplayItems[0].DisplayBitmap.Size);
				Assert.Equal(new float[] { 0, 60 }, Offsets(scroller));
			}
			File.Delete(file);
		}

		static float[] Offsets(ctlScrollAbout scroller)
		{
			var offsets = new float[scroller.DisplayItems.Count];
			for (int i = 0; i < offsets.Length; i++)
				offsets[i] = scroller.DisplayItems[i].DisplayYOffset;
			return offsets;
		}

		[Fact]
		public void MarginsOutsideTheirLimitsBecomeTenAndSpacingIsCappedAtHalfTheHeight()
		{
			using (var scroller = new ctlScrollAbout())
			{
				scroller.Size = new Size(200, 100);
				scroller.XMargin = 99;
				Assert.Equal(99, scroller.XMargin);
				scroller.XMargin = 101;
				Assert.Equal(10, scroller.XMargin);
				scroller.XMargin = 9;
				Assert.Equal(10, scroller.XMargin);
				scroller.YMargin = 49;
				Assert.Equal(49, scroller.YMargin);
				scroller.YMargin = 51;
				Assert.Equal(10, scroller.YMargin);

				scroller.LineSpacing = 80;
				Assert.Equal(50, scroller.LineSpacing);
				scroller.LineSpacing = -3;
				Assert.Equal(0, scroller.LineSpacing);
			}
		}
	}
}
