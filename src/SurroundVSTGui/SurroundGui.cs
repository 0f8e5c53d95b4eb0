/*
 * Shows a surround panner beside an LFE fader, an LFE mute/solo button, a configuration link and a
 * stereo-lock button, all bound to one surround parameter interface. User actions write into that
 * interface, and the display is then refreshed by reading the values back from it. UpdateAll may
 * be called from any thread and hands its work to the UI thread. When the height or width falls
 * below 200 pixels, the side controls are hidden and the panner takes the whole area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SurroundVSTGui
{
    public partial class SurroundGui : UserControl
    {
        public SurroundGui(zalbeLia.ISurroundParameters surroundParameters)
        {
            this.surroundParameters = surroundParameters;
            InitializeComponent();
            // Must come after InitializeComponent, because the slider and its range exist only
            // once that has run.
            db = new Decibels(lfeSlider.Minimum, lfeSlider.Maximum);

        }

        /// <summary>
        /// This function has to be called after the parameter interface is set.
        /// </summary>
        public void SetSurroundParameters()
        {
            // The panner is bound first. ShowAsThumbnail runs last so that the control's current
            // size decides which controls end up visible.
            surroundControl1.SetSurroundParameters(surroundParameters);
            ShowHideLockStereo();
            UpdateLockStereo();

            UpdateLFE();
            UpdateConfiguration();
            ShowAsThumbnail();
        }

        void ShowHideLockStereo()
        {
            // The lock button is only useful with two or more inputs, and it is never shown in
            // thumbnail mode.
            if (surroundParameters.NumInputs <= 1 ||
                IsThumbnail)
                lockStereo.Visible = false;
            else
                lockStereo.Visible = true;
        }

        void UpdateConfiguration()
        {
            configurationName.Text = surroundParameters.CurrentSurroundType.Name;
        }

        public void UpdateAll()
        {
            // A hidden control skips the refresh entirely, including the hand-off to the UI
            // thread.
            if (!Visible)
                return;
            if (InvokeRequired)
            {
                // BeginInvoke queues the call without waiting, so UpdateAll runs again later on
                // the UI thread and takes the else branch.
                BeginInvoke(new VoidDelegate(UpdateAll));

            }
            else
            {
                surroundControl1.UpdateAll();
                UpdateLFE();
                UpdateConfiguration();
                UpdateLockStereo();


            }
        }

        void PositionSurroundControl()
        {
            if (IsThumbnail)
            {
                surroundControl1.Top = 0;
                surroundControl1.Left = 0;
                surroundControl1.Width = Width-2;
                surroundControl1.Height = Height;

            }
            else
            {
                surroundControl1.Top = 0;
                surroundControl1.Left = 0;
                // In normal mode the panner leaves room for the fader: at the designed width of
                // 408 and fader width of 27 it gets 381.
                surroundControl1.Width = Width - lfeSlider.Width;
                surroundControl1.Height = Height;
            }
        }

        /// <summary>
        /// At 408x356 the smaller side is 356, which gives normal mode; at 300x150 the smaller side
        /// is 150, which gives thumbnail mode.
        /// </summary>
        bool IsThumbnail { get { return Math.Min(Height, Width) < 200; } }

        void ShowAsThumbnail()
        {
            if (IsThumbnail)
            {
                // Visibility is only changed on a mode transition. Init differs from both modes,
                // so the first call always applies one of them.
                if (showingAsThumbnail != ShowingAsThumbnail.Thumbnail)
                {
                    lfeSlider.Visible = false;
                    lfeLevelLabel.Visible = false;
                    lfeMuteSolo.Visible = false;
                    configurationName.Visible = false;
                    ShowHideLockStereo();
                    showingAsThumbnail = ShowingAsThumbnail.Thumbnail;
                }
            }
            else
            {
                if (showingAsThumbnail != ShowingAsThumbnail.Normal)
                {
                    lfeSlider.Visible = true;
                    lfeLevelLabel.Visible = true;
                    lfeMuteSolo.Visible = true;
                    configurationName.Visible = true;
                    ShowHideLockStereo();
                    // UpdateLockStereo returns early while the button is hidden, so its image is
                    // refreshed here, after the button may have become visible again.
                    UpdateLockStereo();
                    showingAsThumbnail = ShowingAsThumbnail.Normal;
                }

            }
            PositionSurroundControl();
        }

        private void SurroundGui_Resize(object sender, EventArgs e)
        {

            ShowAsThumbnail();
            surroundControl1.Invalidate();

        }

        double LFECurrentLevel()
        {
            return db.ValueFromSlider(lfeSlider.Value);
        }

        private void lfeSlider_ValueChanged(object sender, EventArgs e)
        {
            // The slider position is converted to a level and stored. The slider is then reset
            // from the stored level, so it shows the value the interface holds.
            surroundParameters.LFELevel = LFECurrentLevel();
            UpdateLFELabel();
            UpdateLFESlider();
        }

        void UpdateLFESlider()
        {
            System.Diagnostics.Debug.WriteLine("Old value: " + lfeSlider.Value);

            lfeSlider.Value = db.ValueToSlider(surroundParameters.LFELevel);

            System.Diagnostics.Debug.WriteLine("Level: " + surroundParameters.LFELevel + " Value to slider: " + lfeSlider.Value);
        }

        void UpdateLFELabel()
        {
            lfeLevelLabel.Text = "LFE: " + Decibels.ToString(surroundParameters.LFELevel) + " dB";
        }

        void UpdateLFE()
        {
            UpdateLFESlider();
            UpdateLFELabel();
            UpdateLFEMuteSolo();
        }

        void UpdateLFEMuteSolo()
        {
            lfeMuteSolo.Invalidate();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            surroundParameters.SurroundConfiguration();
        }

        private void lfeMuteSolo_Click(object sender, EventArgs e)
        {
            int speaker = surroundParameters.CurrentSurroundType.LFESpeaker;
            // A value of -1 means the current surround type has no LFE speaker, so there is
            // nothing to toggle.
            if (speaker == -1)
                return;
            surroundControl1.UpdateSpeakerState(speaker);
            UpdateLFEMuteSolo();
        }

        private void lfeMuteSolo_Paint(object sender, PaintEventArgs e)
        {
            int speaker = surroundParameters.CurrentSurroundType.LFESpeaker;
            // Without an LFE speaker nothing is drawn, and the box stays blank.
            if (speaker == -1)
                return;
            Image image = surroundControl1.GetSpeakerImage(speaker);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // The speaker image is drawn around the box centre, turned by pi/2 and at 0.3 scale.
            SurroundControl.DrawBitmapWithAngle(e.Graphics, image, Math.PI/2, new PointF(lfeMuteSolo.Width / 2, lfeMuteSolo.Height / 2), 0.3f);

        }

        void UpdateLockStereo()
        {
            if (!lockStereo.Visible)
                return;
            if (surroundParameters.LockInputChannelsRelativePosition)
                lockStereo.Image = ResourceStrings.lockStereo;
            else
                lockStereo.Image = ResourceStrings.unlockStereo;
        }

        private void lockStereo_Click(object sender, EventArgs e)
        {
            // The lock flag is flipped on the interface, and the button image is refreshed from
            // the new value.
            surroundParameters.LockInputChannelsRelativePosition = !surroundParameters.LockInputChannelsRelativePosition;
            UpdateLockStereo();
        }


    }
}
