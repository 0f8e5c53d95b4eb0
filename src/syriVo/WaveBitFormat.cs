namespace syriVo
{
	/// <summary>
	/// Defines the bit format used in a WAV file.
	/// </summary>
	public enum WaveBitFormat 
	{
		/// <summary>
		/// 16 bits.
		/// </summary>
		Format16bits=0, 
		/// <summary>
		/// 24 bits, 3 bytes.
		/// </summary>
		Format24bitsPacked=1, 
		/// <summary>
		/// 24 bits, 4 bytes.
		/// </summary>
		Format24bitsUnpacked=2, 
		/// <summary>
		/// 32 bits, float.
		/// </summary>
		Format32bitsFloat=3, 
		/// <summary>
		/// 64 bits, double.
		/// </summary>
		Format64bitsFloat=4
	}
}
