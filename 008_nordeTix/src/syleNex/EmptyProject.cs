using syleNex;

namespace syleNex
{
	internal delegate void VoidDelegate();
}

internal unsafe class DelegateTarget
{
	EmptyProjectPromptImpl* parent;

	public DelegateTarget(EmptyProjectPromptImpl* parent)
	{
		this.parent = parent;
	}

	/// <summary>
	/// Calls StartStop on the current song.
	/// </summary>
	public void OnOpen()
	{
		Native.StartStop(Native.GetSong());
	}

	public void Tutorial()
	{
		Native.helpFile(1u, 30);
	}

	public void RecordingSettingsHelp()
	{
		Native.helpFile(1u, 75);
	}

	public void OnClose()
	{
		// Closes the prompt window held by the native parent, which must outlive this target.
		Native.CloseWindow(&parent->window);
	}

	public void OnLoadAtStartupToggled(bool state)
	{
		// Creates the configuration on first use so the toggle always has somewhere to be stored.
		if (Native.Config == null)
		{
			Configuration* config = (Configuration*) Native.New((uint) sizeof(Configuration));
			Configuration* created;
			try
			{
				created = (config != null) ? Native.ConfigurationInit(config) : null;
			}
			catch
			{
				Native.Delete(config);
				throw;
			}
			Native.Config = created;
		}
		Native.Config->contextualParams.loadSylenexSampleStart = state;
	}
}
