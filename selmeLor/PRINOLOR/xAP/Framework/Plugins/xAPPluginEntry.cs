namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// A plug-in that a host has loaded.
	/// </summary>
	public class xAPPluginEntry
	{
	}
}
