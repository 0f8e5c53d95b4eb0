using System;
using System.Reflection;
using System.Windows.Forms;
using SurroundVSTGui;
using Xunit;
using zalbeLia;

namespace Tests
{
	public class SurroundTests
	{
		/// <summary>
		/// Raises the control's own mouse-down handling, as a left click at (x, y) would.
		/// </summary>
		class ClickableSurroundControl : SurroundControl
		{
			public void ClickAt(int x, int y)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			}
		}

		[Fact]
		public void ClickingSpeakerTogglesSoloAndFaderSetsLfeLevel()
		{
			var parameters = new MockSurroundParameters();
			using (var control = new ClickableSurroundControl())
			{
				control.Size = new System.Drawing.Size(300, 300);
				control.SetSurroundParameters(parameters);

				// 300x300: field radius 128 around (150, 150); Center (index 3) sits at the top,
				// Left (index 0) at 45 degrees up-left.
				control.ClickAt(150, 22);
				Assert.Equal(SpeakerState.Solo, parameters.GetSpeakerState(3));
				control.ClickAt(150, 22);
				Assert.Equal(SpeakerState.Normal, parameters.GetSpeakerState(3));

				// Without Ctrl a muted speaker becomes Solo, not Normal.
				parameters.SetSpeakerState(0, SpeakerState.Mute);
				control.ClickAt(60, 60);
				Assert.Equal(SpeakerState.Solo, parameters.GetSpeakerState(0));
				// A click off every speaker and marker changes nothing.
				control.ClickAt(150, 100);
				Assert.Equal(SpeakerState.Solo, parameters.GetSpeakerState(0));
				Assert.Equal(SpeakerState.Normal, parameters.GetSpeakerState(3));
			}

			using (var gui = new SurroundGui(parameters))
			{
				gui.SetSurroundParameters();
				var fader = (AVFader.AVFader)gui.Controls["lfeSlider"];
				var label = gui.Controls["lfeLevelLabel"];

				fader.Value = fader.Maximum;
				Assert.Equal(1.0, parameters.LFELevel, 9);
				Assert.Equal("LFE: " + 0.0.ToString("F1") + " dB", label.Text);

				// Slider 2000 of 3000 is 10^(1.75 * (2/3 - 1)), about -11.7 dB.
				fader.Value = 2000;
				Assert.Equal(Math.Pow(10, -1.75 / 3), parameters.LFELevel, 9);
				Assert.Equal("LFE: " + (-11.7).ToString("F1") + " dB", label.Text);
				Assert.Equal(2000, fader.Value);

				fader.Value = fader.Minimum;
				Assert.Equal(0.0, parameters.LFELevel);
				Assert.Equal("LFE: -Inf dB", label.Text);
			}
		}

		/// <summary>
		/// Records the speed the control pushes; everything else is the mock's.
		/// </summary>
		class SpeedRecordingParameters : MockSurroundParameters, ISurroundParameters
		{
			public double Speed = -1;
			void ISurroundParameters.SetResponseSpeed(double speed) { Speed = speed; }
		}

		[Fact]
		public void NewParametersTakeTheChosenSpeed()
		{
			using (var control = new SurroundControl())
			{
				// Very slow is the last entry (0.1). The speed is shared by every control, so
				// Normal is chosen again at the end.
				control.ContextMenu.MenuItems[2].MenuItems[4].PerformClick();
				var host = new SpeedRecordingParameters();
				control.SetSurroundParameters(host);
				double pushed = host.Speed;
				control.ContextMenu.MenuItems[2].MenuItems[2].PerformClick();
				Assert.Equal(0.1, pushed);
			}
		}

		/// <summary>
		/// Each call makes a rotated copy the size of the image (4 MB here); forty calls must not
		/// keep them.
		/// </summary>
		[Fact]
		public void RotatedDrawingReleasesItsBitmaps()
		{
			using (var image = new System.Drawing.Bitmap(1000, 1000))
			using (var target = new System.Drawing.Bitmap(10, 10))
			using (var g = System.Drawing.Graphics.FromImage(target))
			{
				long before = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
				for (int i = 0; i < 40; i++)
					SurroundControl.DrawBitmapWithAngle(g, image, 0.5, new System.Drawing.PointF(5, 5), 1f);
				long grown = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 - before;
				Assert.True(grown < 64 << 20, grown + " bytes kept");
			}
		}

		// Decibels is internal to the main assembly.
		static readonly Type decibelsType = typeof(SurroundGui).Assembly.GetType("SurroundVSTGui.Decibels", true);

		static object CallStatic(string name, double r)
		{
			return decibelsType.GetMethod(name, new[] { typeof(double) }).Invoke(null, new object[] { r });
		}

		[Fact]
		public void DecibelsConvertRatiosAndSliderPositions()
		{
			Assert.Equal(0.0, (double)CallStatic("ToDb", 1.0), 9);
			Assert.Equal(-6.0206, (double)CallStatic("ToDb", 0.5), 4);
			Assert.Equal("-Inf", CallStatic("ToString", 0.0));
			Assert.Equal((-20.0).ToString("F1"), CallStatic("ToString", 0.1));

			object db = Activator.CreateInstance(decibelsType, 0, 100);
			MethodInfo fromSlider = decibelsType.GetMethod("ValueFromSlider");
			MethodInfo toSlider = decibelsType.GetMethod("ValueToSlider");
			Assert.Equal(0.0, (double)fromSlider.Invoke(db, new object[] { 0 }));
			Assert.Equal(1.0, (double)fromSlider.Invoke(db, new object[] { 100 }), 9);
			// The two formulas meet at slider 50, level 10^-0.875.
			Assert.Equal(Math.Pow(10, -0.875), (double)fromSlider.Invoke(db, new object[] { 50 }), 9);
			Assert.Equal(0, (int)toSlider.Invoke(db, new object[] { 0.0 }));
			Assert.Equal(100, (int)toSlider.Invoke(db, new object[] { 2.0 }));
		}

		/// <summary>
		/// SurroundGui writes the slider position back from the stored level after every fader
		/// move, so on its 0..3000 range each position must come back unchanged.
		/// </summary>
		[Fact]
		public void DecibelsSliderPositionSurvivesLevelRoundTrip()
		{
			object db = Activator.CreateInstance(decibelsType, 0, 3000);
			MethodInfo fromSlider = decibelsType.GetMethod("ValueFromSlider");
			MethodInfo toSlider = decibelsType.GetMethod("ValueToSlider");
			for (int position = 0; position <= 3000; position++)
			{
				object level = fromSlider.Invoke(db, new object[] { position });
				Assert.Equal(position, (int)toSlider.Invoke(db, new object[] { level }));
			}
		}
	}
}
