// Small replacement of the outside WRM property-tree control, holding only the members this
// project calls.

using System.Windows.Forms;

namespace WRM.Windows.Forms
{
	/// <summary>
	/// One node of a PropertyTree: the tree node that shows a PropertyPane's title and image.
	/// </summary>
	public class PaneNode
	{
		private PropertyTree m_tree;
		private PropertyPane m_pane;
		private TreeNode m_tree_node;

		internal PaneNode(PropertyTree tree, PropertyPane pane)
		{
			m_tree = tree;
			m_pane = pane;
			m_tree_node = new TreeNode(pane.Text);
			m_tree_node.Tag = this;
		}

		/// <summary>
		/// Expands or collapses the node, showing or hiding its children.
		/// </summary>
		public bool Expanded
		{
			get { return m_tree_node.IsExpanded; }
			set
			{
				if (value)
				{
					m_tree_node.Expand();
				}
				else
				{
					m_tree_node.Collapse();
				}
			}
		}

		internal PropertyTree Tree
		{
			get { return m_tree; }
		}

		internal PropertyPane Pane
		{
			get { return m_pane; }
		}

		internal TreeNode TreeNode
		{
			get { return m_tree_node; }
		}
	}
}
