namespace PRINOLOR.xAP.Applications.Viewer
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using PRINOLOR.xAP.Framework;
    using PRINOLOR.xAP.Framework.Transport;
    using PRINOLOR.xAP.Framework.Message;
    using PRINOLOR.xAP.Framework.Windows;

    using Properties;
    using SYS = System;

    /// <summary>
    /// Event list that shows incoming messages, hub events and errors, and keeps every handled
    /// entry in a bounded history so the list can be rebuilt whenever a filter changes.
    /// </summary>
    class EventsListView : xAPEventsListView
    {
        xAPMessageNodeList m_history;
        MessageFilterDelegate m_devices_filter;
        MessageFilterDelegate m_class_filter;
        MessageFilterDelegate m_not_class_filter;
        bool m_refiltering;

        bool m_keepAllMessages = true;
        bool m_xAP_message_tooltips;

        EventsListSettings m_view;

        public EventsListView()
        {
            // The history is not created at design time, so any member that uses MessageHistory
            // fails inside the designer.
            if (!this.DesignMode)
                m_history = new xAPMessageNodeList(xAPEventsGridConfigOptions.MaximumMessagesToKeep);
        }

        /// <summary>
        /// Gets or sets whether xAP message tooltips will be enabled.
        /// </summary>
        /// <remarks>
        /// Not to be confused with the <see cref="xAPEventsListView.ShowItemToolTips"/> property, which is for Windows messages.
        /// </remarks>
        public bool xAPMessageTooltips
        {
            get
            {
                return m_xAP_message_tooltips;
            }
            set
            {
                m_xAP_message_tooltips = value;
                // Both flags are set together, so enabling message tooltips also turns on the
                // list's own tooltip display.
                this.ShowItemToolTips = value;
            }
        }

        /// <summary>
        /// Gets a list of all messages that have been handled by this view.
        /// </summary>
        public xAPMessageNodeList MessageHistory { get { return m_history; } }

        /// <summary>
        /// Gets or sets a flag to control whether messages that do not pass the current filters are retained in the message history.
        /// </summary>
        public bool KeepAllMessages
        {
            get
            {
                return m_keepAllMessages;
            }
            set
            {
                m_keepAllMessages = value;
            }
        }

        /// <summary>
        /// Gets or sets the filter used to select messages for which the sender address is included in the device tree.
        /// </summary>
        /// <value>The devices filter.</value>
        public MessageFilterDelegate DevicesFilter
        {
            get
            {
                return m_devices_filter;
            }
            set
            {
                m_devices_filter = value;
            }
        }

        /// <summary>
        /// Gets or sets a filter function used to select messages whose xAP schema class matches the 
        /// class at the currently selected node in the schema tree view.
        /// </summary>
        /// <value>The Type of message to include, as a delegate.</value>
        public MessageFilterDelegate ClassFilter
        {
            get
            {
                return m_class_filter;
            }
            set
            {
                m_class_filter = value;
            }
        }
        /// <summary>
        /// Gets or sets a filter used to select messages whose xAP schema class does not match the
        /// class in the schema tree view. 
        /// </summary>
        /// <value>The negative.</value>
        public MessageFilterDelegate NotClassFilter
        {
            get
            {
                return m_not_class_filter;
            }
            set
            {
                m_not_class_filter = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the view is in the process of re-filtering its content.
        /// </summary>
        /// <value>
        /// <c>true</c> if [reapplying filter to messages]; otherwise, <c>false</c>.
        /// </value>
        bool ReapplyingFilterToMessages
        {
            get { return m_refiltering; }
            set { m_refiltering = value; }
        }

        /// <summary>
        /// Gets or sets the object managing the layout of columns in the grid view.
        /// </summary>
        /// <remarks>
        /// To use a new <see cref="EventsListSettings"/> object, create the column templates, create a new object, then
        /// assign the column templates and the new object separately. The separation is so that user changes to the view are
        /// not picked up by the template definitions of the columns.
        /// <para>
        /// e.g.:
        /// view.GridViewData.ColumnTemplates = new ColumnTemplatesCollection();
        /// view.GridViewData.Columns = null;
        /// view.GridViewData.Columns = new ColumnInfoCollection(); // uses the ctor which uses the ColumnTemplatesCollection
        /// </para>
        /// </remarks>
        public EventsListSettings GridViewData
        {
            get { return m_view; }
            // Assigning a settings object rebuilds the columns and re-applies the saved checkbox
            // and tooltip choices, then refills the list from the history. Assigning null leaves
            // the current columns in place.
            set
            {
                m_view = value;
                if (m_view != null)
                {
                    m_view.CreateColumns(this);
                    this.CheckBoxes = Settings.Default.MessageTagging;
                    this.ShowItemToolTips = Settings.Default.ShowMessageTooltips;
                    this.RefilterMessages();
                }
            }
        }

        /// <summary>
        /// Creates the columns for this list. Since this list is based on a user-configured list of columns defined on startup, this
        /// function does nothing.
        /// </summary>
        protected override void CreateColumns()
        {

        }

        /// <summary>
        /// The base class calls this when the main form's layout changes. This list's layout does NOT change independently of
        /// the main form, so this function does nothing.
        /// </summary>
        protected override void SaveWindowPosition()
        {
        }

        /// <summary>
        /// Adds a received message to the view if it passes the filters, and records it in the
        /// history.
        /// </summary>
        protected override void OnMessageReceived(xAPMessageNode tag)
        {
            // With no columns there is nowhere to show the message, so it is not recorded in the
            // history either.
            if (this.Columns.Count == 0)
                return; // probably the main window is about to close
            if (GridViewData == null)
                return; // view was never set up
            // All three filter delegates are called without a null check, so DevicesFilter,
            // ClassFilter and NotClassFilter must all be assigned before the first message
            // arrives. A message is shown only if every filter accepts it.
            bool pass_filter = (DevicesFilter(tag.Message) && ClassFilter(tag.Message) && NotClassFilter(tag.Message));
            if (pass_filter)
            {
                ListViewItem item = this.CreateListItem(tag);
                if (item != null)
                    this.AddNewItemToList(item);
            }
            // A message that fails the filters is still kept when KeepAllMessages is set, so a
            // later refilter can bring it back into view.
            if (pass_filter || this.KeepAllMessages)
            {
                lock (MessageHistory.SyncRoot)
                {
                    // Track messages regardless of whether they pass the filter.
                    MessageHistory.AddLast(tag);

                    // To help avoid possible memory issues, remove first message if the max size has been reached.
                    if (xAPEventsGridConfigOptions.UnlimitedMessagesToKeep == false)
                    {
                        int max = xAPEventsGridConfigOptions.MaximumMessagesToKeep;
                        // The history is trimmed from the oldest end until it is back at the
                        // limit. For example, with a maximum of 5000, adding the 5001st message
                        // removes one entry.
                        while(MessageHistory.Count > max)
                            DequeueMessageAndRemoveFromView();
                    }
                }
            }
        }

        /// <summary>
        /// Invalid messages bypass the filters and the history size limit, and are always shown and
        /// recorded.
        /// </summary>
        protected override void OnInvalidMessage(xAPInvalidMessageEventArgs event_args)
        {
            xAPMessageNode node = new xAPMessageNode(event_args, event_args.From);
            ListViewItem item = this.CreateListItem(node);
            this.AddNewItemToList(item);
            lock (MessageHistory.SyncRoot)
            {
                // Track messages regardless of whether they pass the filter.
                MessageHistory.AddLast(node);
            }
        }

        protected override void OnUnknownMessageReceived(xAPUnknownMessageEventArgs event_args)
        {
            xAPMessageNode node = new xAPMessageNode(event_args, event_args.From);
            ListViewItem item = this.CreateListItem(node);
            this.AddNewItemToList(item);
            lock (MessageHistory.SyncRoot)
            {
                // Track messages regardless of whether they pass the filter.
                MessageHistory.AddLast(node);
            }
        }

        protected override void OnListenerError(xAPListenerErrorEventArgs event_args)
        {
            xAPMessageNode node = new xAPMessageNode(event_args, event_args.From);
            ListViewItem item = this.CreateListItem(node);
            this.AddNewItemToList(item);
            lock (MessageHistory.SyncRoot)
            {
                // Track messages regardless of whether they pass the filter.
                MessageHistory.AddLast(node);
            }
        }

        /// <summary>
        /// Hub events are shown only. They never enter the history, so a refilter drops them from
        /// the view.
        /// </summary>
        protected override void OnHubClientConnection(xAPHubConnectionEventArgs event_args)
        {
            string msg = "Hub client connection from " + event_args.Heartbeat.Source.LogicalName + " at " + event_args.From.ToString();
            ListViewItem item = new ListViewItem(msg, "Connected.ico");
            item.ToolTipText = msg;
            this.AddNewItemToList(item);
        }

        /// <summary>
        /// Called when the heartbeat of an already known hub has been received.
        /// </summary>
        /// <param name="event_args">The event args.</param>
        protected override void OnHubClientRenewed(xAPHubConnectionEventArgs event_args)
        {
            string msg = "Hub client renewal from " + event_args.Heartbeat.Source.LogicalName + " at " + event_args.From.ToString();
            ListViewItem item = new ListViewItem(msg, "Connected.ico");
            item.ToolTipText = msg;
            this.AddNewItemToList(item);
        }

        protected override void OnHubClientDisconnected(xAPHubDisconnectionEventArgs event_args)
        {
            string msg = "Hub client disconnect " + event_args.From.ToString();
            ListViewItem item = new ListViewItem(msg, "Disconnected.ico");
            item.ToolTipText = msg;
            this.AddNewItemToList(item);
        }

        /// <summary>
        /// Called when a hub client has not responded for too long and is consider disconnected.
        /// </summary>
        /// <param name="event_args">The xAPHubClientNotRespondingEventArgs instance containing the event data.</param>
        protected override void OnHubClientNotResponding(xAPHubClientNotRespondingEventArgs event_args)
        {
            string msg = "Hub client inactive " + event_args.Heartbeat.Source.LogicalName;
            ListViewItem item = new ListViewItem(msg, "Disconnected.ico");
            item.ToolTipText = msg;
            this.AddNewItemToList(item);
        }

        protected override void OnHubHeartbeatReceived(xAPMessageEventArgs event_args)
        {
            string msg = "Hub heartbeat";
            ListViewItem item = new ListViewItem(msg, "HBEcho.ico");
            item.ToolTipText = msg;
            this.AddNewItemToList(item);
        }

        /// <summary>
        /// Returns null for a message when the column settings produce no row, and for any node
        /// data type not handled below. Callers adding the result must allow for that.
        /// </summary>
        protected ListViewItem CreateListItem(xAPMessageNode tag)
        {
            ListViewItem item = null;

            if (tag.IsMessage)
            {
                string image = tag.Message.IsHeartbeat() ? "xap-hb.png" : "xap.png";

                // Tag, check state and tooltip are set after the columns are built, because the
                // tooltip text is built from the finished row.
                item = this.GridViewData.CreateListViewItem(tag);
                if (item != null)
                {
                    item.ImageKey = image;
                    item.Tag = tag;
                    item.Checked = tag.Flagged;
                    item.ToolTipText = ToStringItem(item, true);
                }
            }
            else if (tag.Data is xAPInvalidMessageEventArgs)
            {
                xAPInvalidMessageEventArgs data = tag.Data as xAPInvalidMessageEventArgs;

                item = new ListViewItem("Invalid message", "ExclamationMark.ico");

                // Sub-item order is timestamp first, then sender address. An empty string keeps
                // the same number of columns when the sender is unknown.
                item.SubItems.Add(selmeLorFormatting.TimeStampToString(data.TimeStamp));

                if (data.From != null)
                    item.SubItems.Add(data.From.ToString());
                else
                    item.SubItems.Add(string.Empty);

                item.Tag = tag;
            }
            else if (tag.Data is xAPUnknownMessageEventArgs)
            {
                xAPUnknownMessageEventArgs data = tag.Data as xAPUnknownMessageEventArgs;

                item = new ListViewItem("Unrecognised message", "ExclamationMark.ico");

                item.SubItems.Add(selmeLorFormatting.TimeStampToString(data.TimeStamp));

                if (data.From != null)
                    item.SubItems.Add(data.From.ToString());
                else
                    item.SubItems.Add(string.Empty);

                item.Tag = tag;

            }
            else if (tag.Data is xAPListenerErrorEventArgs)
            {
                xAPListenerErrorEventArgs data = tag.Data as xAPListenerErrorEventArgs;

                item = new ListViewItem("Listener error", "ExclamationMark.ico");

                item.SubItems.Add(selmeLorFormatting.TimeStampToString(data.TimeStamp));

                if (data.From != null)
                    item.SubItems.Add(data.From.ToString());
                else
                    item.SubItems.Add(string.Empty);

                item.Tag = tag;
            }
            return item;
        }

        /// <summary>
        /// Required for LedDisplayView.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override ListViewItem AddToListAndMaintainMaxSize(ListViewItem item)
        {
            // Always returns null, and no size limit is applied to the visible rows here. Trimming
            // is done against the history in OnMessageReceived.
            this.Items.Add(item);
            // Auto-scrolls to the new row only while nothing is selected, so new messages do not
            // pull the view away from a row the user is looking at.
            if (this.SelectedItems.Count == 0)
                item.EnsureVisible();
            return null;
        }

        /// <summary>
        /// Removes the oldest history entry. Hub event rows at the top hold no node and are older
        /// than it, so they go first. The top list row is then removed with it only when that row
        /// holds the same node object, because filtering can leave the first row belonging to a
        /// later message.
        /// </summary>
        void DequeueMessageAndRemoveFromView()
        {
            while (this.Items.Count > 0 && this.Items[0].Tag == null)
                this.Items.RemoveAt(0);
            if (this.Items.Count > 0)
            {
                // Verify that the first item in the view is also the first item in the queue.
                xAPMessageNode view_node = this.Items[0].Tag as xAPMessageNode;
                xAPMessageNode first = this.MessageHistory.First.Value;

                // The comparison is by reference, since two separate nodes can hold equal content.
                if(view_node != null && first != null && object.ReferenceEquals(view_node, first))
                {
                    this.Items.RemoveAt(0);
                }
            }
            // This runs even when no row was removed, so the history always shrinks by exactly one
            // entry. The history must not be empty here, because First.Value is read above.
            this.MessageHistory.RemoveFirst();
        }


        # region Tree node event handlers
        /// <summary>
        /// Handles the AfterCheck event of the xAPNetMessageView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        public void NodeSettingFiltersChanged(object sender, TreeViewEventArgs e)
        {
            // The selection is cleared first because the selected rows are discarded by the
            // rebuild.
            this.SelectedItems.Clear();
            this.RefilterMessages();
        }

        public void RefilterMessages()
        {
            Cursor original_cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            this.BeginUpdate();
            this.OnMessageBarOutput("Rebuilding message list...");
            // The visible list is cleared and rebuilt from the history, so any row not backed by a
            // history node is lost here, including hub connection and heartbeat rows.
            this.Items.Clear();
            try
            {
                lock (MessageHistory.SyncRoot)
                {
                    int count = MessageHistory.Count;
                    int i = 0;
                    int pc = 0;
                    int this_pc = 0;
                    // Progress is reported in 5% steps for fewer than 10,000 entries and in 1%
                    // steps above that. For example, with 20,000 entries the bar updates at 200,
                    // 400 and so on.
                    int percentage_steps = (count < 10000) ? 5 : 1; // Assume that 10,000 is likely to be similar to a day of heavy use.
                    foreach (xAPMessageNode tag in MessageHistory)
                    {
                        // Real messages must pass all three filters. Non-message entries such as
                        // invalid or unrecognised messages and listener errors are always
                        // re-added, whatever the filters say.
                        if (tag.IsMessage && (DevicesFilter(tag.Message) && ClassFilter(tag.Message) && NotClassFilter(tag.Message)))
                        {
                            ListViewItem item = this.CreateListItem(tag);
                            if (item != null)
                                Items.Add(item);
                        }
                        if (tag.IsMessage == false)
                        {
                            ListViewItem item = this.CreateListItem(tag);
                            if (item != null)
                                Items.Add(item);
                        }
                        ++i;
                        // For 1000 entries or fewer the rebuild is fast enough that no percentage
                        // is shown.
                        if (count > 1000)
                        {
                            // Integer percentage of entries processed. For example, i = 2500 of
                            // count = 5000 gives 50.
                            pc = 100 * i / count;
                            if (pc - this_pc >= percentage_steps)
                            {
                                this.OnMessageBarOutput("Rebuilding message list...(" + pc.ToString() + "%)");
                                this_pc = pc;
                            }
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = original_cursor;
                this.OnMessageBarOutput(string.Empty);
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Handles the AfterSelect event of the xAPNetMessageView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewEventArgs"/> instance containing the event data.</param>
        public void SelectedDeviceChanged(object sender, TreeViewEventArgs e)
        {
            this.RefilterMessages();
        }
        #endregion


        /// <summary>
        /// Handler for device (and any string) removal. Removes all messages that:
        /// 1. belong to the device being removed
        /// 2. are heartbeats that generated the new device node.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DeviceRemoved(object sender, TreeViewEventArgs e)
        {
            Cursor original_cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                lock (MessageHistory.SyncRoot)
                {
                    // Assumes the removed node belongs to a DevicesTreeView. The cast throws for
                    // any other tree.
                    DevicesTreeView tv = (DevicesTreeView)e.Node.TreeView;
                    // Matches are collected first and removed afterwards, because removing while
                    // enumerating the history would invalidate the enumerator.
                    List<xAPMessageNode> removals = new List<xAPMessageNode>();

                    // Identify messages that come from the removed device.
                    foreach (xAPMessageNode msg_node in MessageHistory)
                    {
                        if (msg_node.IsMessage)
                        {
                            if (tv.IsMessageOwnedBySpecifiedNode(msg_node.Message, e.Node))
                                removals.Add(msg_node);
                        }
                    }

                    // Remove them from the history.
                    foreach (xAPMessageNode msg_node in removals)
                    {
                        MessageHistory.Remove(msg_node);
                    }
                }
            }
            finally
            {
                Cursor.Current = original_cursor;
            }
        }

        /// <summary>
        /// Determines whether the event log contains messages sent from the specified source address.
        /// </summary>
        /// <param name="address">The source address.</param>
        /// <returns>
        /// <c>true</c> if the event log contains messages with the specified source LogicalName, <c>false</c> if not.
        /// </returns>
        public bool ContainsMessagesFrom(xAPAddressBase address, xAPHeaderUID uid, int port)
        {
            Cursor original_cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            bool any_matching_messages = false;
            try
            {
                lock (MessageHistory.SyncRoot)
                {
                    foreach (xAPMessageNode tag in MessageHistory)
                    {
                        // Stops at the first match, so the search cost depends on how early a
                        // matching message appears.
                        if (tag.CompareLogicalAddressWith(address, uid, port))
                        {
                            any_matching_messages = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = original_cursor;
            }
            return any_matching_messages;
        }


        /// <summary>
        /// Deletes any selected messages from both the view and the history.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public override void DeleteSelections(object sender, System.EventArgs e)
        {
            Cursor original_cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            this.BeginUpdate();
            try
            {
                lock (MessageHistory.SyncRoot)
                {
                    foreach (ListViewItem item in this.SelectedItems)
                    {
                        xAPMessageNode node = (xAPMessageNode)item.Tag;
                        this.MessageHistory.Remove(node);
                        // The Tag is cleared before the row is removed, so that any check event
                        // raised during removal finds no node to flag.
                        item.Tag = null;
                        this.Items.Remove(item);
                    }
                }
            }
            finally
            {
                Cursor.Current = original_cursor;
            }
            this.EndUpdate();
        }

        public void ToggleSelectionsFlag()
        {
            Cursor original_cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            this.BeginUpdate();
            try
            {
                lock (MessageHistory.SyncRoot)
                {
                    foreach (ListViewItem item in this.SelectedItems)
                    {
                        xAPMessageNode node = (xAPMessageNode)item.Tag;
                        if (node != null)
                            MessageHistory.ToggleFlag(node);
                    }
                }
            }
            finally
            {
                Cursor.Current = original_cursor;
            }
            this.EndUpdate();
        }

        public void FlagSelections(bool flagged)
        {
            Cursor original_cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            this.BeginUpdate();
            try
            {
                lock (MessageHistory.SyncRoot)
                {
                    foreach (ListViewItem item in this.SelectedItems)
                    {
                        xAPMessageNode node = (xAPMessageNode)item.Tag;
                        if (node != null)
                            MessageHistory.FlagEvent(node, flagged);
                    }
                }
            }
            finally
            {
                Cursor.Current = original_cursor;
            }
            this.EndUpdate();
        }

        /// <summary>
        /// Gets a <see cref="SELECTIONS_FLAGGED"/> value to indicate whether all, some or none of the currently selected items
        /// have been flagged.
        /// </summary>
        public SELECTIONS_FLAGGED AreSelectionsFlagged()
        {
            SELECTIONS_FLAGGED result = SELECTIONS_FLAGGED.NONE_FLAGGED;
            bool any_unflagged = false;
            lock (MessageHistory.SyncRoot)
            {
                foreach (ListViewItem item in this.SelectedItems)
                {
                    // Hub event rows carry no message node as their Tag and cannot be flagged,
                    // so they are left out.
                    xAPMessageNode node = (xAPMessageNode)item.Tag;
                    if (node == null)
                        continue;
                    if (node.Flagged)
                    {
                        // Once the result is SOME_FLAGGED it never changes back, because neither
                        // branch leaves that state.
                        if (result == SELECTIONS_FLAGGED.NONE_FLAGGED)
                            result = any_unflagged ? SELECTIONS_FLAGGED.SOME_FLAGGED : SELECTIONS_FLAGGED.ALL_FLAGGED;
                    }
                    else
                    {
                        any_unflagged = true;
                        if (result == SELECTIONS_FLAGGED.ALL_FLAGGED)
                            result = SELECTIONS_FLAGGED.SOME_FLAGGED;
                    }
                }
            }
            return result;
        }

        public override void DeleteAllItems(object sender, System.EventArgs e)
        {
            Cursor original_cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                lock (MessageHistory.SyncRoot)
                {
                    MessageHistory.Clear();
                    // The history and the view are cleared under the same lock, so a message
                    // arriving on another thread cannot land in one but not the other.
                    base.DeleteAllItems(sender, e);
                }
            }
            finally
            {
                Cursor.Current = original_cursor;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.ListView.ItemCheck"></see> event.
        /// </summary>
        /// <param name="ice">An <see cref="T:System.Windows.Forms.ItemCheckEventArgs"></see> that contains the event data.</param>
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            // The index is range-checked because the check event can refer to a row that has just
            // been removed or that is still being added.
            if (ice.Index >= 0 && ice.Index < this.Items.Count)
            {
                ListViewItem item = this.Items[ice.Index];
                // Rows without a node, such as hub event rows or rows already deleted by
                // DeleteSelections, have no history entry to flag.
                if (item.Tag != null)
                {
                    xAPMessageNode tag = (xAPMessageNode)item.Tag;
                    MessageHistory.FlagEvent(tag, (ice.NewValue == CheckState.Checked));
                }
            }
        }
    }
}
