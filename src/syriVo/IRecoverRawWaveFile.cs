namespace syriVo {
	/// <summary>
	/// Wave file corruption recovery
	/// </summary>
	public interface IRecoverRawWaveFile {
		void Help();

		/// <summary>
		/// Offset is an int, so it cannot express positions beyond int.MaxValue.
		/// </summary>
		void SetAudioDataOffset(int offset);
		void SetOverwrite(bool overwrite);

		void Recover();

		FlapWaveformat Waveformat { get;set;}

		int GetAudioDataOffset();
	}

}
