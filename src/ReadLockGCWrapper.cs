/*
 * Holds a read lock on the song's lock word: the constructor takes it within the given timeout,
 * and Dispose releases it with the matching read unlock.
 */
using System;
using zalbeLia;

unsafe internal class ReadLockGCWrapper: ISongLock
{
	syleNex.Sync.ReadWriteLockWordTearing* underlying;

	/// <summary>
	/// Takes the song lock; Dispose releases it.
	/// </summary>
	public ReadLockGCWrapper(syleNex.Sync.ReadWriteLockWordTearing* underlying, int timeout)
	{
		this.underlying = underlying;
		Native.LockRead(underlying, timeout);
	}

	void Unlock()
	{
		Native.UnlockRead(underlying);
	}

	protected virtual void Dispose(bool disposing)
	{
		// A call with disposing false releases nothing.
		if (disposing)
		{
			Native.UnlockRead(underlying);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
