/*
 * Delegate types: a per-message filter predicate on xAPMessage and a callback that takes a status
 * text string.
 */
using System.Windows.Forms;

using PRINOLOR.xAP.Framework.Windows;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for DataTypes.
	/// </summary>
	public delegate bool MessageFilterDelegate(PRINOLOR.xAP.Framework.Message.xAPMessage msg);

	public delegate void OutputMessageBarHandler(string message);
}
