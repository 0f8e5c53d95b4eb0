using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using CDRipping;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Runs the Controller with Testing on a stand-in disc: a folder of three WAV files. With
	/// Testing, Show runs the dialog in its own message loop and the Controller never closes it;
	/// each test works the dialog from the loop's first idle moment and closes it once the
	/// Controller reports no extraction running (GetTrackLength gives 0 while one runs).
	/// </summary>
	public class CDRippingTests : IDisposable
	{
		readonly string folder;
		readonly string disc;
		readonly string basePath;
		readonly List<string> created = new List<string>();
		readonly List<string> imported = new List<string>();
		readonly Controller controller = Controller.Instance();

		public CDRippingTests()
		{
			folder = Path.Combine(Path.GetTempPath(), "CDRippingTests-" + Guid.NewGuid().ToString("N"));
			disc = Path.Combine(folder, "disc");
			basePath = Path.Combine(folder, "import") + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(disc);
			Directory.CreateDirectory(basePath);
			WriteWav("01.wav", 4410);
			WriteWav("02.wav", 8820);
			WriteWav("03.wav", 13230);

			CDExtractor.DiscFolder = disc;
			controller.Testing = true;
			controller.BasePath = basePath;
			// OnFileCreated runs on the extraction thread, OnImportTrack on the dialog's.
			controller.OnFileCreated = f => { lock (created) created.Add(f); };
			controller.OnImportTrack = f => imported.Add(f);
		}

		public void Dispose()
		{
			// The Controller is one for the process: leave no queued path to the next test.
			Queue().Clear();
			Directory.Delete(folder, true);
		}

		Queue<string> Queue()
		{
			return (Queue<string>)typeof(Controller)
				.GetField("queuedTracks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
		}

		void WriteWav(string name, int frames)
		{
			using (var w = new BinaryWriter(File.Create(Path.Combine(disc, name))))
			{
				w.Write("RIFF".ToCharArray()); w.Write(36 + frames * 2); w.Write("WAVE".ToCharArray());
				w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
				w.Write(44100); w.Write(44100 * 2); w.Write((short)2); w.Write((short)16);
				w.Write("data".ToCharArray()); w.Write(frames * 2);
				for (int i = 0; i < frames; i++)
					w.Write((short)(i * 7));
			}
		}

		bool Extracting()
		{
			return controller.GetTrackLength(Path.Combine(disc, "01.wav")) == 0;
		}

		/// <summary>
		/// Shows the dialog, opens the disc, ticks the given tracks and runs work in the dialog's
		/// loop; closes the dialog when done() holds and no extraction runs (or after 20 s).
		/// </summary>
		void RunDialog(int[] tick, Action<CDRipperDialog> work, Func<bool> done)
		{
			Exception failure = null;
			EventHandler idle = null;
			idle = delegate
			{
				Application.Idle -= idle;
				var dialog = Application.OpenForms.OfType<CDRipperDialog>().Single();
				try
				{
					dialog.AutoOpenCD = true;
					var list = dialog.Controls.OfType<ListView>().Single();
					Assert.Equal(3, list.Items.Count);
					foreach (int i in tick)
						list.Items[i].Checked = true;
					work(dialog);
				}
				catch (Exception e)
				{
					// Thrown out of the loop it would stop in the runtime's exception window.
					failure = e;
				}

				var timer = new Timer { Interval = 50 };
				DateTime deadline = DateTime.Now.AddSeconds(20);
				timer.Tick += delegate
				{
					if ((Extracting() || !done() && failure == null) && DateTime.Now < deadline)
						return;
					timer.Dispose();
					// Queued behind any dialog work the extraction thread posted.
					dialog.BeginInvoke((MethodInvoker)dialog.Close);
				};
				timer.Start();
			};
			Application.Idle += idle;
			controller.Show();
			if (failure != null)
				ExceptionDispatchInfo.Capture(failure).Throw();
		}

		[Fact]
		public void ImportWritesTracksUnderNewNamesAndStartsQueuedPath()
		{
			File.WriteAllText(basePath + "AudioCDTrack1.wav", "older import");
			string queued = Path.Combine(disc, "02.wav");

			RunDialog(new[] { 0, 2 }, dialog =>
			{
				dialog.ImportSelected(true);
				// Still extracting, so the path waits for this batch.
				Assert.True(controller.EnqueueIsAlreadyExtracting(queued));
			}, () => imported.Count == 3);

			Assert.Equal(new[] { basePath + "AudioCDTrack1_1.wav", basePath + "AudioCDTrack3.wav",
				basePath + "AudioCDTrack2.wav" }, imported);
			Assert.Equal(imported, created);
			Assert.Equal(File.ReadAllBytes(Path.Combine(disc, "01.wav")), File.ReadAllBytes(imported[0]));
			Assert.Equal(File.ReadAllBytes(Path.Combine(disc, "03.wav")), File.ReadAllBytes(imported[1]));
			Assert.Equal(File.ReadAllBytes(queued), File.ReadAllBytes(imported[2]));
			Assert.Equal("older import", File.ReadAllText(basePath + "AudioCDTrack1.wav"));
			Assert.Empty(Queue());
		}

		[Fact]
		public void SavedTrackGoesToThePathChosenInTheSaveDialog()
		{
			string chosen = Path.Combine(folder, "chosen.wav");
			// Mono's save dialog: a form titled "Save As" with the proposed name in a combo box.
			var timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form save = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Text == "Save As");
				if (save == null)
					return;
				timer.Dispose();
				save.Controls.OfType<ComboBox>().Single(c => c.Text == "track02.wav").Text = chosen;
				save.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
			};

			RunDialog(new[] { 1 }, dialog =>
			{
				timer.Start();
				dialog.ImportSelected(false);
			}, () => created.Count == 1);

			Assert.Equal(new[] { chosen }, created);
			Assert.Equal(File.ReadAllBytes(Path.Combine(disc, "02.wav")), File.ReadAllBytes(chosen));
			Assert.Empty(imported);
		}

		[Fact]
		public void UnreadableTrackIsNotImportedAndKeepsTheQueue()
		{
			string queued = Path.Combine(disc, "01.wav");
			// A failed track reaches no dialog work, so the batch is held here until the path is queued.
			var queuedYet = new System.Threading.ManualResetEventSlim();
			controller.OnFileCreated = f => { queuedYet.Wait(5000); lock (created) created.Add(f); };

			RunDialog(new[] { 2 }, dialog =>
			{
				// The disc is listed; then track 3 turns out unreadable.
				File.WriteAllText(Path.Combine(disc, "03.wav"), "scratched");
				dialog.ImportSelected(true);
				Assert.True(controller.EnqueueIsAlreadyExtracting(queued));
				queuedYet.Set();
			}, () => true);

			Assert.Equal(new[] { basePath + "AudioCDTrack3.wav" }, created);
			Assert.Empty(imported);
			Assert.Empty(Directory.GetFiles(basePath));
			Assert.Equal(new[] { queued }, Queue());
		}

		[Fact]
		public void EmptySelectionDoesNothing()
		{
			bool extractingAfter = true;
			RunDialog(new int[0], dialog =>
			{
				dialog.ImportSelected(true);
				extractingAfter = Extracting();
			}, () => true);

			Assert.False(extractingAfter);
			Assert.Empty(created);
			Assert.Empty(imported);
			Assert.Empty(Directory.GetFiles(basePath));
		}
	}
}
