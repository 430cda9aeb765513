using System;
using System.Collections;
using System.Windows.Forms;

namespace PRINOLOR.xAP.Applications.Viewer.Dialogs
{
	/// <summary>
	/// Tools | Select Columns: lists every column type the scripts provide, checked when it is in
	/// the view; drag to reorder. OK builds GridViewData from the checked columns in list order.
	/// </summary>
	internal class ColumnSelector : Form
	{
		private DND_CHECKED_LISTBOX m_list = new DND_CHECKED_LISTBOX();
		private EventsListSettings m_view;

		public ColumnSelector(EventsListSettings view)
		{
			ArrayList columns = new ArrayList();
			foreach (ColumnEntry entry in ColumnClassManager.Instance)
			{
				foreach (Type type in ColumnClassManager.FindColumnsInAssembly(entry.CachedAssembly))
				{
					// A column already in the view keeps its settings, and so its width.
					ColumnSettings column = new ColumnSettings(type);
					int index = view.Columns.IndexOf(column);
					columns.Add(index >= 0 ? view.Columns[index] : column);
				}
			}
			columns.Sort(new COLUMN_DATA_COMPARER(view));
			foreach (ColumnSettings column in columns)
			{
				m_list.Items.Add(column, view.Columns.Contains(column));
			}
			m_list.Dock = DockStyle.Fill;

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Click += new EventHandler(ok_Click);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);

			Text = "Select Columns";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(m_list);
			Controls.Add(buttons);
		}

		public EventsListSettings GridViewData
		{
			get { return m_view; }
		}

		private void ok_Click(object sender, EventArgs e)
		{
			m_view = new EventsListSettings();
			foreach (ColumnSettings column in m_list.CheckedItems)
			{
				m_view.Columns.Add(column);
			}
		}
	}
}
