/*
 * Holds a write lock on the song's lock word: the constructor takes it within the given timeout,
 * and Dispose releases it with the matching write unlock.
 */
using System;
using zalbeLia;

unsafe internal class WriteLockGCWrapper: ISongLock
{
	syleNex.Sync.ReadWriteLockWordTearing* underlying;

	/// <summary>
	/// Takes the song lock; Dispose releases it.
	/// </summary>
	public WriteLockGCWrapper(syleNex.Sync.ReadWriteLockWordTearing* underlying, int timeout)
	{
		this.underlying = underlying;
		Native.LockWrite(underlying, timeout);
	}

	void Unlock()
	{
		Native.UnlockWrite(underlying);
	}

	protected virtual void Dispose(bool disposing)
	{
		// A call with disposing false releases nothing.
		if (disposing)
		{
			Native.UnlockWrite(underlying);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
