using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{
	/// <summary>
	/// hold the list of applications
	/// </summary>
	public interface IUIDNodesLookup : INodeFinder
	{
		/// <summary>
		/// Reports whether the lookup currently holds no application nodes.
		/// </summary>
		bool IsEmpty { get; }
		void AddxAPplication(System.Windows.Forms.TreeNode node);
		/// <summary>
		/// Removal uses the same address, UID and port triple that identifies an application.
		/// </summary>
		void RemovexAPplication(xAPAddressBase address, xAPHeaderUID uid, int port);
	}
}
