/*
 * Looks up an application's tree node, either from a message header or from its address, UID and
 * port.
 */
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{
	/// <summary>
	/// contract to find nodes
	/// </summary>
	public interface INodeFinder
	{
		System.Windows.Forms.TreeNode FindxAPplication(xAPHeaderBase hb);
		System.Windows.Forms.TreeNode FindxAPplication(xAPAddressBase address, xAPHeaderUID uid, int port);
	}
}
