/*
 * Functions named Type_Method that work on native records by byte offset. Many records hold a
 * 32-bit GC handle value in a slot. These functions turn that int back into a GCHandle, then read,
 * retarget or free its target. The Destroy overloads free the handle and zero the slot. Lazily
 * created singletons (configuration, logging, wave editing, audio drivers) share one pattern:
 * reserve a block with @new, construct inside try, and delete the block in finally only if
 * construction threw. Dispatch records carry a delegate and keep any exception it throws, for
 * rethrowing later through Dispatch_ThrowManaged.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using syriVo;
using zalbeLia;
using draviTra;
using NativeControlsInterop;

    internal partial class Module1
        {
        /// <summary>
        /// Stores the buffer size at +120, clears +124 and, unless the size is -1, puts two blocks
        /// of that size into the slots at +128 and +132 before opening the file.
        /// </summary>
        internal static unsafe HMMIO__* CFileWaveBuf_Open(CFileWaveBuf *doubleBufferFile, sbyte *name, int bufsize_bytes)
        {
            int bufferSize;
            // An override of -1 turns buffering off; any other override can only raise the size.
            // Example: a request of 4096 with override 65536 gives 65536, and a request of 131072
            // keeps 131072.
            if (waveBufferSizeOverride != null)
            {
                int overrideSize = *waveBufferSizeOverride;
                if (overrideSize == -1)
                    bufferSize = -1;
                else
                    bufferSize = bufsize_bytes > overrideSize ? bufsize_bytes : overrideSize;
            }
            else
            {
                bufferSize = bufsize_bytes;
            }
            *(int*)((byte*)doubleBufferFile + 120) = bufferSize;
            *(int*)((byte*)doubleBufferFile + 124) = 0;
            if (bufferSize != -1)
            {
                byte* slot = (byte*)doubleBufferFile + 128;
                // Two slots, four bytes apart, each given its own block of the size just stored at
                // +120.
                for (uint remaining = 2u; remaining > 0u; remaining--)
                {
                    *(int*)slot = (int)malloc((uint)*(int*)((byte*)doubleBufferFile + 120));
                    slot += 4;
                }
            }
            // The buffered record is opened through the plain CFileWave path, so that open works
            // on the same record.
            return CFileWave_Open((CFileWave*)doubleBufferFile, name);
        }

        /// <summary>
        /// Flag byte at +12; the neighbouring byte at +13 holds the permanent-delete flag set
        /// below.
        /// </summary>
        internal static unsafe void DeleteWavefile_SetAllowDelete(DeleteWavefile *that, [MarshalAs(UnmanagedType.U1)] bool allow)
        {
            *(bool*)((byte*)that + 12) = allow;
        }

        internal static unsafe void DeleteWavefile_SetAllowPermanentDelete(DeleteWavefile *that, [MarshalAs(UnmanagedType.U1)] bool allowPermanentDelete)
        {
            *(bool*)((byte*)that + 13) = allowPermanentDelete;
        }

        internal static void OnSurroundHelp()
        {
            ShowHelpTopic(1u, 73);
        }

        /// <summary>
        /// Splits on comma, period or colon and uses the first three pieces. Example: "3.2.120"
        /// gives measure 3, beat 2, tick 120.
        /// </summary>
        internal static unsafe MBT* MBTFromString(string str)
        {
            char[] separators = ",.:".ToCharArray();
            string[] parts = str.Split(separators);
            // Fewer than three pieces gives null; extra pieces are ignored, and a non-numeric
            // piece throws from Convert.ToInt32 before anything is reserved.
            if (parts.Length < 3)
                return null;
            int measure = Convert.ToInt32(parts[0]);
            int beat = Convert.ToInt32(parts[1]);
            int tick = Convert.ToInt32(parts[2]);
            MBT* memory = (MBT*)@new(12u);
            // The finally deletes the 12-byte block only when MBT_Construct throws; on success the
            // constructed block is returned.
            bool constructed = false;
            MBT* result;
            try
            {
                result = memory != null ? MBT_Construct(memory, measure, beat, tick) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)memory);
            }
            return result;
        }

        /// <summary>
        /// The four AskMessageManaged functions follow the GC handle at +92 that
        /// Program.NewAskMessage stores; none of them frees it.
        /// </summary>
        internal static unsafe void AskMessageManaged_SetType(AskMessageManaged *dialog)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)dialog + 92)));
            ((AskMessage)handle.Target).Mode = AskMessage.BoxMode.YesNo;
        }

        /// <summary>
        /// Shown modally without an explicit owner window.
        /// </summary>
        internal static unsafe void AskMessageManaged_ShowDialog(AskMessageManaged *dialog)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)dialog + 92)));
            ((Form)handle.Target).ShowDialog();
        }

        internal static unsafe int AskMessageManaged_get_Result(AskMessageManaged *dialog)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)dialog + 92)));
            return (int)((AskMessage)handle.Target).Result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool AskMessageManaged_get_DoNotAskAgainChecked(AskMessageManaged *dialog)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)dialog + 92)));
            return ((AskMessage)handle.Target).DoNotAskAgain;
        }

        /// <summary>
        /// Returns 0 for any pane, and the pre-translate query below returns false.
        /// </summary>
        internal static unsafe int WindowsFormsHostUserControl_CloseQueryManaged(WindowsFormsHostUserControl *that)
        {
            return 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool WindowsFormsHostUserControl_ShouldPreTranslateMessageManaged(WindowsFormsHostUserControl *that)
        {
            return false;
        }

        /// <summary>
        /// Destroys the embedded pane at +20 and the dock window at +208, in this order: the pane's
        /// members, then the dock window, then the pane's fixed-panel base. The form, test-host and
        /// navigator destroys repeat the same layout and order.
        /// </summary>
        internal static unsafe void WindowsFormsHostUserControl_Destroy(WindowsFormsHostUserControl *that)
        {
            WindowsFormsHostUserControl* pane = (WindowsFormsHostUserControl*)((byte*)that + 20);
            WindowsFormsHostUserControl_DestroyMembers(pane);
            CFlapDockWindow_Destroy((CFlapDockWindow*)((byte*)that + 208));
            PanelWindowFixed_Destroy((PanelWindowFixed*)pane);
        }

        internal static unsafe void WindowsFormsHostForm_Destroy(WindowsFormsHostForm *that)
        {
            WindowsFormsHostForm* pane = (WindowsFormsHostForm*)((byte*)that + 20);
            WindowsFormsHostUserControl_DestroyMembers((WindowsFormsHostUserControl*)pane);
            CFlapDockWindow_Destroy((CFlapDockWindow*)((byte*)that + 208));
            PanelWindowFixed_Destroy((PanelWindowFixed*)pane);
        }

        /// <summary>
        /// Destroys only the members, at offset 0, with no dock window.
        /// </summary>
        internal static unsafe void WindowsFormsHostForm_DestroyBase(WindowsFormsHostForm *that)
        {
            WindowsFormsHostUserControl_DestroyMembers((WindowsFormsHostUserControl*)that);
        }

        internal static void AboutBox_ShowHelp(syriVo.AboutBox aboutBox)
        {
            ShowHelpTopic(1u, 11);
        }

        /// <summary>
        /// The three UsageStatistics functions ignore the native pointer and add an entry to the
        /// managed singleton that Program loads and saves; a recording entry keeps the time value
        /// of its length.
        /// </summary>
        internal static unsafe void UsageStatistics_AddPlayback(syleNex.AppLogic.UsageStatistics *statistics)
        {
            zalbeLia.UsageStatistics.Instance.Add(new zalbeLia.UsageStatisticPlayback());
        }

        internal static unsafe void UsageStatistics_AddRecording(syleNex.AppLogic.UsageStatistics *statistics, TimeUnit *length)
        {
            zalbeLia.UsageStatistics.Instance.Add(new zalbeLia.UsageStatisticRecording(TimeUnit_GetValue(length)));
        }

        internal static unsafe void UsageStatistics_AddSongLoad(syleNex.AppLogic.UsageStatistics *statistics)
        {
            zalbeLia.UsageStatistics.Instance.Add(new zalbeLia.UsageStatisticSongLoad());
        }

        /// <summary>
        /// The importer is prepared first and then the managed controller's window is shown;
        /// Program's cdrip command passes null here.
        /// </summary>
        internal static unsafe void CDImporter_ShowRippingWindow(syleNex.CDImporter *nativeUnmanaged)
        {
            CDImporter_Prepare(nativeUnmanaged);
            CDRipping.Controller.Instance().Show();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool PromptForLameMessage()
        {
            // Owned by the main window; the form is disposed after its Locate flag is read.
            using (PromptForLame prompt = new PromptForLame())
            {
                prompt.ShowDialog(new Win32Window(hwind));
                return prompt.clickedOnLocate;
            }
        }

        /// <summary>
        /// Copies the record into the form, shows it modally over the main window and writes seven
        /// fields back whatever closed it; only the return value tells OK from cancel.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool PromptForLameConversionSettings(syleNex.Mp3ConversionSettings *settings)
        {
            using (LameConversionSettings settingsForm = new LameConversionSettings())
            {
                settingsForm.NumOfChannels = *(int*)((byte*)settings + 232);
                settingsForm.VbrModeSetting = (LameConversionSettings.VbrMode)(*(int*)((byte*)settings + 212));
                settingsForm.BitRate = *(int*)((byte*)settings + 200);
                settingsForm.VbrQuality = *(int*)((byte*)settings + 216);
                settingsForm.AbrBps = *(int*)((byte*)settings + 220);
                settingsForm.PresetId = *(int*)((byte*)settings + 228);
                settingsForm.MaxBitRate = *(int*)((byte*)settings + 204);
                settingsForm.CurrentStereoMode = (LameConversionSettings.StereoMode)(*(int*)((byte*)settings + 196));
                settingsForm.ShowDialog(new Win32Window(hwind));
                *(int*)((byte*)settings + 200) = settingsForm.BitRate;
                *(int*)((byte*)settings + 216) = settingsForm.VbrQuality;
                *(int*)((byte*)settings + 212) = (int)settingsForm.VbrModeSetting;
                *(int*)((byte*)settings + 220) = settingsForm.AbrBps;
                *(int*)((byte*)settings + 228) = settingsForm.PresetId;
                *(int*)((byte*)settings + 204) = settingsForm.MaxBitRate;
                *(int*)((byte*)settings + 196) = (int)settingsForm.CurrentStereoMode;
                // The channel count at +232 was copied in above but is not among the fields
                // written back.
                return settingsForm.DialogResult == DialogResult.OK;
            }
        }

        /// <summary>
        /// Each Destroy overload frees the GC handle held in the slot's first four bytes and zeroes
        /// the slot, so a later read of the slot gives 0.
        /// </summary>
        [DebuggerStepThrough]
        internal static unsafe void Destroy(HandleObject *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(FormMessageHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(HandleList *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        /// <summary>
        /// Invokes the delegate behind the handle at +4. Any exception becomes the target of the
        /// handle at +12, and the byte at +9 is set, so Dispatch_HasThrown and
        /// Dispatch_ThrowManaged can report it later.
        /// </summary>
        internal static unsafe void Dispatch_Run(syleNex.ThreadUtils.DispatchDelegate *that)
        {
            try
            {
                // DynamicInvoke wraps anything the delegate throws in a TargetInvocationException,
                // and that wrapper is what gets stored.
                DelegateHandle_Target((DelegateHandle*)((byte*)that + 4)).DynamicInvoke(new object[0]);
            }
            catch (Exception exception)
            {
                GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)that + 12)));
                handle.Target = exception;
                *(sbyte*)((byte*)that + 9) = 1;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool Dispatch_HasThrown(syleNex.ThreadUtils.DispatchDelegate *that)
        {
            // Non-zero only after Run caught an exception.
            return *((byte*)that + 9) != 0;
        }

        internal static unsafe void Dispatch_ThrowManaged(syleNex.ThreadUtils.DispatchDelegate *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)that + 12)));
            // Rethrows the delegate's own exception, unwrapped from the TargetInvocationException
            // that Run stored.
            throw ((Exception)handle.Target).InnerException;
        }

        /// <summary>
        /// Created on the first call and kept in configurationSingleton, so later calls return the
        /// same pointer. If construction throws, the 492-byte block is deleted and the exception
        /// propagates with the singleton still null, so the next call tries again.
        /// </summary>
        internal static unsafe syleNex.Configuration *Configuration_getSettings()
        {
            if (configurationSingleton == null)
            {
                syleNex.Configuration* memory = (syleNex.Configuration*)@new(492u);
                bool constructed = false;
                syleNex.Configuration* configuration;
                try
                {
                    configuration = memory != null ? Configuration_Construct(memory) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        delete((void*)memory);
                }
                configurationSingleton = configuration;
            }
            return configurationSingleton;
        }

        /// <summary>
        /// Same lazy pattern with a 28-byte block.
        /// </summary>
        internal static unsafe syleNex.Logging *Logging_GetSingleton()
        {
            if (loggingSingleton == null)
            {
                syleNex.Logging* memory = (syleNex.Logging*)@new(28u);
                bool constructed = false;
                syleNex.Logging* logging;
                try
                {
                    logging = memory != null ? Logging_Construct(memory) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        delete((void*)memory);
                }
                loggingSingleton = logging;
            }
            return loggingSingleton;
        }

        /// <summary>
        /// Same lazy pattern with a 1052-byte block.
        /// </summary>
        internal static unsafe CWaveEditing *WaveEditing_GetSingleton()
        {
            if (waveEditingSingleton == null)
            {
                CWaveEditing* memory = (CWaveEditing*)@new(1052u);
                bool constructed = false;
                CWaveEditing* waveEditing;
                try
                {
                    waveEditing = memory != null ? CWaveEditing_Construct(memory) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        delete((void*)memory);
                }
                waveEditingSingleton = waveEditing;
            }
            return waveEditingSingleton;
        }

        /// <summary>
        /// Copies into the caller's returnValue, from the native unit when the argument is a
        /// GCTimeUnit and otherwise from its Time value, and returns that same pointer.
        /// </summary>
        internal static unsafe TimeUnit *ITimeUnitToTimeUnit(TimeUnit *returnValue, ITimeUnit iTimeUnit)
        {
            GCTimeUnit gcTimeUnit = iTimeUnit as GCTimeUnit;
            if (gcTimeUnit != null)
            {
                TimeUnit_Copy(returnValue, gcTimeUnit.GetTimeUnit());
                return returnValue;
            }
            TimeUnit_Copy(returnValue, iTimeUnit.Time);
            return returnValue;
        }

        /// <summary>
        /// Starts a new project through the project manager, passing false; the record pointer is
        /// unused.
        /// </summary>
        internal static unsafe void NewProjectDispatch_Run(NewProjectDispatch *that)
        {
            ProjectManager_NewProject(GetProjectManager(), false);
        }

        internal static unsafe void NewProjectDispatch_Destroy(NewProjectDispatch *that)
        {
            Dispatch_Destroy((syleNex.ThreadUtils.Dispatch*)that);
        }

        /// <summary>
        /// Turns on visual styles, then processes pending messages once.
        /// </summary>
        internal static void InitnTrackManagedContextVisual()
        {
            Application.EnableVisualStyles();
            Application.DoEvents();
        }

        internal static void InitnTrackManagedContext()
        {
            new syleNexManagedContext().Init();
        }

        /// <summary>
        /// Wraps FormMessage.RunAll, taken from the GC handle at +4 of the testHost field rather
        /// than of that, in a dispatch delegate and posts it to the main-thread dispatcher;
        /// TestHost_doTestDispatch below uses Dispatcher_Invoke instead.
        /// </summary>
        internal static unsafe void TestHost_RunAllDispatch(TestHost *that)
        {
            syleNex.ThreadUtils.DispatchDelegate* memory = (syleNex.ThreadUtils.DispatchDelegate*)@new(16u);
            bool constructed = false;
            syleNex.ThreadUtils.DispatchDelegate* dispatch;
            try
            {
                if (memory != null)
                {
                    // If this throws, the finally deletes the 16-byte block and nothing is posted.
                    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)testHost + 4)));
                    FormMessage form = (FormMessage)handle.Target;
                    dispatch = DispatchDelegate_Construct(memory, new syleNex.VoidDelegate(form.RunAll), true);
                }
                else
                {
                    dispatch = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)memory);
            }
            Dispatcher_Post(GetMainThreadDispatcher(), (syleNex.ThreadUtils.Dispatch*)dispatch);
        }

        internal static unsafe int TestHost_childWindowResourceID(TestHost *that)
        {
            return 128;
        }

        /// <summary>
        /// Stores the flag as one byte at +45 of the configuration record.
        /// </summary>
        internal static unsafe void TestHost_setOnlyOneTest(TestHost *that, [MarshalAs(UnmanagedType.U1)] bool on)
        {
            *(sbyte*)((byte*)Configuration_getSettings() + 45) = (sbyte)(on ? 1 : 0);
        }

        /// <summary>
        /// testingInProgress is true while the tests run; an exception from RunTestsMainThread
        /// leaves it set, because the reset is not in a finally.
        /// </summary>
        internal static unsafe void TestHost_doTest()
        {
            testingInProgress = true;
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)testHost + 4)));
            ((FormMessage)handle.Target).RunTestsMainThread();
            testingInProgress = false;
        }

        internal static unsafe void TestHost_doTestDispatch()
        {
            syleNex.ThreadUtils.DispatchDelegate* memory = (syleNex.ThreadUtils.DispatchDelegate*)@new(16u);
            bool constructed = false;
            syleNex.ThreadUtils.DispatchDelegate* dispatch;
            try
            {
                dispatch = memory != null ? DispatchDelegate_Construct(memory, new syleNex.VoidDelegate(TestHost_doTest), true) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)memory);
            }
            // Sends the dispatch through Dispatcher_Invoke on the main-thread dispatcher.
            Dispatcher_Invoke(GetMainThreadDispatcher(), (syleNex.ThreadUtils.Dispatch*)dispatch);
        }

        internal static unsafe void TestHost_Destroy(TestHost *that)
        {
            TestHost* pane = (TestHost*)((byte*)that + 20);
            TestHost_DestroyMembers(pane);
            CFlapDockWindow_Destroy((CFlapDockWindow*)((byte*)that + 208));
            PanelWindowFixed_Destroy((PanelWindowFixed*)pane);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool IsTestingInProgress()
        {
            return testingInProgress;
        }

        /// <summary>
        /// Both entry points forward to the two-argument DoTests and differ only in its second
        /// flag.
        /// </summary>
        internal static void DoTestsStartup([MarshalAs(UnmanagedType.U1)] bool autoTest)
        {
            DoTests(autoTest, true);
        }

        internal static void DoTests([MarshalAs(UnmanagedType.U1)] bool autoTest)
        {
            DoTests(autoTest, false);
        }

        /// <summary>
        /// Finds the stripe index of the trck-th shown channel, counting from zero. Example: stripe
        /// 0 hidden, stripes 1 and 2 shown, trck 1: found becomes 0 at stripe 1 and 1 at stripe 2,
        /// so the loop ends with stripe 3 and the result is 2. A negative trck skips the loop and
        /// gives -1.
        /// </summary>
        internal static unsafe int UserPanes_GetPageByTrackNumber(int trck)
        {
            int stripe = 0;
            int found = -1;
            if (-1 < trck)
            {
                do
                {
                    if (Channel_IsShown(Song_GetStripe(GetSong(), StripeMode.Normal, stripe)))
                        found = found + 1;
                    stripe = stripe + 1;
                } while (found < trck);
            }
            return stripe - 1;
        }

        internal static unsafe void ChannelsRouting_Destroy(ChannelsRouting *that)
        {
            RoutingVector_Destroy((std.ChannelRoutingVector*)that);
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(DelegateHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        /// <summary>
        /// Returns the delegate without freeing the handle; Dispatch_Run invokes it this way.
        /// </summary>
        internal static unsafe Delegate DelegateHandle_Target(DelegateHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            return (Delegate)handle.Target;
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(ExceptionHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        /// <summary>
        /// The zoom observer reaches its managed object through a GC handle at +4, and the song
        /// observers use +16; all three song notifications end in the same
        /// Navigator.ObserverRefresh.
        /// </summary>
        internal static unsafe void ZoomObserver_refresh_navigator_zoom(ZoomObserver *that, SubjectSimple *theChangedSubject)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)that + 4)));
            ((NavigatorZoom)handle.Target).Refresh();
        }

        internal static unsafe void SongObserver_referenceToChannelPartHasChanged(SongObserver *that, ChannelPart *part)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)that + 16)));
            ((Navigator)handle.Target).ObserverRefresh();
        }

        internal static unsafe void SongObserver_isPartOfTheSongHasChanged(SongObserver *that, StripeIDType id)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)that + 16)));
            ((Navigator)handle.Target).ObserverRefresh();
        }

        internal static unsafe void SongObserver_changeHasTakenPlacePartOfTheSong(
          SongObserver *that, Subject* theChangedSubject, ObserverNotifyEvent *n)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)that + 16)));
            ((Navigator)handle.Target).ObserverRefresh();
        }

        /// <summary>
        /// The body is empty, so both flag values have the same result.
        /// </summary>
        internal static unsafe void SongObserver_attach(SongObserver *that, [MarshalAs(UnmanagedType.U1)] bool doAttach)
        {
        }

        internal static unsafe int NavigatorHost_childWindowResourceID(NavigatorHost *that)
        {
            return 40341;
        }

        internal static unsafe void NavigatorHost_Destroy(NavigatorHost *that)
        {
            NavigatorHost* pane = (NavigatorHost*)((byte*)that + 20);
            NavigatorHost_DestroyMembers(pane);
            CFlapDockWindow_Destroy((CFlapDockWindow*)((byte*)that + 208));
            PanelWindowFixed_Destroy((PanelWindowFixed*)pane);
        }

        /// <summary>
        /// Builds the navigator host on the first call, with 1 as its argument, and keeps it in
        /// navigatorHost; every call shows it, so later calls only reshow the same host.
        /// </summary>
        internal static unsafe void NavigatorOpen()
        {
            if (navigatorHost == null)
            {
                NavigatorHost* memory = (NavigatorHost*)@new(204u);
                bool constructed = false;
                NavigatorHost* host;
                try
                {
                    host = memory != null ? NavigatorHost_Construct(memory, 1) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        delete((void*)memory);
                }
                navigatorHost = host;
            }
            // Cast to the user-control host so the shared show routine can be used.
            WindowsFormsHostUserControl_Show((WindowsFormsHostUserControl*)navigatorHost);
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(NavigatorHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(ZoomHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        /// <summary>
        /// Start sits at +8 and end at +24; each getter copies into the caller's t and returns it.
        /// </summary>
        internal static unsafe TimeUnit *TimeUnitSpan_GetTimeStart(TimeUnitSpan *that, TimeUnit *t)
        {
            TimeUnit_Copy(t, (TimeUnit*)((byte*)that + 8));
            return t;
        }

        internal static unsafe TimeUnit *TimeUnitSpan_GetTimeEnd(TimeUnitSpan *that, TimeUnit *t)
        {
            TimeUnit_Copy(t, (TimeUnit*)((byte*)that + 24));
            return t;
        }

        /// <summary>
        /// Empty when the byte at +40 is set, or when start and end hold the same value: 100 to 100
        /// is empty, 100 to 101 is not.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool TimeUnitSpan_IsEmpty(TimeUnitSpan *that)
        {
            return *((byte*)that + 40) != 0
                || TimeUnit_GetValue((TimeUnit*)((byte*)that + 24)) == TimeUnit_GetValue((TimeUnit*)((byte*)that + 8));
        }

        internal static unsafe void ClipboardVector_Destroy(std.ClipboardVector *that)
        {
            ClipboardVectorBase_Destroy((std.ClipboardVectorBase*)that);
        }

        internal static unsafe void SignalPathSongObserver_attach(SignalPathSongObserver *that, [MarshalAs(UnmanagedType.U1)] bool doAttach)
        {
        }

        internal static unsafe int SignalPathWindowImpl_childWindowResourceID(syleNex.UI.SignalPathWindowImpl *that)
        {
            return 40364;
        }

        /// <summary>
        /// Rebuilds the graph from the window and repaints the SignalPath control held by the
        /// handle at +8.
        /// </summary>
        internal static unsafe void SignalPathWindowImpl_updateProject(syleNex.UI.SignalPathWindowImpl *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)that + 8)));
            ((syriVo.SignalPath)handle.Target).Graph = (zalbeLia.SignalPathGraph.GraphNode)SignalPathWindowImpl_BuildGraph(that);
            ((syriVo.SignalPath)handle.Target).Invalidate();
        }

        /// <summary>
        /// This record has its fixed panel at +36 and its dock window at +224, not the +20 and +208
        /// of the other hosts.
        /// </summary>
        internal static unsafe void SignalPathWindowImpl_Destroy(syleNex.UI.SignalPathWindowImpl *that)
        {
            SignalPathWindowImpl_DestroyMembers(that);
            CFlapDockWindow_Destroy((CFlapDockWindow*)((byte*)that + 224));
            PanelWindowFixed_Destroy((PanelWindowFixed*)((byte*)that + 36));
        }

        internal static unsafe void SignalPath_Destroy(syleNex.UI.SignalPathWindow *managedHandle)
        {
            *(int*)managedHandle = 0;
        }

        /// <summary>
        /// The slot holds the implementation's address, and stays 0 until the first Show.
        /// </summary>
        internal static unsafe syleNex.UI.SignalPathWindow *Gui_SignalPath_init(syleNex.UI.SignalPathWindow *that)
        {
            *(int*)that = 0;
            return that;
        }

        /// <summary>
        /// When the slot is already set, shows the host that starts 4 bytes into the stored
        /// implementation. Otherwise builds the implementation, stores it in the slot with a
        /// back-pointer to the slot at +20, assigns the first graph and shows it.
        /// </summary>
        internal static unsafe void Gui_SignalPath_Show(syleNex.UI.SignalPathWindow *that, HWND__ *hParent)
        {
            uint existing = (uint)(*(int*)that);
            if (existing != 0u)
            {
                WindowsFormsHostUserControl_Show((WindowsFormsHostUserControl*)(existing + 4u));
            }
            else
            {
                syleNex.UI.SignalPathWindowImpl* memory = (syleNex.UI.SignalPathWindowImpl*)@new(220u);
                bool constructed = false;
                syleNex.UI.SignalPathWindowImpl* impl;
                try
                {
                    impl = memory != null ? SignalPathWindowImpl_Construct(memory, 1) : null;
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        delete((void*)memory);
                }
                *(int*)that = (int)impl;
                *(int*)((byte*)impl + 20) = (int)that;
                // Read back from the slot, so the steps below use the pointer just stored.
                syleNex.UI.SignalPathWindowImpl* window = (syleNex.UI.SignalPathWindowImpl*)(*(int*)that);
                GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)window + 8)));
                ((syriVo.SignalPath)handle.Target).Graph = (zalbeLia.SignalPathGraph.GraphNode)SignalPathWindowImpl_BuildGraph(window);
                WindowsFormsHostUserControl_Show((WindowsFormsHostUserControl*)(*(int*)that + 4));
            }
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(SignalPathHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        /// <summary>
        /// The new GC handle starts with a null target; the copying overload below makes a second
        /// handle to the source's target, so each handle is freed on its own.
        /// </summary>
        [DebuggerStepThrough]
        internal static unsafe ObjectHandle *ObjectHandle_Construct(ObjectHandle *managedHandle)
        {
            IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
            *(int*)managedHandle = handle.ToInt32();
            return managedHandle;
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(ObjectHandle *managedHandle)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedHandle));
            handle.Free();
            *(int*)managedHandle = 0;
        }

        internal static unsafe ObjectHandle *ObjectHandle_Construct(ObjectHandle *managedHandle, ObjectHandle *source)
        {
            GCHandle sourceHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)source));
            IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
            *(int*)managedHandle = handle.ToInt32();
            return managedHandle;
        }

        internal static unsafe float StreamingSpeedAndDirection_GetDesiredSpeed(StreamingSpeedAndDirection *that)
        {
            return *(float*)((byte*)that + 20);
        }

        /// <summary>
        /// Speeds below 0.1 become 0 when zero is allowed and 0.1 otherwise. Example: 0.05 gives 0
        /// or 0.1, and 0.5 stays 0.5. The result is stored at +4 before
        /// StreamingSpeedAndDirection_Update runs.
        /// </summary>
        internal static unsafe void StreamingSpeedAndDirection_SetDesiredSpeed(StreamingSpeedAndDirection *that,
          float speed, [MarshalAs(UnmanagedType.U1)] bool allowZero)
        {
            if (allowZero)
            {
                if (speed < 0.1f)
                    speed = 0f;
            }
            else if (speed < 0.1f)
            {
                speed = 0.1f;
            }
            *(float*)((byte*)that + 4) = speed;
            StreamingSpeedAndDirection_Update(that);
        }

        internal static void SaveManagedSettings()
        {
            FormDeleteWavefiles.SaveSettings();
        }

        /// <summary>
        /// Always destructs, and deletes the memory only when bit 0 of freeingBits is set; the
        /// pointer is returned in both cases.
        /// </summary>
        internal static unsafe void *CProgressShowStatusbar_Destroy(CProgressShowStatusbar *that, uint freeingBits)
        {
            CProgressShowStatusbar_Destruct(that);
            if ((freeingBits & 1u) != 0u)
                delete((void*)that);
            return (void*)that;
        }

        /// <summary>
        /// A window handle counts as closed whenever its GC handle has no target, as after
        /// CloseWindow or before Init.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool WpfWindowHandle_IsClosed(syleNex.UI.WpfWindowHandle *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            return handle.Target == null;
        }

        /// <summary>
        /// Closes any window already open, keeps the parent at +4 and makes a new HwndSource with
        /// the given style the handle's target; the slot must already hold an allocated GC handle.
        /// </summary>
        internal static unsafe void WpfWindowHandle_Init(syleNex.UI.WpfWindowHandle *that, HWND__ *hParent, uint windowStyle)
        {
            GCHandle existing = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            if (existing.Target != null)
                WpfWindowHandle_CloseWindow(that);
            *(int*)((byte*)that + 4) = (int)hParent;
            IntPtr parent = (IntPtr)(void*)hParent;
            System.Windows.Interop.HwndSource source = new System.Windows.Interop.HwndSource(0, (int)windowStyle, 0, 0, 0, "test", parent);
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            handle.Target = source;
        }

        internal static unsafe void WpfWindowHandle_ShowWindow(syleNex.UI.WpfWindowHandle *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            IntPtr hwnd = ((System.Windows.Interop.HwndSource)handle.Target).Handle;
            ShowWindow((HWND__*)hwnd.ToPointer(), 5);
        }

        /// <summary>
        /// Destroys the native window and clears the target but keeps the GC handle, so Init can
        /// reuse it; only WpfWindowHandle_Destroy frees it.
        /// </summary>
        internal static unsafe void WpfWindowHandle_CloseWindow(syleNex.UI.WpfWindowHandle *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            if (handle.Target != null)
            {
                IntPtr hwnd = ((System.Windows.Interop.HwndSource)handle.Target).Handle;
                DestroyWindow((HWND__*)hwnd.ToPointer());
                handle.Target = null;
            }
        }

        internal static unsafe void WpfWindowHandle_Destroy(syleNex.UI.WpfWindowHandle *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            handle.Free();
            *(int*)that = 0;
        }

        /// <summary>
        /// Follows the prompt-record address at +16 of the closer to the window handle 4 bytes in,
        /// and closes that window.
        /// </summary>
        internal static unsafe void EmptyProjectCloser_CloseProject(EmptyProjectCloser *that,
          Subject* theChangedSubject, ObserverNotifyEvent *ev)
        {
            WpfWindowHandle_CloseWindow((syleNex.UI.WpfWindowHandle*)(*(int*)((byte*)that + 16) + 4));
        }

        /// <summary>
        /// Returns null without reserving memory when the startup screen is turned off.
        /// </summary>
        internal static unsafe syleNex.UI.EmptyProjectPrompt *EmptyProjectPrompt_Construct()
        {
            if (!IsEmptyProjectPromptEnabled())
                return null;
            EmptyProjectPromptImpl* memory = (EmptyProjectPromptImpl*)@new(20u);
            bool constructed = false;
            EmptyProjectPromptImpl* prompt;
            try
            {
                prompt = memory != null ? EmptyProjectPromptImpl_Construct(memory) : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    delete((void*)memory);
            }
            return (syleNex.UI.EmptyProjectPrompt*)prompt;
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(IHwndSource *managedRef)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedRef));
            handle.Free();
            *(int*)managedRef = 0;
        }

        internal static unsafe System.Windows.Interop.HwndSource IHwndSource_Get(IHwndSource *managedRef)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)managedRef));
            return (System.Windows.Interop.HwndSource)handle.Target;
        }

        [DebuggerStepThrough]
        internal static unsafe void Destroy(WpfExceptionWrapper *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            handle.Free();
            *(int*)that = 0;
        }

        internal static unsafe DelegateTarget WpfExceptionWrapper_GetTarget(WpfExceptionWrapper *that)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)that));
            return (DelegateTarget)handle.Target;
        }

        /// <summary>
        /// Same lazy pattern, except the 16-byte block is built in place as a driver map.
        /// </summary>
        internal static unsafe syleNex.AudioDriverFactory *AudioDriverFactory_Get()
        {
            if (audioDriverFactorySingleton == null)
            {
                syleNex.AudioDriverFactory* memory = (syleNex.AudioDriverFactory*)@new(16u);
                bool constructed = false;
                syleNex.AudioDriverFactory* factory;
                try
                {
                    if (memory != null)
                    {
                        DriverFactoryMap_Construct((std.DriverFactoryMap*)memory);
                        factory = memory;
                    }
                    else
                    {
                        factory = null;
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                        delete((void*)memory);
                }
                audioDriverFactorySingleton = factory;
            }
            return audioDriverFactorySingleton;
        }

        internal static unsafe void AudioDriverList_Destroy(AudioDriverList *that)
        {
            DriverList_Destroy((std.DriverList*)that);
        }

    internal static void FixForFilesInLibNotLinking6()
    {
    }

        internal static unsafe void VolumeEnvelopesClipboard_Destroy(syleNex.AppLogic.VolumeEnvelopesClipboard *that)
        {
            vol_evol_Destroy((vol_evol*)that);
        }

    internal static void FixForFilesInLibNotLinking7()
    {
    }
        }
