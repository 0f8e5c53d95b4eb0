using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace draviTra
{
	/// <summary>
	/// The test window: the list of the program's test classes with check boxes, Run (the checked
	/// ones) and Run all, a row per test event in a LogForm and the same lines in tests.log. The
	/// checks, position and size are kept in tester.xml, both in SettingsFolder.
	/// </summary>
	public class FormMessage : Form, TestListener
	{
		List<Type> tests;
		TesterConfiguration config;
		LogTextFile logFile;
		bool autoTest;

		/// <summary>
		/// The program's settings folder (under the user's application data), created if missing.
		/// </summary>
		public static string SettingsFolder
		{
			get
			{
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sylenex");
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		static string ConfigurationFile
		{
			get { return Path.Combine(SettingsFolder, "tester.xml"); }
		}

		public FormMessage() : this(false)
		{
		}

		/// <summary>
		/// With autoTest every test runs once the window is shown.
		/// </summary>
		public FormMessage(bool autoTest)
		{
			this.autoTest = autoTest;
			InitializeComponent();

			tests = FindTests();
			foreach (Type t in tests)
				testList.Items.Add(t.Name);

			config = TesterConfiguration.FlapDeSerialize(ConfigurationFile);
			if (File.Exists(ConfigurationFile))
			{
				StartPosition = FormStartPosition.Manual;
				Location = config.Location;
				Size = new Size(config.Width, config.Height);
			}
			for (int i = 0; i < config.isChecked.Count && i < testList.Items.Count; i++)
				testList.SetItemChecked(i, config.isChecked[i]);

			logFile = new LogTextFile(Path.Combine(SettingsFolder, "tests.log"));
		}

		/// <summary>
		/// Every public, non-abstract ITest class of this assembly whose name starts with "test"
		/// (so the bases TestCase, TestCaseOld, TestCaseNewPrj... are left out), sorted by name.
		/// </summary>
		static List<Type> FindTests()
		{
			Type[] types;
			try
			{
				types = Assembly.GetExecutingAssembly().GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			List<Type> found = new List<Type>();
			foreach (Type t in types)
			{
				if (t != null && t.IsPublic && !t.IsAbstract && typeof(ITest).IsAssignableFrom(t)
					&& t.Name.StartsWith("test", StringComparison.Ordinal))
					found.Add(t);
			}
			found.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			return found;
		}

		/// <summary>
		/// Checks every test and runs them.
		/// </summary>
		public void RunAll()
		{
			for (int i = 0; i < testList.Items.Count; i++)
				testList.SetItemChecked(i, true);
			Module1.TestHost_doTestDispatch();
		}

		/// <summary>
		/// Runs each checked test on a new instance of its class (disposed afterwards when it is
		/// IDisposable), then adds a row with the counts. Called on the main thread.
		/// </summary>
		public void RunTestsMainThread()
		{
			TestResult result = new TestResult();
			result.addListener(this);
			result.addListener(logFile);
			for (int i = 0; i < tests.Count; i++)
			{
				if (!testList.GetItemChecked(i))
					continue;
				try
				{
					ITest test = (ITest)Activator.CreateInstance(tests[i]);
					test.run(result);
					IDisposable disposable = test as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
				catch (Exception e)
				{
					if (e is TargetInvocationException && e.InnerException != null)
						e = e.InnerException;
					result.addFailure(new TestResultInfo(tests[i], null, e.Message));
				}
			}
			logForm.AddMessage("Done", "", result.testsCount() + " tests, " + result.numFailures() + " failed");
		}

		static string TestName(TestResultInfo t)
		{
			if (t.theMethod == null)
				return t.testClass.Name;
			return t.testClass.Name + "." + t.theMethod.Name;
		}

		public void testStarted(TestResultInfo t)
		{
			logForm.AddMessage("Started", TestName(t), t.resultDescription);
		}

		public void addSuccess(TestResultInfo t)
		{
			logForm.AddMessage("Succeeded", TestName(t), t.resultDescription);
		}

		public void addFailure(TestResultInfo t)
		{
			logForm.AddMessage("Failed", TestName(t), t.resultDescription);
		}

		public void CheckIfWantToBreakIntoDebugger(TestResultInfo t)
		{
			if (config.debugUponFailure && Debugger.IsAttached)
				Debugger.Break();
		}

		private void runButton_Click(object sender, EventArgs e)
		{
			Module1.TestHost_doTestDispatch();
		}

		private void runAllButton_Click(object sender, EventArgs e)
		{
			RunAll();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Queued, so the window paints before the run starts.
			if (autoTest)
				BeginInvoke(new MethodInvoker(RunAll));
		}

		/// <summary>
		/// Saves the checks and the window's normal bounds, and closes the log.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel)
				return;
			config.isChecked = new List<bool>();
			for (int i = 0; i < testList.Items.Count; i++)
				config.isChecked.Add(testList.GetItemChecked(i));
			Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
			config.Location = bounds.Location;
			config.Width = bounds.Width;
			config.Height = bounds.Height;
			config.FlapSerialize(ConfigurationFile);
			logFile.Close();
		}

		private void InitializeComponent()
		{
			this.logForm = new LogForm();
			this.testList = new CheckedListBox();
			this.buttonPanel = new Panel();
			this.runButton = new Button();
			this.runAllButton = new Button();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// logForm
			//
			this.logForm.Dock = DockStyle.Fill;
			this.logForm.Name = "logForm";
			//
			// testList
			//
			this.testList.CheckOnClick = true;
			this.testList.Dock = DockStyle.Left;
			this.testList.IntegralHeight = false;
			this.testList.Name = "testList";
			this.testList.Width = 260;
			//
			// runButton
			//
			this.runButton.Location = new Point(6, 6);
			this.runButton.Name = "runButton";
			this.runButton.Size = new Size(90, 24);
			this.runButton.Text = "Run";
			this.runButton.Click += new EventHandler(this.runButton_Click);
			//
			// runAllButton
			//
			this.runAllButton.Location = new Point(102, 6);
			this.runAllButton.Name = "runAllButton";
			this.runAllButton.Size = new Size(90, 24);
			this.runAllButton.Text = "Run all";
			this.runAllButton.Click += new EventHandler(this.runAllButton_Click);
			//
			// buttonPanel
			//
			this.buttonPanel.Controls.Add(this.runButton);
			this.buttonPanel.Controls.Add(this.runAllButton);
			this.buttonPanel.Dock = DockStyle.Bottom;
			this.buttonPanel.Height = 36;
			this.buttonPanel.Name = "buttonPanel";
			//
			// FormMessage
			//
			this.ClientSize = new Size(760, 480);
			this.Controls.Add(this.logForm);
			this.Controls.Add(this.testList);
			this.Controls.Add(this.buttonPanel);
			this.Name = "FormMessage";
			this.Text = "Tests";
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private LogForm logForm;
		private CheckedListBox testList;
		private Panel buttonPanel;
		private Button runButton;
		private Button runAllButton;
	}
}
