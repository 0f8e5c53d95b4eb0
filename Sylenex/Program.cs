/*
 * Checks the command line, builds the main window and managed context, loads usage statistics,
 * adds the WAV files named on the command line as song tracks and then runs one command. Main
 * validates the command name and every file path before any window exists, so bad input exits with
 * 2 or 1 with nothing changed. Run dispatches to the per-command code. Most window commands open a
 * second window and use RunUntilClosed so the message loop lasts only while that window is open.
 * Once the command has started, usage statistics and managed settings are written back in a
 * finally block, whether it succeeds or fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using zalbeLia;

/// <summary>
/// The start: does what the native executable did before it called the managed side (main window,
/// managed context, the song's WAV tracks), then the command's entry point.
/// </summary>
static unsafe class Program
{
	/// <summary>
	/// Only these first arguments are accepted; anything else prints the usage line and exits with
	/// 2.
	/// </summary>
	static readonly string[] Commands = { "navigator", "signalpath", "insert", "mp3", "lame", "cdrip", "surround", "about", "tests", "recover", "ask", "startup" };

	[STAThread]
	static int Main(string[] args)
	{
		if (args.Length == 0 || Array.IndexOf(Commands, args[0]) < 0)
		{
			Console.Error.WriteLine("Usage: Sylenex.exe <command> [files]; commands: " + string.Join(", ", Commands));
			return 2;
		}
		string command = args[0];
		// Index of the first file argument: cdrip keeps its disc folder at args[1] and tests may
		// have the word auto there, so both start at 2. Example: tests auto a.wav gives 2, while
		// tests a.wav gives 1.
		int firstFile = command == "cdrip" ? 2 : command == "tests" && args.Length > 1 && args[1] == "auto" ? 2 : 1;
		// recover and ask read their remaining arguments as parameters, not WAV files, so setting
		// firstFile to args.Length makes both the existence check and AddTracks skip them all.
		if (command == "recover" || command == "ask")
			firstFile = args.Length;
		if (command == "cdrip" && (args.Length < 2 || !Directory.Exists(args[1])))
		{
			Console.Error.WriteLine("cdrip needs a disc folder of WAV files");
			return 1;
		}
		// Every path is checked before Start runs, so a missing file exits with 1 before any
		// window, statistics load or settings save.
		for (int i = firstFile; i < args.Length; i++)
			if (!File.Exists(args[i]))
			{
				Console.Error.WriteLine("File not found: " + args[i]);
				return 1;
			}

		// Start runs first so the window handle and managed context exist before statistics are
		// read and tracks are added.
		Form main = Start();
		string statistics = Path.Combine(draviTra.FormMessage.SettingsFolder, "UsageStatistics.dat");
		// Statistics are only read back when the file exists; otherwise the current instance is
		// kept, and the finally block still serializes it to this path.
		if (File.Exists(statistics))
			UsageStatistics.DeSerialize(statistics);
		try
		{
			AddTracks(args, firstFile);
			return Run(command, args, main);
		}
		catch (Exception e)
		{
			// An exception from adding tracks or running the command becomes a one-line message
			// and exit code 1.
			Console.Error.WriteLine(e.Message);
			return 1;
		}
		finally
		{
			// Runs on success and failure alike, so anything counted during the command is saved.
			UsageStatistics.Instance.Serialize(statistics);
			Module1.SaveManagedSettings();
			Console.WriteLine("Usage statistics: " + UsageStatistics.Instance.NumPlaybacks + " playbacks, " + UsageStatistics.Instance.SongsLoaded + " songs loaded, " + UsageStatistics.Instance.NumRecordings + " recordings");
		}
	}

	/// <summary>
	/// The main window (owner of every dialog and pane) and the managed context.
	/// </summary>
	internal static Form Start()
	{
		Form main = new Form();
		main.Text = "Sylenex";
		main.Size = new Size(900, 600);
		// Reading Handle makes the form create its window; the value is kept in Module1.hwind as
		// the owner used later, for example by the about box and the LAME dialogs.
		Module1.hwind = main.Handle;
		// Visual initialisation comes before the managed context is created.
		Module1.InitnTrackManagedContextVisual();
		Module1.InitnTrackManagedContext();
		return main;
	}

	/// <summary>
	/// Each WAV file from args[first] on becomes an audio track of the song.
	/// </summary>
	internal static void AddTracks(string[] args, int first)
	{
		// One audio track per argument, in command-line order; when first equals args.Length
		// nothing is added.
		for (int i = first; i < args.Length; i++)
			sylenex.Instance.Song.AddAudioTrack(args[i]);
	}

	static int Run(string command, string[] args, Form main)
	{
		switch (command)
		{
			case "navigator":
				Module1.NavigatorOpen();
				RunUntilClosed(main);
				break;
			case "signalpath":
				// The SignalPathWindow is a four-byte slot: init sets it to 0 and Show fills it
				// with the window implementation on first use.
				syleNex.UI.SignalPathWindow* window = (syleNex.UI.SignalPathWindow*) Module1.@new(4u);
				Module1.Gui_SignalPath_init(window);
				Module1.Gui_SignalPath_Show(window, (HWND__*) Module1.hwind);
				RunUntilClosed(main);
				break;
			case "insert":
				PrintParts("Before");
				// The two arguments are one beat and two beats in samples; Run(false) returns
				// whether the change was applied, and the parts printed before and after show its
				// effect on each track.
				bool inserted = new belvoNix.InsertSpace(CSamplesTime.SamplesPerBeat, 2 * CSamplesTime.SamplesPerBeat).Run(false);
				Console.WriteLine(inserted ? "Inserted" : "Cancelled");
				PrintParts("After");
				break;
			case "mp3":
				return Mp3();
			case "lame":
				Console.WriteLine(Module1.PromptForLameMessage() ? "Locate clicked" : "Locate not clicked");
				break;
			case "cdrip":
				// Main has already checked that this folder exists; it is given to the extractor
				// before the ripping window opens, and the song's parts are printed once that
				// window closes.
				CDRipping.CDExtractor.DiscFolder = args[1];
				Module1.CDImporter_ShowRippingWindow(null);
				RunUntilClosed(main);
				PrintParts("Song");
				break;
			case "surround":
				// The panner gets a mock parameter set with two inputs and fills the main window
				// itself, so here Application.Run ends when the user closes main rather than
				// through RunUntilClosed.
				MockSurroundParameters parameters = new MockSurroundParameters();
				parameters.NumInputs = 2;
				SurroundVSTGui.SurroundGui gui = new SurroundVSTGui.SurroundGui(parameters);
				gui.SetSurroundParameters();
				gui.Dock = DockStyle.Fill;
				main.Text = "Surround panner";
				main.Controls.Add(gui);
				Application.Run(main);
				break;
			case "about":
				new syriVo.AboutBox().ShowDialog(new NativeControlsInterop.Win32Window(Module1.hwind));
				break;
			case "tests":
				// The auto flag is passed on as read from args[1]; main then stays open until the
				// test windows close.
				Module1.DoTests(args.Length > 1 && args[1] == "auto");
				RunUntilClosed(main);
				break;
			case "recover":
				return Recover(args);
			case "ask":
				return Ask(args);
			case "startup":
				return Startup(main);
		}
		// Commands with no result of their own exit with 0.
		return 0;
	}

	/// <summary>
	/// Runs the message loop while any window other than the main one is open.
	/// </summary>
	static void RunUntilClosed(Form main)
	{
		// Polls every 200 ms; once at most one form is open, that being main itself, main is
		// closed and Application.Run returns.
		Timer timer = new Timer();
		timer.Interval = 200;
		timer.Tick += delegate
		{
			if (Application.OpenForms.Count <= 1)
				main.Close();
		};
		// The timer is started only once main is shown, so the first check happens inside the
		// running message loop.
		main.Shown += delegate { timer.Start(); };
		// Main only hosts the loop and owns the other windows, so it starts minimized.
		main.WindowState = FormWindowState.Minimized;
		Application.Run(main);
	}

	static void PrintParts(string title)
	{
		Console.WriteLine(title + ":");
		// Each track channel prints as space-separated offset+length pairs in raw time units, one
		// line per track, for example "track 0 Name: 0+1000 2000+500".
		ArrayList channels = sylenex.Instance.Song.GetChannels(MStripeID.StripeMode.Track);
		for (int i = 0; i < channels.Count; i++)
		{
			IChannel ch = (IChannel) channels[i];
			List<string> parts = new List<string>();
			foreach (ITrackItem part in ch.Parts)
				parts.Add(part.Offset.Time + "+" + part.Length.Time);
			Console.WriteLine("  track " + i + " " + ch.Name + ": " + string.Join(" ", parts.ToArray()));
		}
	}

	/// <summary>
	/// The MP3 export's settings record, starting at VBR quality 2, up to 320 kbps, stereo.
	/// </summary>
	static int Mp3()
	{
		// The record is filled by raw offsets. offsets, values and names are parallel arrays, so
		// entry i writes values[i] at offsets[i] and is later printed under names[i]; for example
		// entry 4 puts 2 at +216, printed as VBR quality.
		byte* s = (byte*) Module1.@new((uint) sizeof(syleNex.Mp3ConversionSettings));
		int[] offsets = { 196, 200, 204, 212, 216, 220, 228, 232 };
		int[] values = { 2, 128, 320, 2, 2, 160, 0, 2 };
		string[] names = { "stereo mode", "bit rate", "max bit rate", "VBR mode", "VBR quality", "ABR rate", "preset id", "channels" };
		for (int i = 0; i < offsets.Length; i++)
			*(int*) (s + offsets[i]) = values[i];
		// The dialog writes its values back whether it was accepted or not, so only its return
		// value decides whether anything is printed. The channel count at +232 is read by the
		// dialog but not written back, so it prints its starting value.
		if (!Module1.PromptForLameConversionSettings((syleNex.Mp3ConversionSettings*) s))
		{
			Console.WriteLine("Cancelled: nothing accepted");
			return 0;
		}
		for (int i = 0; i < offsets.Length; i++)
			Console.WriteLine(names[i] + ": " + *(int*) (s + offsets[i]));
		return 0;
	}

	/// <summary>
	/// The native question box: its record holds a GC handle of the form at +92.
	/// </summary>
	static int Ask(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("Usage: Sylenex.exe ask <question>");
			return 2;
		}
		// The native record carries only a GC handle to the managed AskMessage; each Module1 call
		// below follows that handle.
		AskMessageManaged* dialog = NewAskMessage(args[1]);
		// SetType switches the box to yes/no before it is shown modally.
		Module1.AskMessageManaged_SetType(dialog);
		Module1.AskMessageManaged_ShowDialog(dialog);
		// The result comes back as an int and is cast to DialogResult only for printing.
		Console.WriteLine("Answer: " + (DialogResult) Module1.AskMessageManaged_get_Result(dialog));
		Console.WriteLine("Do not ask again: " + (Module1.AskMessageManaged_get_DoNotAskAgainChecked(dialog) ? "ticked" : "not ticked"));
		return 0;
	}

	/// <summary>
	/// Reserves the record and stores, at +92 as a 32-bit value, a normal GC handle to a new
	/// AskMessage built from the question; the handle keeps the form reachable for as long as it
	/// exists.
	/// </summary>
	internal static AskMessageManaged* NewAskMessage(string question)
	{
		AskMessageManaged* dialog = (AskMessageManaged*) Module1.@new((uint) sizeof(AskMessageManaged));
		*(int*) ((byte*) dialog + 92) = GCHandle.ToIntPtr(GCHandle.Alloc(new syriVo.AskMessage(question))).ToInt32();
		return dialog;
	}

	/// <summary>
	/// The startup screen, shown when the program starts without a song; it is WPF.
	/// </summary>
	static int Startup(Form main)
	{
		try
		{
			// Returns without showing anything when the startup screen is turned off in the
			// configuration; main still runs in that case.
			Module1.EmptyProjectPrompt_Construct();
		}
		catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException)
		{
			// Only these two exception types are turned into this message and exit code 1; any
			// other exception reaches Main's handler.
			Console.Error.WriteLine("The startup screen is WPF, which runs on Windows only");
			return 1;
		}
		// The startup screen is a child window of main, so the loop lasts until main is closed.
		Application.Run(main);
		return 0;
	}

	/// <summary>
	/// recover file offset rate channels bit-format [overwrite]; bit-format is 0-4 or a
	/// WaveBitFormat name.
	/// </summary>
	static int Recover(string[] args)
	{
		if (args.Length < 6)
		{
			Console.Error.WriteLine("Usage: Sylenex.exe recover <file> <audio-offset> <rate> <channels> <bit-format> [overwrite]");
			return 2;
		}
		// The native helper is built on the file path and handed to the managed recoverer, which
		// then gets the data offset, format and overwrite flag before Recover runs.
		RecovererNative* helper = (RecovererNative*) Module1.@new((uint) sizeof(RecovererNative));
		Module1.RecovererNative_Construct(helper, args[1]);
		WaveFileRecoverer recoverer = new WaveFileRecoverer();
		recoverer.SetHelper(helper);
		recoverer.SetAudioDataOffset(int.Parse(args[2]));
		syriVo.FlapWaveformat format = new syriVo.FlapWaveformat();
		// int.Parse throws on text that is not a number, which Main's handler reports with exit
		// code 1.
		format.nSamplesPerSec = int.Parse(args[3]);
		format.nChannels = int.Parse(args[4]);
		// Enum.Parse accepts either a member name or a number, and a number outside the enum still
		// parses, which is why IsDefined is checked below; an unknown name throws.
		format.bitFormat = (syriVo.WaveBitFormat) Enum.Parse(typeof(syriVo.WaveBitFormat), args[5]);
		if (format.nChannels < 1 || !Enum.IsDefined(typeof(syriVo.WaveBitFormat), format.bitFormat))
		{
			Console.Error.WriteLine("Bad channel count or bit format");
			return 2;
		}
		recoverer.Waveformat = format;
		// Overwrite is set only when a seventh argument is exactly "overwrite".
		recoverer.SetOverwrite(args.Length > 6 && args[6] == "overwrite");
		recoverer.Recover();
		Console.WriteLine("Recovered " + args[1]);
		return 0;
	}
}
