/*
 * A start-screen panel that shows recent songs and recent audio files and hands every user action
 * to its host through public delegate fields. The host must call SetRecentSongs and
 * SetRecentAudioFiles before Loaded fires, because the Loaded handler binds both lists and reads
 * their Count. Picking an entry in either list calls LoadSong with its path and then
 * CloseDelegate. The buttons and the Escape key call the other callbacks. Two write-only
 * properties push settings into the checkboxes.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using syriVo;

namespace EmptyProjectAction {
    public partial class EmptyProjectActionControl {
        /// <summary>
        /// Write-only, with no getter, so the showAtStartup checkbox itself holds the current
        /// state.
        /// </summary>
        public bool ShowStartupScreen {
            set {
                showAtStartup.IsChecked = value;
            }
        }

        public bool AutoLoadLastSong {
            set {
                autoLoadSong.IsChecked = value;
            }
        }

        delegate bool FocusDelegate();

        public delegate void VoidDelegate();
        /// <summary>
        /// These are invoked by the click and Escape handlers. OpenButtonDelegate,
        /// OpenTutorialDelegate and CloseDelegate are called with no null check, so they must be
        /// assigned before the user can interact. RecordingSettingsHelpDelegate is checked for null
        /// first.
        /// </summary>
        public VoidDelegate OpenButtonDelegate,OpenTutorialDelegate,CloseDelegate,RecordingSettingsHelpDelegate;

        public delegate void LoadSongDelegate(string filename);
        /// <summary>
        /// Called without a null check whenever a list entry is picked, so it must be assigned too.
        /// </summary>
        public LoadSongDelegate LoadSong;

        public delegate void LoadAtStartupToggledDelegate(bool state);
        public LoadAtStartupToggledDelegate LoadAtStartupToggled,AutoLoadToggled;

        /// <summary>
        /// These are kept by reference from the setters and used directly as ItemsSource in Loaded.
        /// Both must be non-null by then.
        /// </summary>
        LinkedList<RecentFileInfo> songs;
        LinkedList<RecentFileInfo> audioFiles;

        public EmptyProjectActionControl() {
            InitializeComponent();
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e) {
            OpenButtonDelegate();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            OpenTutorialDelegate();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e) {
           CloseDelegate();
        }

        private void EmptyProjectAction_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape)
                CloseDelegate();
        }

        private void OnSongSelected(object o,SelectionChangedEventArgs args) {
            // Both lists share this handler, and Source identifies which list raised the event.
            ListBox listBox = (ListBox)args.Source;

            // The null test skips deselection, such as SelectedIndex going to -1. The type test
            // skips any item that is not a RecentFileInfo.
            if (listBox.SelectedItem!=null && listBox.SelectedItem as RecentFileInfo!=null) {
                RecentFileInfo info = (RecentFileInfo)listBox.SelectedItem;

                LoadSong(info.FullPath);

                CloseDelegate();
            }
       }

        private void EmptyProjectAction_Loaded(object sender, RoutedEventArgs e) {

            // WPF throws if ItemsSource is set while Items still holds directly added entries, so
            // the list is cleared first.
            recentSongs.Items.Clear();
            recentSongs.ItemsSource = songs;
            recentSongs.SelectedIndex = -1;

            recentAudioFiles.Items.Clear();
            recentAudioFiles.ItemsSource = audioFiles;
            recentAudioFiles.SelectedIndex = -1;

            // Subscribing only after SelectedIndex is reset keeps that reset from being treated as
            // a user pick.
            recentSongs.SelectionChanged += OnSongSelected;
            recentAudioFiles.SelectionChanged += OnSongSelected;

            // The empty-lists animation plays only when both collections are empty. One populated
            // list is enough to skip it.
            if (audioFiles.Count == 0 && songs.Count == 0) {
                var storyBoard = FindResource("TimelineListsEmpty") as System.Windows.Media.Animation.Storyboard;
                BeginStoryboard(storyBoard);
            }
        }

        /// <summary>
        /// Compares the cursor, taken relative to this control, against its Width and Height. For
        /// example, with a size of 400 by 300, the point (410, 20) returns true and (200, 150)
        /// returns false.
        /// </summary>
        bool IsCursorOutside() {
            var point = Mouse.GetPosition(this);

            return point.X > Width || point.Y > Height || point.X < 0 || point.Y < 0;
        }

        private void EmptyProjectAction_LostFocus(object sender, RoutedEventArgs e) {
        }

        private void EmptyProjectAction_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Takes keyboard focus on a click so that Escape reaches the KeyDown handler.
            Focus();
        }

        private void EmptyProjectAction_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
        }

        /// <summary>
        /// Only stores the reference and does not rebind. The list shows it the next time Loaded
        /// runs.
        /// </summary>
        public void SetRecentSongs(LinkedList<RecentFileInfo> songs) {
            this.songs = songs;
        }

        public void SetRecentAudioFiles(LinkedList<RecentFileInfo> audioFiles) {
            this.audioFiles = audioFiles;
        }

        private void showAtStartup_Click(object sender, RoutedEventArgs e) {
            if (null != LoadAtStartupToggled)
                LoadAtStartupToggled(showAtStartup.IsChecked.Value);
        }

        private void autoLoadSong_Checked(object sender, RoutedEventArgs e) {
           // Forwards the checkbox's current value rather than a fixed true.
           if (null != AutoLoadToggled)
                AutoLoadToggled(autoLoadSong.IsChecked.Value);
        }

        private void settingRecordingLevels_Click(object sender, RoutedEventArgs e) {
            if (null != RecordingSettingsHelpDelegate)
                RecordingSettingsHelpDelegate();
        }
    }
}
