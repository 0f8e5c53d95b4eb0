using System;
using syriVo;
using Xunit;
using Mode = syriVo.LameConversionSettings.VbrMode;
using Stereo = syriVo.LameConversionSettings.StereoMode;

namespace Tests
{
	public class LameTests
	{
		/// <summary>
		/// Fills the dialog in the order Module1.PromptForLameConversionSettings does and returns
		/// what it writes back into the native record: bit rate, VBR quality, mode, ABR rate,
		/// preset id, max bit rate, stereo mode.
		/// </summary>
		static int[] RoundTrip(Mode mode, int bitRate, int vbrQuality, int abrBps, int presetId, int maxBitRate, int channels, Stereo stereo)
		{
			using (var settings = new LameConversionSettings())
			{
				settings.NumOfChannels = channels;
				settings.VbrModeSetting = mode;
				settings.BitRate = bitRate;
				settings.VbrQuality = vbrQuality;
				settings.AbrBps = abrBps;
				settings.PresetId = presetId;
				settings.MaxBitRate = maxBitRate;
				settings.CurrentStereoMode = stereo;
				return new int[] { settings.BitRate, settings.VbrQuality, (int)settings.VbrModeSetting, settings.AbrBps,
					settings.PresetId, settings.MaxBitRate, (int)settings.CurrentStereoMode };
			}
		}

		[Theory]
		// Each mode returns its own values from its sliders and the others unchanged.
		[InlineData(Mode.VbrModePreset, 128, 2, 160, 6, 320, 2, Stereo.StereoModeJointStereo, new int[] { 128, 2, 0, 160, 6, 320, 2 })]
		[InlineData(Mode.VbrModeCbr, 192, 2, 160, 6, 320, 2, Stereo.StereoModeStereo, new int[] { 192, 2, 1, 160, 6, 320, 1 })]
		[InlineData(Mode.VbrModeVbr, 128, 2, 160, 6, 320, 2, Stereo.StereoModeJointStereo, new int[] { 128, 2, 2, 160, 6, 320, 2 })]
		[InlineData(Mode.VbrModeAbr, 128, 2, 160, 6, 320, 2, Stereo.StereoModeStereo, new int[] { 128, 2, 3, 160, 6, 320, 1 })]
		// A rate outside the table comes back as 32 kbps in the mode that shows it; one channel is mono.
		[InlineData(Mode.VbrModeCbr, 100, 2, 160, 6, 320, 1, Stereo.StereoModeStereo, new int[] { 32, 2, 1, 160, 6, 320, 0 })]
		[InlineData(Mode.VbrModeAbr, 128, 2, 100, 6, 330, 2, Stereo.StereoModeStereo, new int[] { 128, 2, 3, 32, 6, 32, 1 })]
		public void EachModeWritesBackItsSettings(Mode mode, int bitRate, int vbrQuality, int abrBps, int presetId, int maxBitRate,
			int channels, Stereo stereo, int[] expected)
		{
			Assert.Equal(expected, RoundTrip(mode, bitRate, vbrQuality, abrBps, presetId, maxBitRate, channels, stereo));
		}

		[Fact]
		public void SwitchingFromHighVbrToPresetWithUnknownIdGivesTheLastPreset()
		{
			using (var settings = new LameConversionSettings())
			{
				settings.NumOfChannels = 2;
				settings.VbrModeSetting = Mode.VbrModeVbr;
				settings.BitRate = 320;
				settings.PresetId = 0;
				// The quality position 13 is beyond the 9 presets; it ends on the last, Insane (id 10).
				settings.VbrModeSetting = Mode.VbrModePreset;
				Assert.Equal(10, settings.PresetId);
				Assert.Equal(320, settings.BitRate);
			}
		}
	}
}
