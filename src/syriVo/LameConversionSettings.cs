/*
 * Runs the MP3 encoding settings dialog, in which the quality slider, a second slider and a
 * maximum-bitrate slider mean different things depending on the selected mode. The mode combo box
 * selects one of four EncodingMode subclasses, and that object sets the slider ranges, the label
 * texts and which controls are visible. It also decides how the public bitrate, quality and preset
 * properties are read from and written to the sliders. Each public setter also stores its value in
 * a last* field, and the base EncodingMode getters return those fields, so a value the current
 * mode has no slider for survives a mode switch. VbrModeSetting has to be assigned before any
 * other mode-dependent property is used, because encodingMode is null until its setter first runs
 * Init.
 */
using System;
using System.Windows.Forms;

namespace syriVo
{
    public partial class LameConversionSettings : Form
    {
        /// <summary>
        /// The MPEG-1 Layer III bitrates in kbps, 14 entries, so slider positions 0 to 13 index
        /// straight into this table wherever a slider stands for a bitrate.
        /// </summary>
        int[] CBRBitrates = { 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };

        public LameConversionSettings()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Mono is only ever reported, never selected: the combo box holds just the two stereo
        /// choices.
        /// </summary>
        public enum StereoMode
        {
            StereoModeMono = 0,
            StereoModeStereo = 1,
            StereoModeJointStereo = 2
        }
        /// <summary>
        /// The getter reports Mono whenever NumOfChannels is 1, whatever the combo box shows;
        /// otherwise combo index 0 means plain stereo and anything else means joint stereo.
        /// </summary>
        public StereoMode CurrentStereoMode
        {
            get
            {
                if (NumOfChannels == 1)
                    return StereoMode.StereoModeMono;
                if (comboStereoMode.SelectedIndex == 0)
                    return StereoMode.StereoModeStereo;
                else
                    return StereoMode.StereoModeJointStereo;
            }
            // StereoModeStereo selects index 0; every other value, StereoModeMono included,
            // selects index 1, joint stereo.
            set
            {
                comboStereoMode.SelectedIndex = value == StereoMode.StereoModeStereo ? 0 : 1;
            }
        }
        /// <summary>
        /// Like the other bitrate and quality properties, the setter first records the value in its
        /// last* field and then lets the mode apply it. A mode with no slider for this value
        /// ignores the write, and its getter returns the recorded value.
        /// </summary>
        public int PresetId
        {
            get
            {
                return encodingMode.GetPresetId();
            }
            set
            {
                lastPresetId = value;
                encodingMode.SetPresetId(value);
            }
        }
        public int AbrBps
        {
            get
            {
                return encodingMode.GetAbrBps();
            }
            set
            {
                lastAbrBps = value;
                encodingMode.SetAbrBps(value);
            }
        }
        public int BitRate
        {
            get
            {
                return encodingMode.GetBitRate();
            }
            set
            {
                lastBitRate = value;
                encodingMode.SetBitRate(value);
            }
        }

        public int MaxBitRate
        {
            get
            {
                return encodingMode.GetMaxBitRate();
            }
            set
            {
                lastMaxBitRate = value;
                encodingMode.SetMaxBitRate(value);
            }
        }

        public int VbrQuality
        {
            get
            {
                return encodingMode.GetVbrQuality();
            }
            set
            {
                lastVbrQuality = value;

                encodingMode.SetVbrQuality(value);
            }
        }

        /// <summary>
        /// The numeric values match the item order in comboBoxMode (Preset, CBR, VBR, ABR), which
        /// the casts to and from SelectedIndex rely on.
        /// </summary>
        public enum VbrMode
        {
            VbrModePreset = 0,
            VbrModeCbr = 1,
            VbrModeVbr = 2,
            VbrModeAbr = 3
        }


