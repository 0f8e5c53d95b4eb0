/*
 * Init registers this object as sylenex.instance and creates its services; each read of Song wraps
 * the native song in a new GCSong.
 */
using syleNex;
using zalbeLia;

internal class syleNexManagedContext : sylenex
{
	public virtual void Init()
	{
		sylenex.instance = this;
		loading = new syleNexLoading();
		editing = new syleNexEditing();
		factory = new syleNexFactory();
		Environment = new syleNexEnvironment();
	}

	public override unsafe zalbeLia.ISong Song
	{
		get
		{
			return new GCSong(Native.GetSong());
		}
	}
}
