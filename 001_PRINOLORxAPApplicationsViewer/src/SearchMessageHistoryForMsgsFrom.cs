using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for SearchMessageHistoryForMsgsFrom.
	/// </summary>
	public delegate bool SearchMessageHistoryForMsgsFrom(xAPAddressBase address, xAPHeaderUID uid, int port);
}
