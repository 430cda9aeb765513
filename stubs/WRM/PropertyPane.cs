// Small replacement of the outside WRM property-tree control, holding only the members this
// project calls.

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WRM.Windows.Forms
{
	/// <summary>
	/// A page of options shown by a PropertyTree when its node is selected. Its Text, ImageIndex
	/// and SelectedImageIndex are the node's label and images.
	/// </summary>
	public class PropertyPane : UserControl, ISupportInitialize
	{
		private int m_image_index = -1;
		private int m_selected_image_index = -1;
		private PaneNode m_pane_node = null;
		private PaneNodeCollection m_pane_nodes;

		public PropertyPane()
		{
			m_pane_nodes = new PaneNodeCollection(this);
		}

		public int ImageIndex
		{
			get { return m_image_index; }
			set
			{
				m_image_index = value;
				if (m_pane_node != null)
				{
					m_pane_node.TreeNode.ImageIndex = value;
				}
			}
		}

		public int SelectedImageIndex
		{
			get { return m_selected_image_index; }
			set
			{
				m_selected_image_index = value;
				if (m_pane_node != null)
				{
					m_pane_node.TreeNode.SelectedImageIndex = value;
				}
			}
		}

		/// <summary>
		/// The child nodes of this pane's node.
		/// </summary>
		public PaneNodeCollection PaneNodes
		{
			get { return m_pane_nodes; }
		}

		/// <summary>
		/// The node of this pane, once it is added to a tree.
		/// </summary>
		internal PaneNode PaneNode
		{
			get { return m_pane_node; }
			set { m_pane_node = value; }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (m_pane_node != null)
			{
				m_pane_node.TreeNode.Text = Text;
			}
		}

		public void BeginInit()
		{
			SuspendLayout();
		}

		public void EndInit()
		{
			ResumeLayout(false);
		}
	}
}
