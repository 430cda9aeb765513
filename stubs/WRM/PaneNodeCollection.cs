// Small replacement of the outside WRM property-tree control, holding only the members this
// project calls.

using System.Collections;
using System.Windows.Forms;

namespace WRM.Windows.Forms
{
	/// <summary>
	/// The child nodes of a PropertyTree (its top level) or of a PropertyPane.
	/// </summary>
	public class PaneNodeCollection : IEnumerable
	{
		private PropertyTree m_tree;
		private TreeNodeCollection m_tree_nodes;
		private PropertyPane m_owner;
		private ArrayList m_nodes = new ArrayList();

		/// <summary>
		/// The top-level nodes of a tree.
		/// </summary>
		internal PaneNodeCollection(PropertyTree tree, TreeNodeCollection tree_nodes)
		{
			m_tree = tree;
			m_tree_nodes = tree_nodes;
		}

		/// <summary>
		/// The children of a pane; the pane must be in a tree before children are added.
		/// </summary>
		internal PaneNodeCollection(PropertyPane owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Inserts a node for the pane at index among its siblings and puts the pane into the
		/// tree's pane area.
		/// </summary>
		public PaneNode Add(PropertyPane pane, int index, int imageIndex, int selectedImageIndex)
		{
			PropertyTree tree = (m_tree != null) ? m_tree : m_owner.PaneNode.Tree;
			TreeNodeCollection tree_nodes = (m_tree_nodes != null) ? m_tree_nodes : m_owner.PaneNode.TreeNode.Nodes;
			PaneNode node = new PaneNode(tree, pane);

			m_nodes.Insert(index, node);
			tree_nodes.Insert(index, node.TreeNode);
			pane.PaneNode = node;
			pane.ImageIndex = imageIndex;
			pane.SelectedImageIndex = selectedImageIndex;
			tree.AddPane(pane);
			return node;
		}

		public IEnumerator GetEnumerator()
		{
			return m_nodes.GetEnumerator();
		}
	}
}