        /// <summary>
        /// Replaced with a new instance on every mode change; null until VbrModeSetting is first
        /// set.
        /// </summary>
        private EncodingMode encodingMode;
        /// <summary>
        /// Public field read each time the description is refreshed; a value of 1 forces Mono and
        /// hides the stereo controls, and a value above 1 lets the mode decide whether they are
        /// shown.
        /// </summary>
        public int NumOfChannels;


        /// <summary>
        /// Reads every property through the current mode, so values with a slider come from the
        /// controls and the rest come back from their last* fields unchanged.
        /// </summary>
        private void GetProperties()
        {
            lastVbrQuality = VbrQuality;
            lastMaxBitRate = MaxBitRate;
            lastBitRate = BitRate;
            lastAbrBps = AbrBps;
            lastPresetId = PresetId;
        }
        /// <summary>
        /// Writes each remembered value through the newly created mode. Only the setters that mode
        /// overrides touch a slider; for example, CBR responds to BitRate alone and Preset to
        /// PresetId alone.
        /// </summary>
        private void ApplyProperties()
        {
            VbrQuality = lastVbrQuality;
            MaxBitRate = lastMaxBitRate;
            BitRate = lastBitRate;
            AbrBps = lastAbrBps;
            PresetId = lastPresetId;
        }
        /// <summary>
        /// Remembered values that carry settings across mode switches and back the getters of modes
        /// that don't show them.
        /// </summary>
        private int lastPresetId;
        private int lastAbrBps;
        private int lastBitRate;
        private int lastMaxBitRate;
        private int lastVbrQuality;

        public VbrMode VbrModeSetting
        {
            get
            {
                return encodingMode.GetMode();
            }
            set
            {
                // On the first assignment there is no previous mode to read from, so the last*
                // fields keep whatever the property setters stored earlier.
                if (encodingMode != null)
                    GetProperties();
                // Changing the index raises comboBoxMode_SelectedIndexChanged, which sets this
                // property again. The nested pass runs fully before Init below runs a second time,
                // and ApplyProperties then undoes its slider fixes, so they are made again here.
                comboBoxMode.SelectedIndex = (int)value;
                // Builds the new mode object and resets slider ranges before the remembered values
                // are pushed into the sliders.
                Init(value);

                ApplyProperties();
                encodingMode.CheckQualitiesConsistency();
                UpdateDescription();
            }
        }

