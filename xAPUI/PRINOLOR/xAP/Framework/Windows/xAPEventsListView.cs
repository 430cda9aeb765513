/*
 * Shows xAP traffic and hub events as rows in a details-mode Windows Forms list, and leaves the
 * row-building to subclasses. A listener is wired to the view through the cached delegates exposed
 * by the *Delg properties. Each private handler checks a display option in
 * xAPEventsGridConfigOptions, then calls an abstract On… hook. Any exception from a hook is sent
 * to the message bar instead of being thrown. Selection changes are collected and handled later,
 * on idle, and pinned MessageView windows follow the first selected row. Copy, cut, delete, resend
 * and a right-click context menu work on the selected rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using System.Windows.Forms.Design;
using System.Drawing;

namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// Subclasses must implement the nine On… hooks at the end of the class; these decide how each
    /// event becomes a ListViewItem.
    /// </summary>
    public abstract class xAPEventsListView : ListView
    {
        #region Private Members
        /// <summary>
        /// Estimated characters per message, used only to pre-size the copy buffer: 4 selected rows
        /// start with a capacity of 2000.
        /// </summary>
        private const int estAvgMsgLength = 500;

        private const string CONFIG_SECTION = "xAPEventsListView";

        /// <summary>
        /// Each handler is wrapped once and stored, so a listener can later unsubscribe using the
        /// same delegate instance it subscribed with.
        /// </summary>
        private xAPHubListener.HubConnectionHandler delgHubClientConnection;
        private xAPHubListener.HubDisconnectionHandler delgHubClientDisconnected;
        private xAPHubListener.HubClientNotRespondingHandler delgHubClientNotResponding;
        private xAPHubListener.HubConnectionHandler delgHubClientRenewed;
        private xAPListener.MessageReceivedHandler delgHubHeartbeatReceived;
        private xAPListener.MessageReceivedHandler delgMessageReceived;
        /// <summary>
        /// Wraps the same MessageReceived method as delgMessageReceived, so filtered and unfiltered
        /// feeds pass through identical display checks.
        /// </summary>
        private xAPListener.MessageReceivedHandler delgUnfilteredMessageReceived;
        private xAPListener.UnknownMessageHandler delgUnknownMessage;
        private xAPListener.ListenerErrorHandler delgListenerError;
        private xAPListener.InvalidMessageHandler delgInvalidMessage;

        /// <summary>
        /// Open MessageView windows; HandleItemActivate adds entries and preview_Closed removes
        /// them, so the list holds only windows not yet closed.
        /// </summary>
        private List<MessageView> m_viewWindows;
        /// <summary>
        /// Set on every index change and cleared by OnSelectionChanged; lets OnIdle handle a burst
        /// of changes once.
        /// </summary>
        private bool m_selection_changed;

        private bool m_hide_from_column;
        #endregion

        public ContextMenuStrip contextMenuBarMessage;
        public ContextMenuStrip contextMenuBarWhiteSpace;

        /// <summary>
        /// InitializeComponent must run first because it creates listViewImageList, which is
        /// assigned as SmallImageList at the end.
        /// </summary>
        public xAPEventsListView()
        {
            InitializeComponent();

            // Setup delegates
            //
            delgHubClientConnection = new xAPHubListener.HubConnectionHandler(HubClientConnection);
            delgHubClientDisconnected = new xAPHubListener.HubDisconnectionHandler(HubClientDisconnected);
            delgHubClientNotResponding = new xAPHubListener.HubClientNotRespondingHandler(HubClientNotResponding);
            delgHubClientRenewed = new xAPHubListener.HubConnectionHandler(HubClientRenewed);
            delgHubHeartbeatReceived = new xAPListener.MessageReceivedHandler(HubHeartbeatReceived);
            delgMessageReceived = new xAPListener.MessageReceivedHandler(MessageReceived);
            delgUnfilteredMessageReceived = new xAPListener.MessageReceivedHandler(MessageReceived);
            delgUnknownMessage = new xAPListener.UnknownMessageHandler(UnknownMessageReceived);
            delgListenerError = new xAPListener.ListenerErrorHandler(ListenerError);
            delgInvalidMessage = new xAPListener.InvalidMessageHandler(InvalidMessage);

            m_viewWindows = new List<MessageView>();

            View = View.Details;
            LabelEdit = false;
            AllowColumnReorder = true;
            FullRowSelect = true;
            MultiSelect = true;
            Sorting = SortOrder.None;
            HideSelection = false;

            // Double buffering reduces flicker while rows are added at a high rate.
            this.DoubleBuffered = true;
            this.SmallImageList = listViewImageList;
        }

        /// <summary>
        /// Runs again whenever the control handle is recreated, so it rebuilds the columns and,
        /// through CreateColumns, empties the list each time.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Removing before adding keeps exactly one MouseDown subscription when the handle is
            // created more than once.
            MouseDown -= HandleMouseDown;
            MouseDown += HandleMouseDown;

            CreateColumns();
        }

        /// <summary>
        /// Builds five columns in a fixed order: TimeStamp, Message, From, Class, Source. Widths
        /// come from measuring sample text in the current font plus padding, so a larger font gives
        /// wider columns; Source is fixed at 190.
        /// </summary>
        protected virtual void CreateColumns()
        {
            try
            {
                Columns.Clear();
                Items.Clear();
                // Repaints the cleared control before BeginUpdate suspends drawing.
                Update();

                BeginUpdate();

                Graphics g = CreateGraphics();

                float f;
                int i;

                SizeF size = g.MeasureString("88:88:88.88 ", Font);
                f = size.Width;
                i = Convert.ToInt32(f) + 25;
                Columns.Add("TimeStamp", i, HorizontalAlignment.Left);

                size = g.MeasureString("xap-header ", Font);
                f = size.Width;
                i = Convert.ToInt32(f) + 5;
                Columns.Add("Message", i, HorizontalAlignment.Left);

                // From is measured by its own Graphics object in DetermineFromColumnWidth, so the
                // local one stays open until the Class measurement.
                i = DetermineFromColumnWidth();
                Columns.Add("From", i, HorizontalAlignment.Left);

                f = g.MeasureString("Class.Type.SubType ", Font).Width;
                g.Dispose();
                i = Convert.ToInt32(f) + 2;
                Columns.Add("Class", i, HorizontalAlignment.Left);

                i = 190;
                Columns.Add("Source", i, HorizontalAlignment.Left);

                // HideFromColumn is read only here, so changing it later has no effect until the
                // columns are rebuilt. Index 2 must remain the From column for this to hide the
                // right one.
                if (HideFromColumn)
                {
                    Columns[2].Width = 0;
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// The base handler runs first, then the SaveWindowPosition hook runs, which does nothing
        /// unless a subclass overrides it.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            SaveWindowPosition();
        }

        protected virtual void SaveWindowPosition()
        {
        }

        /// <summary>
        /// Measures a sample host-and-port string with a trailing space and adds 2 pixels, so the
        /// From column fits a typical sender endpoint.
        /// </summary>
        public int DetermineFromColumnWidth()
        {
            Graphics g = CreateGraphics();

            float f = g.MeasureString("192.168.00.000:0000 ", Font).Width;
            int i = Convert.ToInt32(f) + 2;

            g.Dispose();

            return i;
        }

        #region Properties
        /// <summary>
        /// These getters return the delegates cached in the constructor, always the same instance,
        /// for attaching to and detaching from a listener.
        /// </summary>
        public xAPHubListener.HubConnectionHandler HubClientConnectionDelg
        {
            get { return (delgHubClientConnection); }
        }

        public xAPHubListener.HubDisconnectionHandler HubClientDisconnectedDelg
        {
            get { return (delgHubClientDisconnected); }
        }

        public xAPHubListener.HubClientNotRespondingHandler HubClientNotRespondingDelg
        {
            get { return (delgHubClientNotResponding); }
        }

        public xAPHubListener.HubConnectionHandler HubClientRenewedDelg
        {
            get { return (delgHubClientRenewed); }
        }

        public xAPListener.MessageReceivedHandler HubHeartbeatReceivedDelg
        {
            get { return (delgHubHeartbeatReceived); }
        }

        public xAPListener.MessageReceivedHandler MessageReceivedDelg
        {
            get { return (delgMessageReceived); }
        }

        public xAPListener.MessageReceivedHandler UnfilteredMessageReceivedDelg
        {
            get { return (delgUnfilteredMessageReceived); }
        }

        public xAPListener.UnknownMessageHandler UnknownMessageDelg
        {
            get { return (delgUnknownMessage); }
        }

        public xAPListener.ListenerErrorHandler ListenerErrorDelg
        {
            get { return (delgListenerError); }
        }

        public xAPListener.InvalidMessageHandler InvalidMessageDelg
        {
            get { return (delgInvalidMessage); }
        }

        public bool HideFromColumn
        {
            get { return m_hide_from_column; }
            set { m_hide_from_column = value; }
        }

        bool m_restore_position = true;
        public bool RestorePosition
        {
            get { return (m_restore_position); }
            set { m_restore_position = value; }
        }
        #endregion


        #region ListView overrides
        /// <summary>
        /// Selects every row with drawing suspended, then reports the selection at once instead of
        /// waiting for OnIdle. The report runs in finally, so it happens even if a row fails to
        /// select.
        /// </summary>
        public void SelectAll()
        {
            try
            {
                BeginUpdate();

                foreach (ListViewItem item in Items)
                {
                    item.Selected = true;
                }
            }
            finally
            {
                EndUpdate();

                OnSelectionChanged();
            }
        }

        public void CopySelectedMessagesToClipboard(object sender, EventArgs e)
        {
            // The text is built by ToStringSelectedItems, so only rows tagged with an
            // xAPMessageNode are copied.
            Clipboard.SetDataObject(ToStringSelectedItems());
        }

        private MessageBarOutputHandler m_message_bar_output;
        /// <summary>
        /// Add and remove are marked Synchronized, so subscriptions made from different threads do
        /// not lose each other.
        /// </summary>
        public event MessageBarOutputHandler MessageBarOutput
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_message_bar_output += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_message_bar_output -= value; }
        }
        /// <summary>
        /// Sends status or error text to any subscriber; when no one subscribes, the text is
        /// dropped.
        /// </summary>
        protected void OnMessageBarOutput(string text)
        {
            if (m_message_bar_output != null) // if there are subscribers
            {
                m_message_bar_output(this, new xAPMessageBarEventArgs(text)); // notify
            }
        }

        public void CutSelections(object sender, EventArgs e)
        {
            // The copy must come before the delete, because deleting empties SelectedItems and
            // nothing would be left to copy.
            CopySelectedMessagesToClipboard(sender, e);

            DeleteSelections(sender, e);
        }

        public virtual void DeleteSelections(object sender, EventArgs e)
        {
            BeginUpdate();

            foreach (ListViewItem item in SelectedItems)
            {
                // Drops the row's reference to its message node before the row leaves the list.
                item.Tag = null;
                Items.Remove(item);
            }

            EndUpdate();
        }

        public virtual void DeleteAllItems(object sender, EventArgs e)
        {
            BeginUpdate();

            Items.Clear();

            EndUpdate();
        }

        /// <summary>
        /// Sends each selected message again through the application sender. Rows without a message
        /// node, rows that are not messages, and heartbeats are skipped.
        /// </summary>
        public void ResendSelectedItems(object sender, EventArgs e)
        {
            foreach (ListViewItem item in SelectedItems)
            {
                xAPMessageNode node = item.Tag as xAPMessageNode;
                if ((node != null) && (node.IsMessage) && (!node.Message.IsHeartbeat()))
                {
                    // Each send has its own try, so one failure is reported to the message bar and
                    // the remaining rows are still sent.
                    try
                    {
                        xAPSender.ApplicationSender.Send(node.Message);
                    }
                    catch (Exception ex)
                    {
                        OnMessageBarOutput(ex.Message);
                    }
                }
            }
        }
        #endregion

        #region Helpers
        internal delegate void ListViewItemHandler(ListViewItem item);

        /// <summary>
        /// Rows may be added from a non-UI thread. Invoke marshals the call to the UI thread and
        /// blocks the caller until the row is added.
        /// </summary>
        protected void AddNewItemToList(ListViewItem item)
        {
            if (InvokeRequired)
            {
                this.Invoke(
                    new ListViewItemHandler(AddNewItemToListUIThread), new object[] { item });
                return;
            }

            AddNewItemToListUIThread(item);
        }

        protected void AddNewItemToListUIThread(ListViewItem item)
        {
            AddToListAndMaintainMaxSize(item);
        }

        /// <summary>
        /// Adds the row, and returns the oldest row (index 0) when the limit is reached. The
        /// returned row is not removed here; that is left to the caller or an override. For
        /// example, with a maximum of 1000 and 1000 rows present, Items[0] is returned and the
        /// count becomes 1001.
        /// </summary>
        protected virtual ListViewItem AddToListAndMaintainMaxSize(ListViewItem item)
        {
            ListViewItem removed_item = null;

            if (!xAPEventsGridConfigOptions.UnlimitedMessagesToKeep
                && Items.Count >= xAPEventsGridConfigOptions.MaximumMessagesToKeep)
            {
                removed_item = Items[0];
            }

            Items.Add(item);

            return (removed_item);
        }
        #endregion


        #region Event Handlers from xAPListener
        /// <summary>
        /// A heartbeat is shown only if both FilterShowxAPHeartbeats and FilterShowxAPMessages are
        /// true. Any other message needs only FilterShowxAPMessages.
        /// </summary>
        private void MessageReceived(
            object sender,
            xAPMessageEventArgs event_args)
        {
            if ((event_args.Message.IsHeartbeat())
                && (!xAPEventsGridConfigOptions.FilterShowxAPHeartbeats))
            {
                return;
            }

            if (!xAPEventsGridConfigOptions.FilterShowxAPMessages)
            {
                return;
            }

            // Pairs the message with its sender address; this node becomes the row's Tag and is
            // what copy, resend and the view windows read.
            xAPMessageNode node = new xAPMessageNode(
                event_args.Message,
                event_args.From);

            try
            {
                OnMessageReceived(node);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        /// <summary>
        /// Each Filter… option here acts as an enable switch: when it is false, the event is
        /// dropped before the hook runs. Listener errors have no switch and always reach
        /// OnListenerError.
        /// </summary>
        private void UnknownMessageReceived(
            object sender,
            xAPUnknownMessageEventArgs event_args)
        {
            if (!xAPEventsGridConfigOptions.FilterUnrecognisedMessages)
            {
                return;
            }

            try
            {
                OnUnknownMessageReceived(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        private void ListenerError(
            object sender,
            xAPListenerErrorEventArgs event_args)
        {
            try
            {
                OnListenerError(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        private void InvalidMessage(
            object sender,
            xAPInvalidMessageEventArgs event_args)
        {
            if (!xAPEventsGridConfigOptions.FilterInvalidMessages)
            {
                return;
            }

            try
            {
                OnInvalidMessage(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        private void HubClientConnection(
            object sender,
            xAPHubConnectionEventArgs event_args)
        {
            if (!xAPEventsGridConfigOptions.FilterClientConnections)
            {
                return;
            }

            try
            {
                OnHubClientConnection(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        private void HubClientRenewed(
            object sender,
            xAPHubConnectionEventArgs event_args)
        {
            if (!xAPEventsGridConfigOptions.FilterClientRenewedConnection)
            {
                return;
            }

            try
            {
                OnHubClientRenewed(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        private void HubClientDisconnected(
            object sender,
            xAPHubDisconnectionEventArgs event_args)
        {
            if (!xAPEventsGridConfigOptions.FilterClientDisconnections)
            {
                return;
            }

            try
            {
                OnHubClientDisconnected(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        private void HubClientNotResponding(
            object sender,
            xAPHubClientNotRespondingEventArgs event_args)
        {
            if (!xAPEventsGridConfigOptions.FilterClientNotResponding)
            {
                return;
            }

            try
            {
                OnHubClientNotResponding(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        private void HubHeartbeatReceived(
            object sender,
            xAPMessageEventArgs event_args)
        {
            if (!xAPEventsGridConfigOptions.FilterHubHeartbeatEcho)
            {
                return;
            }

            try
            {
                OnHubHeartbeatReceived(event_args);
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }
        #endregion

        #region ToString helpers
        /// <summary>
        /// Joins the text of each selected message row, with a blank line between entries. Each
        /// entry is trimmed, so its trailing newlines do not add extra gaps.
        /// </summary>
        public string ToStringSelectedItems()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(
                SelectedItems.Count * estAvgMsgLength);

            foreach (ListViewItem item in SelectedItems)
            {
                if ((item.Tag != null) && (item.Tag is xAPMessageNode))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("\n\n");
                    }

                    sb.Append(ToStringItem(item, false).Trim());
                }
            }

            return (sb.ToString());
        }

        /// <summary>
        /// max_lines limits the lines. A tooltip keeps the first 25 lines followed by "...",
        /// so a 30-line message shows 25 lines and "...". Copying has no limit.
        /// </summary>
        public virtual string ToStringItem(ListViewItem item, bool forToolTip)
        {
            // Any message longer than x lines is chopped...
            //
            int max_lines = forToolTip ? 25 : int.MaxValue;

            #region Determine tooltip text
            // The text is chosen in order of preference: the raw text when the node holds an
            // xAPMessage, otherwise the node data's ToString(); a Tag that is not a node gives
            // Tag.ToString(); a row with no Tag gives its ToolTipText, and an empty row gives
            // empty text.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (item.Tag != null)
            {
                xAPMessageNode node = item.Tag as xAPMessageNode;
                if (node != null)
                {
                    string tooltip;
                    xAPMessage msg;
                    if (node.Data is xAPMessage)
                    {
                        msg = node.Data as xAPMessage;
                        tooltip = msg.Raw.Text;
                    }
                    else
                    {
                        tooltip = node.Data.ToString();
                    }

                    string[] toolTipLines = tooltip.Split('\n');
                    // A message with exactly max_lines lines is kept whole with no "...". Only
                    // longer ones are cut.
                    if (toolTipLines.Length > max_lines)
                    {
                        #region Chop if necessary
                        for (int n = 0; n < max_lines; ++n)
                        {
                            sb.Append(toolTipLines[n]);
                            // The newline after each kept line puts "..." on a line of its own.
                            sb.Append('\n');
                        }

                        sb.Append("...");
                        #endregion
                    }
                    else
                    {
                        sb.Append(tooltip);
                    }
                }
                else
                {
                    sb.Append(item.Tag.ToString());
                }
            }
            else if (item.ToolTipText != null && item.ToolTipText.Length > 0)
            {
                sb.Append(item.ToolTipText);
            }
            #endregion

            // Only tooltip text is trimmed here; copy text is trimmed per entry by
            // ToStringSelectedItems.
            if (forToolTip)
            {
                return (sb.ToString().Trim());
            }

            return (sb.ToString());
        }
        #endregion


        #region Selection handlers
        /// <summary>
        /// This only sets a flag, so selecting many rows at once, which raises several index
        /// events, causes one status update when OnIdle next runs.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            m_selection_changed = true;
        }

        /// <summary>
        /// Does nothing unless it is subscribed to an idle source from outside; until then,
        /// selection changes are reported only through the paths that call OnSelectionChanged
        /// directly.
        /// </summary>
        public void OnIdle(object sender, EventArgs e)
        {
            if (m_selection_changed)
            {
                OnSelectionChanged();
            }
        }

        protected void OnSelectionChanged()
        {
            // The flag is cleared first, so any further change made during this update is picked
            // up on the next idle pass.
            m_selection_changed = false;

            try
            {
                string status_message = string.Empty;

                if (SelectedItems.Count > 0)
                {
                    // Gives "1 message selected" or, for example, "3 messages selected"; with
                    // nothing selected, an empty string clears the bar.
                    status_message = string.Format(
                        "{0} message{1} selected",
                        SelectedItems.Count,
                        (SelectedItems.Count == 1 ? string.Empty : "s"));
                }

                OnMessageBarOutput(status_message);

                #region Update message views
                if (SelectedItems.Count > 0)
                {
                    // Only the first selected row is shown in pinned views. A Tag that is not an
                    // xAPMessageNode is passed on as null.
                    ListViewItem item = SelectedItems[0];
                    if (item.Tag != null)
                    {
                        foreach (MessageView view in m_viewWindows)
                        {
                            if (view.IsPinned)
                            {
                                view.ShowMessage(item.Tag as xAPMessageNode);
                            }
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        protected void TEMPORARY_TEST_FUNCTION_OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if ((contextMenuBarMessage != null) && (e.Button == System.Windows.Forms.MouseButtons.Right))
            {
                ListViewItem item = GetItemAt(e.X, e.Y);

                if (item != null)
                {
                    contextMenuBarMessage.Show(this, new Point(e.X, e.Y));
                }
                else
                {
                    contextMenuBarWhiteSpace.Show(this, new Point(e.X, e.Y));
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        // User clicks down (select row) and up in the same place...
        private void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                InvokeContextMenu(e);
            }
        }

        /// <summary>
        /// Attached in OnHandleCreated; acting on the right button's press lets the menu open and
        /// the row be selected in a single click.
        /// </summary>
        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                InvokeContextMenu(e);
            }
        }

        /// <summary>
        /// Right-clicking a row that is already selected keeps the whole selection, so menu
        /// commands act on every selected row. Right-clicking an unselected row selects only that
        /// row. Right-clicking empty space clears the selection and shows the white-space menu.
        /// Each menu is shown only if it has been assigned.
        /// </summary>
        private void InvokeContextMenu(MouseEventArgs e)
        {
            ListViewItem item = GetItemAt(e.X, e.Y);

            // Right-click over message list item selects it and shows message context menu.
            //
            if (item != null)
            {
                // right-click not over a selected item selects that
                // item and clears any other selections...
                if (!item.Selected)
                {
                    ClearSelectedItems();
                    item.Selected = true;

                    // Called directly instead of waiting for idle, so pinned views and the status
                    // bar are updated before the menu appears.
                    OnSelectionChanged();
                }

                if (contextMenuBarMessage != null)
                {
                    contextMenuBarMessage.Show(this, new Point(e.X, e.Y));
                }
            }
            // Right-click in message list white space clears message view and shows clear context menu.
            //
            else
            {
                ClearSelectedItems();

                OnSelectionChanged();

                if (contextMenuBarWhiteSpace != null)
                {
                    contextMenuBarWhiteSpace.Show(this, new Point(e.X, e.Y));
                }
            }
        }

        protected void ClearSelectedItems()
        {
            SelectedItems.Clear();
        }

        /// <summary>
        /// Each activation opens a new non-modal MessageView for the first selected row. The window
        /// is tracked so that, while pinned, it follows later selections.
        /// </summary>
        public void HandleItemActivate(object sender, EventArgs e) // user double-click on lister item to pop-up view window
        {
            try
            {
                if (SelectedItems.Count > 0)
                {
                    ListViewItem item = SelectedItems[0];
                    if (item.Tag is xAPMessageNode)
                    {
                        MessageView preview = new MessageView(item.Tag as xAPMessageNode);

                        // Subscribing to Closed before showing the window ensures it is removed
                        // from m_viewWindows when the user closes it.
                        preview.Closed += preview_Closed;
                        m_viewWindows.Add(preview);

                        preview.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                OnMessageBarOutput(ex.Message);
            }
        }

        void preview_Closed(object sender, EventArgs e)
        {
            if (sender is MessageView)
            {
                m_viewWindows.Remove(sender as MessageView);
            }
        }

        #endregion

        #region Extenders abstracts
        /// <summary>
        /// Each hook is reached only after its display option allows the event, and any exception
        /// it throws is caught and sent to the message bar.
        /// </summary>
        protected abstract void OnMessageReceived(xAPMessageNode tag);
        protected abstract void OnUnknownMessageReceived(xAPUnknownMessageEventArgs event_args);
        protected abstract void OnListenerError(xAPListenerErrorEventArgs event_args);
        protected abstract void OnInvalidMessage(xAPInvalidMessageEventArgs event_args);
        protected abstract void OnHubClientConnection(xAPHubConnectionEventArgs event_args);
        protected abstract void OnHubClientRenewed(xAPHubConnectionEventArgs event_args);
        protected abstract void OnHubClientDisconnected(xAPHubDisconnectionEventArgs event_args);
        protected abstract void OnHubClientNotResponding(xAPHubClientNotRespondingEventArgs event_args);
        protected abstract void OnHubHeartbeatReceived(xAPMessageEventArgs event_args);
        #endregion


        /// <summary>
        /// components owns the image list created in InitializeComponent, so disposing it releases
        /// the row icons.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xAPEventsListView));
            this.listViewImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // listViewImageList
            // 
            this.listViewImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("listViewImageList.ImageStream")));
            this.listViewImageList.TransparentColor = System.Drawing.Color.Magenta;
            this.listViewImageList.Images.SetKeyName(0, "Connected.ico");
            this.listViewImageList.Images.SetKeyName(1, "Disconnected.ico");
            this.listViewImageList.Images.SetKeyName(2, "Error.ico");
            this.listViewImageList.Images.SetKeyName(3, "Information.ico");
            this.listViewImageList.Images.SetKeyName(4, "ExclamationMark.ico");
            this.listViewImageList.Images.SetKeyName(5, "HBEcho.ico");
            this.listViewImageList.Images.SetKeyName(6, "xap.png");
            this.listViewImageList.Images.SetKeyName(7, "xap-hb.png");
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The icon keys are set by index 0 to 7 in InitializeComponent; subclasses choose a row's
        /// icon from this list by index or key.
        /// </summary>
        private System.Windows.Forms.ImageList listViewImageList;
        #endregion
    }
}
