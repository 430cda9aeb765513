// Small replacement of the outside WRM property-tree control, holding only the members this
// project calls.

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WRM.Windows.Forms
{
	/// <summary>
	/// A tree of option panes on the left and, to the right of a splitter, the pane of the
	/// selected node under a caption with its title. Selecting a node shows its pane, filling the
	/// pane area, and hides the others; the selection does not move away from a pane whose
	/// controls fail validation.
	/// </summary>
	public class PropertyTree : Control, ISupportInitialize
	{
		private TreeView m_tree = new TreeView();
		private Splitter m_splitter = new Splitter();
		private Panel m_right = new Panel();
		private Label m_caption = new Label();
		private Panel m_pane_area = new Panel();
		private PaneNodeCollection m_pane_nodes;
		private PropertyPane m_shown_pane = null;

		public PropertyTree()
		{
			m_pane_nodes = new PaneNodeCollection(this, m_tree.Nodes);

			m_tree.Dock = DockStyle.Left;
			m_tree.HideSelection = false;
			m_tree.BeforeSelect += new TreeViewCancelEventHandler(tree_BeforeSelect);
			m_tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
			m_splitter.Dock = DockStyle.Left;
			m_splitter.Width = 4;
			m_caption.Dock = DockStyle.Top;
			m_caption.Height = 21;
			m_caption.TextAlign = ContentAlignment.MiddleLeft;
			m_caption.Font = new Font(Font, FontStyle.Bold);
			m_pane_area.Dock = DockStyle.Fill;

			// Docking runs from the last control added to the first.
			m_right.Controls.Add(m_pane_area);
			m_right.Controls.Add(m_caption);
			m_right.Dock = DockStyle.Fill;
			Controls.Add(m_right);
			Controls.Add(m_splitter);
			Controls.Add(m_tree);
		}

		public ImageList ImageList
		{
			get { return m_tree.ImageList; }
			set { m_tree.ImageList = value; }
		}

		public int Indent
		{
			get { return m_tree.Indent; }
			set { m_tree.Indent = value; }
		}

		public int SelectedImageIndex
		{
			get { return m_tree.SelectedImageIndex; }
			set { m_tree.SelectedImageIndex = value; }
		}

		public bool ShowLines
		{
			get { return m_tree.ShowLines; }
			set { m_tree.ShowLines = value; }
		}

		public bool ShowPlusMinus
		{
			get { return m_tree.ShowPlusMinus; }
			set { m_tree.ShowPlusMinus = value; }
		}

		public bool ShowRootLines
		{
			get { return m_tree.ShowRootLines; }
			set { m_tree.ShowRootLines = value; }
		}

		/// <summary>
		/// Colour of the bar between the tree and the pane area.
		/// </summary>
		public Color SplitterColor
		{
			get { return m_splitter.BackColor; }
			set { m_splitter.BackColor = value; }
		}

		/// <summary>
		/// Width of the tree, where the splitter starts.
		/// </summary>
		public int SplitterLeft
		{
			get { return m_tree.Width; }
			set { m_tree.Width = value; }
		}

		/// <summary>
		/// The top-level nodes.
		/// </summary>
		public PaneNodeCollection PaneNodes
		{
			get { return m_pane_nodes; }
		}

		public void BeginInit()
		{
			m_tree.BeginUpdate();
		}

		/// <summary>
		/// Selects the first node when none is selected yet.
		/// </summary>
		public void EndInit()
		{
			m_tree.EndUpdate();
			if (m_tree.SelectedNode == null && m_tree.Nodes.Count > 0)
			{
				m_tree.SelectedNode = m_tree.Nodes[0];
				ShowPane((PaneNode)m_tree.Nodes[0].Tag);
			}
		}

		/// <summary>
		/// Puts a pane, hidden, into the pane area; it is shown when its node is selected.
		/// </summary>
		internal void AddPane(PropertyPane pane)
		{
			pane.Visible = false;
			pane.Dock = DockStyle.Fill;
			m_pane_area.Controls.Add(pane);
		}

		private void tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (m_shown_pane != null && !m_shown_pane.ValidateChildren())
			{
				e.Cancel = true;
			}
		}

		private void tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			ShowPane((PaneNode)e.Node.Tag);
		}

		private void ShowPane(PaneNode node)
		{
			m_shown_pane = node.Pane;
			m_caption.Text = m_shown_pane.Text;
			foreach (Control pane in m_pane_area.Controls)
			{
				pane.Visible = (pane == m_shown_pane);
			}
		}
	}
}
