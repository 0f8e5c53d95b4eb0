using System;

namespace zalbeLia
{
	/// <summary>
	/// A read or write lock on the song, released by Dispose.
	/// </summary>
	public interface ISongLock : IDisposable
	{
	}
}
