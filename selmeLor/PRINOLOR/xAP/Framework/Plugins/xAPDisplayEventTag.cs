namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// Base of the tags that a plug-in attaches to a display row; each kind renders itself as text.
	/// </summary>
	public class xAPDisplayEventTag
	{
	}
}
