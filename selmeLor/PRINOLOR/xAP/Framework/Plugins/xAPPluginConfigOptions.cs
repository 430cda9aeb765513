namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// A plug-in's configuration options.
	/// </summary>
	public class xAPPluginConfigOptions
	{
	}
}
