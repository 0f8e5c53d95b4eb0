/*
 * Lazily builds one resource manager and uses it to fetch an embedded image by name, casting it to
 * a bitmap.
 */
namespace syriVo.Properties
{
	/// <summary>
	/// The syriVo images, read from the embedded syriVo.Properties.Resources resources.
	/// </summary>
	internal class Resources
	{
		static System.Resources.ResourceManager resourceManager;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Created on first access, then reused for every later lookup.
				if (resourceManager == null)
					resourceManager = new System.Resources.ResourceManager("syriVo.Properties.Resources", typeof(Resources).Assembly);
				return resourceManager;
			}
		}

		internal static System.Drawing.Bitmap StartMp3Conversion
		{
			// GetObject returns null for an unknown name, so this property then returns null.
			get { return (System.Drawing.Bitmap) ResourceManager.GetObject("StartMp3Conversion"); }
		}
	}
}
