/*
 * Loads a saved message history into the viewer in two stages. Load runs on the UI thread: it asks
 * for a file, reads only its HistoryHeader to check compatibility, pauses the display and clears
 * the tree and grid, then hands the file name to a thread-pool worker. The worker reopens the
 * file, reads the header again and then header.Count records, replaying each through the main
 * form's receive handlers as if it had just arrived. HistoryBinder limits which types any of these
 * reads may create.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Configuration.Install;

using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using PRINOLOR.xAP.Framework.Windows;

namespace PRINOLOR.xAP.Applications.Viewer
{
    /// <summary>
    /// Holds only the main form, which owns the open-file dialog, the listener state and the
    /// handlers that messages are replayed into.
    /// </summary>
    internal class HistoryLoader
    {
        private IWorkerMainForm m_main_form;

        public HistoryLoader(IWorkerMainForm main_form)
        {
            m_main_form = main_form;
        }

        private IWorkerMainForm MainForm
        {
            get { return m_main_form; }
        }

        public void Load()
        {
            FileStream f = null;

            try
            {
                // Nothing happens if the user cancels the dialog.
                if (this.MainForm.LoadHistoryDialog.ShowDialog(this.MainForm.Form) == DialogResult.OK)
                {
                    HistoryHeader header = null;
                    IFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new HistoryBinder();

                    f = File.OpenRead(this.MainForm.LoadHistoryDialog.FileName);
                    // The header is always the first object in the file, and every record follows
                    // it.
                    header = (HistoryHeader)formatter.Deserialize(f);

                    if (header.IsCompatible() == true)
                    {
                        // The file is closed here because the worker opens its own stream. Setting
                        // f to null keeps the finally block from closing it a second time.
                        f.Close();
                        f = null;

                        // Pausing first means messages loaded from the file and live messages are
                        // not mixed in the display.
                        if (this.MainForm.ListenerState != ViewerState.Paused)
                        {
                            this.MainForm.PauseMessageDisplay();
                        }

                        this.MainForm.ResetTreeAndGrid();

                        LoadSaveHistoryState state = new LoadSaveHistoryState(null, this.MainForm.LoadHistoryDialog.FileName);

                        // Load returns right away. Progress and the final count reach the user
                        // only through the status bar.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(LoadMessageHistoryThreadProc), state);
                    }
                    else // Message history file is for incompatible version type
                    {
                        MessageBox.Show(this.MainForm.Form, "The saved message history file is incompatible with this version of Viewer.", xAPSettings.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this.MainForm.Form, "Message history load failed:" + ex.Message, xAPSettings.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Clears any status message left over from before the failure.
                this.MainForm.OutputMessageBarStatusMessage("");
            }
            finally
            {
                if (f != null) f.Close();
            }
        }

        private void LoadMessageHistoryThreadProc(object state)
        {
            // The worker keeps its own cursor, stream and status text, so Load's locals are never
            // shared with it.
            Cursor saved = Cursor.Current;
            FileStream f = null;
            LoadSaveHistoryState load_state = null;
            string final_status = null;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                HistoryHeader header = null;
                IFormatter formatter = new BinaryFormatter();
                formatter.Binder = new HistoryBinder();
                int loaded = 0;

                load_state = state as LoadSaveHistoryState;

                // load_state comes from Load and is never null there, but a caller that passes any
                // other object would reach this line with load_state null.
                this.MainForm.OutputMessageBarStatusMessage(String.Format("Loading message history from file {0}...", load_state.FileName));

                f = File.OpenRead(load_state.FileName);
                header = (HistoryHeader)formatter.Deserialize(f);

                // If this second check fails, final_status stays null and the worker shows no
                // status message.
                if (header.IsCompatible() == true)
                {
                    // header.Count sets how many records are read. Each record is read straight
                    // after the one before it from the same stream.
                    for (int i = 0; i < header.Count; i++)
                    {
                        try
                        {
                            // A SerializationException from one record, including one that
                            // HistoryBinder throws for a type it refuses, skips only that record
                            // and the loop goes on. Such a record is not counted in loaded.
                            xAPMessageNode tag = (xAPMessageNode)formatter.Deserialize(f);
                            LoadMessageData(tag);
                            loaded++;
                            // This adds at least 5 ms per record, so a file of 5000 records takes
                            // at least 25 seconds to load.
                            Thread.Sleep(5);
                        }
                        catch (System.Runtime.Serialization.SerializationException) // We got bad data, but just ignore it and keep going
                        {
                        }
                    }

                    // Only records that were actually replayed are counted. For example, 100
                    // records with 3 refused gives "Loaded 97 messages from file."
                    final_status = String.Format("Loaded {0} messages from file.", loaded);
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing file, a bad header or a stream that ends
                // early, ends the whole load. Records replayed before it stay in the view.
                this.MainForm.OutputMessageBarStatusMessage ("Message history load failed: " + ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                if (f != null) f.Close();

                // The count is posted only after a loop that finishes, so a failure message is not
                // overwritten.
                if (final_status != null) this.MainForm.OutputMessageBarStatusMessage (final_status);

                Cursor.Current = saved;
            }
        }

        private void LoadMessageData(xAPMessageNode tag)
        {
            // Sends a record to the same handler that a live event of its type would reach. Data
            // of any other type is dropped without a word.
            if (tag.Data is xAPInvalidMessageEventArgs)
            {
                this.MainForm.InvalidMessage(this, (xAPInvalidMessageEventArgs)tag.Data);
            }
            else if (tag.Data is xAPUnknownMessageEventArgs)
            {
                this.MainForm.UnknownMessageReceived(this, (xAPUnknownMessageEventArgs)tag.Data);
            }
            else if (tag.Data is xAPListenerErrorEventArgs)
            {
                this.MainForm.ListenerError(this, (xAPListenerErrorEventArgs)tag.Data);
            }
            else if (tag.Data is xAPMessage)
            {
                // A live message arrives as event args, but a record stores the message and its
                // sender separately, so the args are rebuilt from tag.From.
                xAPMessageEventArgs args = new xAPMessageEventArgs((xAPMessage)tag.Data, tag.From);

                this.MainForm.MessageReceived(this, args);
            }
        }
    }

    /// <summary>
    /// Lets a message history file bring back only the types that a saved history holds: those of
    /// the viewer's own assemblies and the few framework types inside them. Any other type in the
    /// file stops the read with a SerializationException.
    /// </summary>
    internal class HistoryBinder : SerializationBinder
    {
        /// <summary>
        /// These names are matched exactly against Type.FullName, so only these types themselves
        /// pass, not types derived from them.
        /// </summary>
        private static readonly string[] FRAMEWORK_TYPES = { "System.Collections.DictionaryEntry",
            "System.Collections.Specialized.OrderedDictionary", "System.OrdinalComparer", "System.Net.IPAddress", "System.Net.IPEndPoint" };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The type is resolved from the name and assembly written in the file. If it cannot be
            // found, the read stops the same way as for a refused type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsHistoryType(type))
            {
                throw new SerializationException("The file holds a type that is not part of a message history: " + typeName);
            }
            return type;
        }

        private static bool IsHistoryType(Type type)
        {
            // The only generic type accepted is List<T>, and only when T passes this same test.
            // For example, List<xAPMessage> passes, but a Dictionary of history types is refused.
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) && IsHistoryType(type.GetGenericArguments()[0]);
            }
            // Any type from the assemblies of HistoryHeader, xAPMessageNode or xAPMessage passes,
            // whatever its name.
            return type.Assembly == typeof(HistoryHeader).Assembly || type.Assembly == typeof(xAPMessageNode).Assembly
                || type.Assembly == typeof(xAPMessage).Assembly || Array.IndexOf(FRAMEWORK_TYPES, type.FullName) >= 0;
        }
    }
}
