/*
 * Gives UI colors by passing each color code to Native.GetUIColor.
 */
using System.Drawing;
using zalbeLia;

internal class syleNexEnvironment : InTrackEnvironment
{
	public virtual Color GetColor(int colorCode)
	{
		return Native.GetUIColor(colorCode);
	}
}
