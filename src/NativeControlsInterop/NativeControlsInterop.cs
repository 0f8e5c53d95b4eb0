/*
 * Embeds a WinForms form inside a native host window by reparenting its handle with the Win32
 * SetParent call. The factory hands out the helper that shows the form on the caller's thread. A
 * second helper runs the form's message loop on a background STA thread instead. In that helper,
 * ShowControl stores the parent, starts the thread and blocks until AdjustParent reparents the
 * form and signals a shared event, so AdjustParent must be called once the form exists. Location
 * and size changes are marshalled onto the form's thread when needed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

namespace NativeControlsInterop
{
    public interface ISDKHostedControl
    {
        void ShowControl(IntPtr theParent);
        void SetLocation(Point p);
        void SetSize(Size s);

        
    }

    public interface ISdkHostedControlHelper
    {
        void AdjustParent();
        void SetLocation(Point p);
        void SetSize(Size s);
        void ShowControl(IntPtr theParent);
    }

    public class HelperFactory
    {
        /// <summary>
        /// The threaded helper is never produced here.
        /// </summary>
        public static ISdkHostedControlHelper Create(Form theForm)
        {
            return new SdkHostedControlHelperNoThread(theForm);
        }
    }

    /// <summary>
    /// Wraps a raw handle so it can be passed where WinForms expects an owner window.
    /// </summary>
    public class Win32Window : System.Windows.Forms.IWin32Window
    {
        private IntPtr handle;
        public Win32Window(IntPtr handle)
        {
            this.handle = handle;
        }
        #region IWin32Window Members
        public IntPtr Handle
        {
            get { return handle; }
        }

        #endregion
    }

    // Shows the native control form on the calling thread, owned by and parented to the host window.
    public class SdkHostedControlHelperNoThread : ISdkHostedControlHelper
    {
        private System.Windows.Forms.Form theForm;

        public SdkHostedControlHelperNoThread(System.Windows.Forms.Form theForm)
        {
            this.theForm = theForm;
        }

        #region ISdkHostedControlHelper Members
        /// <summary>
        /// ShowControl already reparents the form, so nothing is left to adjust.
        /// </summary>
        public void AdjustParent()
        {
            // nothing to do here
        }

        public void SetLocation(System.Drawing.Point p)
        {
            theForm.Location = p;
        }

        public void SetSize(System.Drawing.Size s)
        {
            theForm.Size = s;
        }

        public void ShowControl(IntPtr theParent)
        {
            // Showing with an owner ties the form to the host window; the SetParent call that
            // follows then makes it a child of that window.
            theForm.Show(new Win32Window(theParent));
            SdkHostedControlHelper.NativeSetParent(theForm.Handle, theParent);
        }
        #endregion
    }

    // Runs the native control form on its own STA thread and parents it to the host window.
    public class SdkHostedControlHelper : ISdkHostedControlHelper
    {
        /// <summary>
        /// Created for each ShowControl call and cleared afterwards, so AdjustParent signals it
        /// only while a show is waiting.
        /// </summary>
        protected ManualResetEvent windowCreationSyncEvent;

        private Form theForm;

        protected IntPtr theParent;

        /// <summary>
        /// Returns the previous parent handle, or zero on failure; because SetLastError is set, the
        /// error code can be read with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true, CharSet = CharSet.Ansi)]
        public static extern IntPtr NativeSetParent(IntPtr child, IntPtr parent);

        public SdkHostedControlHelper(Form theForm)
        {
            this.theForm = theForm;
        }

        private delegate void SetLocationDelegate(Point p);
        public void SetLocation(Point p)
        {
            // Invoke blocks the caller until the form's thread runs this same method, where
            // InvokeRequired is false.
            if (theForm.InvokeRequired)
            {
                theForm.Invoke(new SetLocationDelegate(SetLocation), new object[] { p });
            }
            else
            {
                theForm.Location = p;
            }
        }

        private delegate void SetSizeDelegate(Size s);
        public void SetSize(Size s)
        {
            if (theForm.InvokeRequired)
            {
                theForm.Invoke(new SetSizeDelegate(SetSize), new object[] { s });
            }
            else
            {
                theForm.Size = s;
            }
        }

        private void ShowOnNewThread()
        {
            windowCreationSyncEvent = new ManualResetEvent(false);

            Thread theThread = new Thread(new ThreadStart(this.Run));
            theThread.SetApartmentState(ApartmentState.STA);
            theThread.IsBackground = true;
            theThread.Start();

            // WaitOne blocks this thread until AdjustParent sets the event; DoEvents pumps the
            // caller's messages before and after the wait.
            Application.DoEvents();
            windowCreationSyncEvent.WaitOne();
            Application.DoEvents();

            // Nulling the field after closing keeps later AdjustParent calls from setting a
            // disposed event.
            windowCreationSyncEvent.Close();
            windowCreationSyncEvent = null;
        }

        private void Run()
        {
            Application.EnableVisualStyles();
            // Shows the form and runs its message loop on this thread until the form closes;
            // because the thread is a background thread, it won't keep the process alive.
            Application.Run(this.theForm);
        }

        public void ShowControl(IntPtr theParent)
        {
            // Stored for AdjustParent, which runs later and passes it to SetParent.
            this.theParent = theParent;
            ShowOnNewThread();
        }

        public void AdjustParent()
        {
            NativeSetParent(theForm.Handle, theParent);
            Application.DoEvents();
            if (windowCreationSyncEvent != null)
            {
                windowCreationSyncEvent.Set();
            }
        }
    }
}
