namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// The properties a plug-in offers its host.
	/// </summary>
	public interface IPluginProperties
	{
	}
}
