using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{
	/// <summary>
	/// allows finding nodes by vendor, device, node identities
	/// </summary>
	public interface IAddressNodesFinder : INodeFinder
	{
		/// <summary>
		/// Each finder takes an address and returns the matching tree node; the subaddress lookup
		/// starts from a given leaf instance node.
		/// </summary>
		System.Windows.Forms.TreeNode FindVendorNode(xAPAddressBase address);
		System.Windows.Forms.TreeNode FindDeviceNode(xAPAddressBase address);
		System.Windows.Forms.TreeNode FindSubaddressNode(System.Windows.Forms.TreeNode leaf_instance_node, xAPAddressBase address, xAPHeaderUID hw_subaddress_uid);
	}
}
