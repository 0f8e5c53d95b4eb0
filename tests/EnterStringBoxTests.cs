using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using zalbeLia;

namespace Tests
{
	public class EnterStringBoxTests
	{
		/// <summary>
		/// Runs CustomFpsBox.GetFps; while its box is open, each entry of keys is typed: the text
		/// is put into the box and the key is pressed in it. Returns the rate, or -2 when GetFps
		/// reports that none was entered.
		/// </summary>
		static int GetFpsTyping(params object[] keys)
		{
			using (var owner = new Form())
			{
				var anchor = new ComboBox();
				owner.Controls.Add(anchor);
				int next = 0;
				var timer = new Timer { Interval = 50 };
				timer.Tick += (s, e) =>
				{
					CustomFpsBox box = null;
					foreach (Form f in Application.OpenForms)
						if (f is CustomFpsBox)
							box = (CustomFpsBox)f;
					if (box == null || !box.Visible)
						return;
					if (next >= keys.Length)
						return;
					var text = (TextBox)typeof(EnterStringBox).GetField("fpsBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
					text.Text = (string)keys[next++];
					typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
						.Invoke(text, new object[] { new KeyEventArgs((Keys)keys[next++]) });
				};
				timer.Start();
				try
				{
					return CustomFpsBox.GetFps(owner, anchor, 30);
				}
				catch (ApplicationException)
				{
					return -2;
				}
				finally
				{
					timer.Dispose();
				}
			}
		}

		[Fact]
		public void EnterAcceptsTheRateAndKeepsTheBoxOpenOnTextThatIsNoNumber()
		{
			// "abc" throws FormatException in FilterChars: the box stays open for the next try.
			Assert.Equal(25, GetFpsTyping("abc", Keys.Enter, "25 Fps", Keys.Enter));
			// Escape keeps the rate the box was opened with.
			Assert.Equal(30, GetFpsTyping("12", Keys.Escape));
		}

		[Fact]
		public void TimeBoxKeepsItsModeWhenTheRateBoxClosesWithoutARate()
		{
			ITimePos pos = new syleNexFactory().TimePos(0);
			using (var owner = new Form())
			using (var box = new TimeUnitBox())
			using (var timer = new Timer { Interval = 50 })
			{
				owner.Controls.Add(box);
				box.TheTime = pos;
				ITimeMode before = pos.timeMode;
				// Closed without Enter, Escape or a click outside: no rate, so GetFps throws.
				timer.Tick += (s, e) =>
				{
					foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
						if (f is CustomFpsBox)
							f.Close();
				};
				timer.Start();
				var combo = (ComboBox)typeof(TimeUnitBox).GetField("comboModes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
				combo.SelectedIndex = combo.Items.Count - 1;
				Assert.Equal("Custom", ((ITimeMode)pos.GetTimeModes()[combo.Items.Count - 1]).name);
				Assert.Same(before, pos.timeMode);
			}
		}
	}
}
