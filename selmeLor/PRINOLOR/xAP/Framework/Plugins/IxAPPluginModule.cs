namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// A plug-in module that a host loads (see xAPPluginModuleBase).
	/// </summary>
	public interface IxAPPluginModule
	{
	}
}
