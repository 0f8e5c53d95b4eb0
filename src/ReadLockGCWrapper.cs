using System;
using zalbeLia;

unsafe internal class ReadLockGCWrapper: ISongLock
{
	syleNex.Sync.ReadWriteLockWordTearing* underLying;

	/// <summary>
	/// Takes the song lock; Dispose releases it.
	/// </summary>
	public ReadLockGCWrapper(syleNex.Sync.ReadWriteLockWordTearing* underLying, int timeout)
	{
		this.underLying = underLying;
		Native.LockRead(underLying, timeout);
	}

	void Unlock()
	{
		Native.UnlockRead(underLying);
	}

	/// <summary>
	/// Releases the read lock only on explicit Dispose; there is no finalizer path.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			Native.UnlockRead(underLying);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
