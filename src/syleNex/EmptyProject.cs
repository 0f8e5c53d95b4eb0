/*
 * Handlers for an empty-project prompt: they call StartStop on the song, open help topics, close
 * the parent's window and store the load-at-startup choice in the configuration.
 */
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

	public void OnOpen()
	{
		Native.StartStop(Native.GetSong());
	}

	public void Tutorial()
	{
		Native.ShowHelpTopic(1u, 30);
	}

	public void RecordingSettingsHelp()
	{
		Native.ShowHelpTopic(1u, 75);
	}

	public void OnClose()
	{
		Native.CloseWindow(&parent->window);
	}

	public void OnLoadAtStartupToggled(bool state)
	{
		// The configuration singleton is created on first use; if construction throws, the raw
		// block is freed and the exception is rethrown.
		if (Native.configurationSingleton == null)
		{
			Configuration* config = (Configuration*) Native.@new((uint) sizeof(Configuration));
			Configuration* created;
			try
			{
				created = (config != null) ? Native.Configuration_Construct(config) : null;
			}
			catch
			{
				Native.delete(config);
				throw;
			}
			Native.configurationSingleton = created;
		}
		Native.configurationSingleton->contextualParams.loadSylenexSampleStart = state;
	}
}
