/*
 * Saves the viewer's message history to a file the user picks. Save asks what to save and where,
 * then hands the choice to PerformSave. PerformSave opens the file, locks the history and picks
 * one of three writers by option. Each writer serializes a HistoryHeader holding a count, then
 * that many xAPMessageNode objects, all through one lazily built BinaryFormatter onto one shared
 * stream. The finally block closes the stream and restores the cursor.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization;
using MWA.Progress;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Windows;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for HistorySaver.
	/// </summary>
	internal class HistorySaver
	{
		public HistorySaver(IWorkerMainForm main_form)
		{
			m_main_form = main_form;
		}
		public void Save()
		{
			MWA.Progress.ProgressWindow progress_window = null;
			try
			{
				//
				// Determine the extent of the save
				//
				ChooseSaveItemsDialog.SaveOption selection = ChooseSaveItemsDialog.SaveOption.All;
				// The choice dialog appears only when options other than all events exist;
				// otherwise the whole history is saved. Dismissing the dialog without OK sets
				// Cancel, so the file dialog never opens.
				if( ChooseSaveItemsDialog.AreThereAnyOptionsOtherThanAllEvents(this.MainForm) )
				{
					ChooseSaveItemsDialog dlg = new ChooseSaveItemsDialog(this.MainForm);
					if( dlg.ShowDialog(this.MainForm.Form) == DialogResult.OK )
						selection = dlg.SelectedOption;
					else
						selection = ChooseSaveItemsDialog.SaveOption.Cancel;
				}
				
				//
				// Then do the save
				//
				if( ( selection != ChooseSaveItemsDialog.SaveOption.Cancel ) &&
					( this.MainForm.SaveHistoryDialog.ShowDialog(this.MainForm.Form) == DialogResult.OK )			)
				{
					// With a null callback, PerformSave's finally block calls no End and leaves
					// JobDetails set until the next save overwrites it.
					LoadSaveHistoryState state = new LoadSaveHistoryState(null, // The callback
						                                                this.MainForm.SaveHistoryDialog.FileName,
						                                                selection);
					PerformSave(state);
				}
			}
			catch(System.Exception ex)
			{
				if( progress_window != null )
					progress_window.End();
				MessageBox.Show(this.MainForm.Form, "Message history save failed:" + ex.Message, xAPSettings.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.MainForm.OutputMessageBarStatusMessage("");
			}
		}
		private void PerformSave(object state)
		{
			System.Windows.Forms.Cursor save = System.Windows.Forms.Cursor.Current;
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				this.JobDetails = state as LoadSaveHistoryState;

				// File.Create replaces any existing file of that name, so the user's file is
				// emptied before anything is written.
				this.Stream = System.IO.File.Create(this.JobDetails.FileName);
			
				// The history's SyncRoot stays held for all three cases, including the grid-based
				// ones. Other code that locks it therefore cannot change the history while the
				// file is written.
				lock(this.MainForm.EventsGrid.MessageHistory.SyncRoot)
				{
					// Any option other than the three listed writes nothing, leaving the new file
					// empty.
					switch(this.JobDetails.SaveItems)
					{
						case ChooseSaveItemsDialog.SaveOption.All:
							SaveEntireHistory();
							break;

						case ChooseSaveItemsDialog.SaveOption.Selection:
							SaveSelectedEvents();
							break;

						case ChooseSaveItemsDialog.SaveOption.Device:
							SaveCurrentViewEvents();
							break;

						default:
							break;
					}
					this.MainForm.OutputMessageBarStatusMessage("Message history was successfully saved.");
				}
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(this.MainForm.Form, "Message history save failed:" + ex.Message, xAPSettings.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				this.MainForm.OutputMessageBarStatusMessage("");
			}
			finally
			{
				if( this.JobDetails.Callback != null )
				{
					this.JobDetails.Callback.End();
					this.JobDetails = null;
				}

				if( this.Stream != null )
				{
					this.Stream.Close();
					this.Stream = null;
				}
			
				System.Windows.Forms.Cursor.Current = save;
			}
		}
		private void SaveEntireHistory()
		{
			HistoryHeader header = new HistoryHeader();
			// The count equals the number of nodes written after it, because every node in the
			// history is serialized.
			header.Count = this.MainForm.EventsGrid.MessageHistory.Count;
			this.Formatter.Serialize(this.Stream, header);
			int loop = 0;
			foreach(xAPMessageNode node in this.MainForm.EventsGrid.MessageHistory)
				SaveEvent(header.Count, node, ref loop);
		}
		private void SaveSelectedEvents()
		{
			HistoryHeader header = new HistoryHeader();
			// Only rows with a Tag are counted, matching the rows SaveListViewItem writes. For
			// example, five selected rows, two of them hub rows, give a count of 3 followed by
			// three nodes.
			header.Count = this.MainForm.EventsGrid.SelectedItems.Cast<ListViewItem>().Count(i => i.Tag != null);
			this.Formatter.Serialize(this.Stream, header);
			int loop = 0;
			foreach(ListViewItem item in this.MainForm.EventsGrid.SelectedItems)
				SaveListViewItem(header.Count, item, ref loop);
		}
		private void SaveCurrentViewEvents()
		{
			HistoryHeader header = new HistoryHeader();
			header.Count = this.MainForm.EventsGrid.Items.Cast<ListViewItem>().Count(i => i.Tag != null);
			this.Formatter.Serialize(this.Stream, header);		
			int loop = 0;
			foreach(ListViewItem item in this.MainForm.EventsGrid.Items)
				SaveListViewItem(header.Count, item, ref loop);
		}
		private void SaveListViewItem(int total, ListViewItem item, ref int loop)
		{
			// Message rows carry their xAPMessageNode in Tag. Hub event rows have no Tag and hold
			// no message, so they are skipped (and left out of the header's count).
			if( item.Tag == null ) return;
			xAPMessageNode tag = (xAPMessageNode)item.Tag;
			SaveEvent(total, tag, ref loop);
		}
		private void SaveEvent(int total, xAPMessageNode tag, ref int loop)
		{
			// Nodes follow the header in enumeration order on the same stream.
			this.Formatter.Serialize(this.Stream, tag);
		}
		private IWorkerMainForm MainForm
		{
			get{return m_main_form;}
		}
		private FileStream Stream
		{
			get{return m_stream;}
			set{m_stream = value;}
		}
		private LoadSaveHistoryState JobDetails
		{
			get{return m_JobDetails;}
			set{m_JobDetails = value;}
		}
		private IFormatter Formatter
		{
			get
			{
				// Built on first use and reused, so the header and every node go through the same
				// formatter.
				if( m_formatter == null )
				{
					m_formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				}
				return m_formatter;
			}
		}
		private IWorkerMainForm m_main_form;
		private FileStream m_stream;
		private LoadSaveHistoryState m_JobDetails;
		private IFormatter m_formatter;
	}
}
