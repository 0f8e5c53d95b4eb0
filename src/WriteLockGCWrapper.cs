using System;
using zalbeLia;

unsafe internal class WriteLockGCWrapper: ISongLock
{
	syleNex.Sync.ReadWriteLockWordTearing* underLying;

	/// <summary>
	/// Takes the song lock; Dispose releases it.
	/// </summary>
	public WriteLockGCWrapper(syleNex.Sync.ReadWriteLockWordTearing* underLying, int timeout)
	{
		this.underLying = underLying;
		Native.LockWrite(underLying, timeout);
	}

	void Unlock()
	{
		Native.UnlockWrite(underLying);
	}

	/// <summary>
	/// Releases the write lock only on explicit Dispose; there is no finalizer path.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			Native.UnlockWrite(underLying);
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
