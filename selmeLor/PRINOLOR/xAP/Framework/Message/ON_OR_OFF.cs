namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// A binary state as written in message blocks ("on" or "off", in any case).
	/// </summary>
	public enum ON_OR_OFF
	{
		OFF,
		ON
	}
}
