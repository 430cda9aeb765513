using System;
using System.Linq;
using System.Windows.Forms;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// File | Save: asks whether to save all messages, the selected ones, or those in the current
	/// (device or filter narrowed) view. Options that would save nothing different are disabled.
	/// </summary>
	internal class ChooseSaveItemsDialog : Form
	{
		public enum SaveOption { All, Selection, Device, Cancel }

		private RadioButton m_all = new RadioButton();
		private RadioButton m_selection = new RadioButton();
		private RadioButton m_device = new RadioButton();

		public ChooseSaveItemsDialog(IWorkerMainForm main_form)
		{
			m_all.Text = "All messages";
			m_all.Checked = true;
			m_selection.Text = "Selected messages";
			m_selection.Enabled = HasSelection(main_form);
			m_device.Text = "Messages in the current view";
			m_device.Enabled = IsViewNarrowed(main_form);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;

			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.FlowDirection = FlowDirection.TopDown;
			panel.Dock = DockStyle.Fill;
			panel.Controls.AddRange(new Control[] { m_all, m_selection, m_device, ok, cancel });
			foreach (Control control in panel.Controls)
			{
				control.Width = 200;
			}

			Text = "Save Messages";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(220, 160);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(panel);
		}

		public SaveOption SelectedOption
		{
			get
			{
				if (m_selection.Checked) return SaveOption.Selection;
				if (m_device.Checked) return SaveOption.Device;
				return SaveOption.All;
			}
		}

		public static bool AreThereAnyOptionsOtherThanAllEvents(IWorkerMainForm main_form)
		{
			return HasSelection(main_form) || IsViewNarrowed(main_form);
		}

		private static bool HasSelection(IWorkerMainForm main_form)
		{
			return main_form.EventsGrid.SelectedItems.Count > 0;
		}

		/// <summary>
		/// True when the grid shows fewer rows than the history holds. Only rows holding a message
		/// count: hub event rows (no Tag) are never in the history.
		/// </summary>
		private static bool IsViewNarrowed(IWorkerMainForm main_form)
		{
			return main_form.EventsGrid.Items.Cast<ListViewItem>().Count(i => i.Tag != null) < main_form.EventsGrid.MessageHistory.Count;
		}
	}
}