        /// <summary>
        /// Linear search for an exact match; an unlisted rate falls back to index 0. For example
        /// 128 gives 8, while 100 gives 0, which is 32 kbps.
        /// </summary>
        private int GetStandardBitrateIndex(int rate)
        {
            for (int i = 0; i < CBRBitrates.Length; i++)
            {
                if (CBRBitrates[i] == rate)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK and the Cancel button
        /// DialogResult.Cancel, so the caller tells the two apart by the dialog result, not by this
        /// handler.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// SetParent must run before any range call, because the mode reads the form's table and
        /// sliders through its parent reference.
        /// </summary>
        private void Init(VbrMode vbrModeSetting)
        {
            switch (vbrModeSetting)
            {
                case VbrMode.VbrModeVbr: encodingMode = new EncodingModeVbr();
                    break;
                case VbrMode.VbrModeAbr: encodingMode = new EncodingModeAbr();
                    break;
                case VbrMode.VbrModeCbr: encodingMode = new EncodingModeCbr();
                    break;
                case VbrMode.VbrModePreset: encodingMode = new EncodingModePreset();
                    break;
            }
            encodingMode.SetParent(this);
            // Mono's TrackBar does not clamp Value when Maximum drops below it, so the quality
            // position is clamped here to stay valid across modes (13 in the preset table would
            // index past its end). The quality range is 13 for CBR, VBR and ABR and 8 for presets.
            trackBarQuality.Minimum = 0;
            trackBarQuality.Maximum = encodingMode.GetQualityRange();
            trackBarQuality.Value = Math.Min(trackBarQuality.Value, trackBarQuality.Maximum);
            // The maximum-bitrate slider always covers the full table, 0 to 13, whatever the mode.
            trackBarMaxBitrate.Minimum = 0;
            trackBarMaxBitrate.Maximum = CBRBitrates.Length-1;
            trackBarVbrAbr.Minimum = 0;
            // Second-slider range: 9 for VBR quality steps, 13 for ABR bitrates, and 1 for CBR and
            // Preset, which keep this slider hidden.
            trackBarVbrAbr.Maximum = encodingMode.GetQuality2Range();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Refreshes labels and visibility from the current mode and slider positions; called after
        /// every slider, mode or stereo change and after each mode setter writes a slider.
        /// </summary>
        private void UpdateDescription()
        {
            labelDescription.Text = encodingMode.GetQualityDescription(trackBarQuality.Value);
            if (encodingMode.IsQuality2Needed())
            {
                labelQuality.Visible = true;
                trackBarVbrAbr.Visible = true;
                labelMaxBitrate.Visible = true;
                trackBarMaxBitrate.Visible = true;
                labelMaxBitrate.Text = "Max: " + CBRBitrates[trackBarMaxBitrate.Value] + " kbps";
                // VBR and ABR read their own slider state for this text, so the argument passed
                // here does not change the result.
                labelQuality.Text = encodingMode.GetQuality2Description(trackBarQuality.Value);
            }
            else
            {
                labelQuality.Visible = false;
                trackBarVbrAbr.Visible = false;
                labelMaxBitrate.Visible = false;
                trackBarMaxBitrate.Visible = false;
            }


            // The stereo choice is shown only for multi-channel input and only in modes whose
            // ShowStereoMode returns true, which Preset does not.
            comboStereoMode.Visible = NumOfChannels > 1 && encodingMode.ShowStereoMode();
            labelStereoMode.Visible = NumOfChannels > 1 && encodingMode.ShowStereoMode();
        }

        /// <summary>
        /// Moving the quality slider pushes the dependent sliders up so they stay at or above it,
        /// before the labels are refreshed.
        /// </summary>
        private void trackBarQuality_Scroll(object sender, EventArgs e)
        {
            encodingMode.CheckQualitiesConsistency();
            UpdateDescription();
        }

        private void LameConversionSettings_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Routing the user's choice through VbrModeSetting gives the same save, rebuild and
        /// restore sequence as a programmatic mode change.
        /// </summary>
        private void comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            VbrModeSetting = (VbrMode)comboBoxMode.SelectedIndex;

            encodingMode.CheckQualitiesConsistency();
            UpdateDescription();
        }

        /// <summary>
        /// Only ABR reacts to this slider, pulling quality down to the average and pushing the
        /// maximum up to it; the other modes do nothing.
        /// </summary>
        private void trackBarVbrAbr_Scroll(object sender, EventArgs e)
        {
            encodingMode.CheckQualitiesConsistencyAverage();
            UpdateDescription();
        }

        /// <summary>
        /// Lowering the maximum pulls quality, and in ABR the average, down so that neither exceeds
        /// it.
        /// </summary>
        private void trackBarMaxBitrate_Scroll(object sender, EventArgs e)
        {
            encodingMode.CheckQualitiesConsistencyMax();
            UpdateDescription();
        }

        private void comboStereoMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDescription();
        }

        /// <summary>
        /// Strategy object for one encoding mode. Besides its abstract members, it keeps no state
        /// of its own apart from the parent form, and it works by reading and writing that form's
        /// sliders and last* fields.
        /// </summary>
        private abstract class EncodingMode
        {
            protected LameConversionSettings parent;

            public abstract string GetModeName();
            public abstract string GetQualityDescription(int qualitySetting);
            public abstract string GetQuality2Description(int quality2Setting);
            public abstract bool IsQuality2Needed();
            public abstract VbrMode GetMode();
            public abstract int GetQualityRange();
            public abstract int GetQuality2Range();

            /// <summary>
            /// Must be called right after construction, because nearly every member dereferences
            /// parent.
            /// </summary>
            public void SetParent(LameConversionSettings parent)
            {
                this.parent = parent;
            }
            public virtual bool ShowStereoMode()
            {
                return true;
            }

            /// <summary>
            /// Same decision as CurrentStereoMode, turned into the text that ends the CBR, VBR and
            /// ABR descriptions.
            /// </summary>
            protected string GetStereoModeDescription()
            {
                if (parent.NumOfChannels == 1)
                    return "Mono";
                if (parent.comboStereoMode.SelectedIndex == 0)
                    return "Stereo";
                return "Joint Stereo";
            }

            /// <summary>
            /// Default getters return the remembered value and default setters do nothing, so a
            /// mode overrides only the values it keeps on a slider.
            /// </summary>
            public virtual int GetPresetId()
            {
                return parent.lastPresetId;
            }

            public virtual void CheckQualitiesConsistencyMax()
            {
            }

            public virtual void CheckQualitiesConsistencyAverage()
            {
            }

            public virtual void CheckQualitiesConsistency()
            {
            }

            public virtual void SetPresetId(int id)
            {
            }

            public virtual int GetMaxBitRate()
            {
                return parent.lastMaxBitRate;
            }

            public virtual void SetMaxBitRate(int v)
            {
            }

            public virtual int GetBitRate()
            {
                return parent.lastBitRate;
            }

            public virtual void SetBitRate(int bitrate)
            {
            }

            public virtual int GetAbrBps()
            {
                return parent.lastAbrBps;
            }

            public virtual void SetAbrBps(int v)
            {
            }

            public virtual int GetVbrQuality()
            {
                return parent.lastVbrQuality;
            }

            public virtual void SetVbrQuality(int v)
            {
            }
        }

        /// <summary>
        /// The quality slider is an index into the bitrate table. VBR and ABR inherit this, so
        /// their quality slider also stands for a bitrate.
        /// </summary>
        private class EncodingModeCbr : EncodingMode
        {
            public override int GetBitRate()
            {
                return parent.CBRBitrates[parent.trackBarQuality.Value];
            }

            public override void SetBitRate(int bitrate)
            {
                // Converts the rate to a table index and clamps it to the slider maximum. For
                // example 192 gives index 10, so the slider moves to 10.
                parent.trackBarQuality.Value = Math.Min(parent.trackBarQuality.Maximum, parent.GetStandardBitrateIndex(bitrate));
                parent.UpdateDescription();
            }

            public override string GetModeName()
            {
                return "CBR";
            }
            /// <summary>
            /// For example position 8 with stereo input gives "128 kbps, CBR, Stereo"; subclasses
            /// change only the mode name in the middle.
            /// </summary>
            public override string GetQualityDescription(int qualitySetting)
            {
                return parent.CBRBitrates[qualitySetting] + " kbps, " + GetModeName() + ", " + GetStereoModeDescription();
            }
            public override bool IsQuality2Needed()
            {
                return false;
            }
            /// <summary>
            /// Never reached through UpdateDescription, which asks for the second description only
            /// when IsQuality2Needed returns true.
            /// </summary>
            public override string GetQuality2Description(int quality2Setting)
            {
                throw new Exception("The method or operation shouldn't get called.");
            }

            public override VbrMode GetMode()
            {
                return VbrMode.VbrModeCbr;
            }

            public override int GetQualityRange()
            {
                return parent.CBRBitrates.Length-1;
            }

            public override int GetQuality2Range()
            {
                return 1;
            }
        }

        /// <summary>
        /// Adds the maximum-bitrate slider and uses the second slider for VBR quality. The rule
        /// kept here is quality position ≤ maximum position.
        /// </summary>
        private class EncodingModeVbr : EncodingModeCbr
        {
            public override string GetModeName()
            {
                return "VBR";
            }
            public override bool IsQuality2Needed()
            {
                return true;
            }
            /// <summary>
            /// The VBR quality value runs 0 to 9, so 0 shows 100% and 9 shows 10%.
            /// </summary>
            public override string GetQuality2Description(int quality2Setting)
            {
                return "Quality: " + ((10 - parent.VbrQuality)*10).ToString("F0") + "%";
            }
            public override VbrMode GetMode()
            {
                return VbrMode.VbrModeVbr;
            }
            public override int GetQuality2Range()
            {
                return 9;
            }

            /// <summary>
            /// When the maximum is dragged below the quality slider, quality follows it down, so
            /// for example max 9 with quality 11 moves quality to 9.
            /// </summary>
            public override void CheckQualitiesConsistencyMax()
            {
                if (parent.trackBarQuality.Value > parent.trackBarMaxBitrate.Value)
                {
                    parent.trackBarQuality.Value = parent.trackBarMaxBitrate.Value;
                }
            }

            /// <summary>
            /// When quality is dragged above the maximum, the maximum follows it up.
            /// </summary>
            public override void CheckQualitiesConsistency()
            {
                if (parent.trackBarMaxBitrate.Value < parent.trackBarQuality.Value)
                {
                    parent.trackBarMaxBitrate.Value = parent.trackBarQuality.Value;
                }
            }

            public override void SetMaxBitRate(int v)
            {
                parent.trackBarMaxBitrate.Value = Math.Min(parent.trackBarMaxBitrate.Maximum, parent.GetStandardBitrateIndex(v));
                parent.UpdateDescription();
            }

            public override int GetMaxBitRate()
            {
                return parent.CBRBitrates[parent.trackBarMaxBitrate.Value];
            }

            /// <summary>
            /// The slider is reversed: position 9 gives quality 0 and position 0 gives 9, so moving
            /// right improves quality.
            /// </summary>
            public override int GetVbrQuality()
            {
                return Math.Min((9-parent.trackBarVbrAbr.Value), 9);
            }

            /// <summary>
            /// Inverse of the getter, clamped to the slider maximum; for example v = 2 puts the
            /// slider at 7.
            /// </summary>
            public override void SetVbrQuality(int v)
            {
                parent.trackBarVbrAbr.Value = Math.Min(parent.trackBarVbrAbr.Maximum, (9-v));
                parent.UpdateDescription();
            }
        }

        /// <summary>
        /// Reuses the second slider as an index into the bitrate table for the average bitrate. The
        /// rule kept across all three sliders is quality ≤ average ≤ maximum.
        /// </summary>
        private class EncodingModeAbr : EncodingModeVbr
        {
            public override string GetModeName()
            {
                return "ABR";
            }

            public override string GetQuality2Description(int quality2Setting)
            {
                return "Average: " + parent.CBRBitrates[parent.trackBarVbrAbr.Value].ToString() + " kbps";
            }
            public override VbrMode GetMode()
            {
                return VbrMode.VbrModeAbr;
            }
            public override int GetQuality2Range()
            {
                return GetQualityRange();
            }

            /// <summary>
            /// For example, with quality 8, average 6 and maximum 5, the average drag lowers
            /// quality to 6 and raises the maximum to 6.
            /// </summary>
            public override void CheckQualitiesConsistencyAverage()
            {
                if (parent.trackBarQuality.Value > parent.trackBarVbrAbr.Value)
                {
                    parent.trackBarQuality.Value = parent.trackBarVbrAbr.Value;
                }
                if (parent.trackBarMaxBitrate.Value < parent.trackBarVbrAbr.Value)
                {
                    parent.trackBarMaxBitrate.Value = parent.trackBarVbrAbr.Value;
                }
            }

            /// <summary>
            /// Raises the average to the quality first; the VBR base then raises the maximum to the
            /// quality, which by then is also at least the average.
            /// </summary>
            public override void CheckQualitiesConsistency()
            {
                if (parent.trackBarVbrAbr.Value < parent.trackBarQuality.Value)
                {
                    parent.trackBarVbrAbr.Value = parent.trackBarQuality.Value;
                }
                base.CheckQualitiesConsistency();
            }

            /// <summary>
            /// The base lowers quality to the new maximum, then the average is lowered to it as
            /// well, so the ordering holds after any maximum drag.
            /// </summary>
            public override void CheckQualitiesConsistencyMax()
            {
                base.CheckQualitiesConsistencyMax();
                if (parent.trackBarVbrAbr.Value > parent.trackBarMaxBitrate.Value)
                {
                    parent.trackBarVbrAbr.Value = parent.trackBarMaxBitrate.Value;
                }
            }

            /// <summary>
            /// The second slider holds the average bitrate here, so VBR quality is neither read
            /// from nor written to it, and the remembered value is returned instead.
            /// </summary>
            public override int GetVbrQuality()
            {
                return parent.lastVbrQuality;
            }

            public override void SetVbrQuality(int v)
            {
            }
            public override int GetAbrBps()
            {
                return parent.CBRBitrates[Math.Min(parent.trackBarVbrAbr.Value, parent.CBRBitrates.Length-1)];
            }

            /// <summary>
            /// Unlike the other setters, this one does not clamp: a rate missing from the table
            /// selects position 0, 32 kbps.
            /// </summary>
            public override void SetAbrBps(int v)
            {
                parent.trackBarVbrAbr.Value = parent.GetStandardBitrateIndex(v);
                parent.UpdateDescription();
            }
        }

        /// <summary>
        /// The quality slider picks an entry from the preset table. The stereo and second-slider
        /// controls stay hidden in this mode.
        /// </summary>
        private class EncodingModePreset : EncodingMode
        {
            public struct LamePreset
            {
                public string name;
                public int id;

                public LamePreset(string name, int id)
                {
                    this.name = name;
                    this.id = id;
                }
            }

            /// <summary>
            /// Ordered by slider position from lowest to highest quality; the ids are not in that
            /// order, so position 3 is "Standard" with id 6.
            /// </summary>
            LamePreset[] PresetNames  = new LamePreset[]
                                            {
                                                new LamePreset("Low Quality", 1),
                                                new LamePreset("Voice Quality", 3),
                                                new LamePreset("Fast Standard", 7),
                                                new LamePreset("Standard", 6),
                                                new LamePreset("High Quality", 2),
                                                new LamePreset("Very High Quality", 5),
                                                new LamePreset("Fast Extreme", 9),
                                                new LamePreset("Extreme", 8),
                                                new LamePreset("Insane", 10),
                                            };
            public override string GetModeName()
            {
                return "Preset";
            }
            public override bool ShowStereoMode()
            {
                return false;
            }
            public override bool IsQuality2Needed()
            {
                return false;
            }

            public override string GetQuality2Description(int quality2Setting)
            {
                throw new Exception("The method or operation shouldn't get called.");
            }

            public override VbrMode GetMode()
            {
                return VbrMode.VbrModePreset;
            }

            public override string GetQualityDescription(int qualitySetting)
            {
                return PresetNames[qualitySetting].name;
            }

            public override int GetQualityRange()
            {
                return PresetNames.Length-1;
            }

            public override int GetQuality2Range()
            {
                return 1;
            }

            /// <summary>
            /// Translates the slider position into the preset's id; for example position 7 gives 8.
            /// </summary>
            public override int GetPresetId()
            {
                return PresetNames[parent.trackBarQuality.Value].id;
            }

            /// <summary>
            /// Searches by id rather than position; an id that is not in the table leaves the
            /// slider where it was.
            /// </summary>
            public override void SetPresetId(int id)
            {
                for (int i=0; i<PresetNames.Length;i++)
                    if (PresetNames[i].id == id)
                    {
                        parent.trackBarQuality.Value = i;
                    }
            }
        }
    }
}
