namespace PRINOLOR.xAP.Applications.Viewer
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using PRINOLOR.xAP.Framework;
	using PRINOLOR.xAP.Framework.Message;
	using PRINOLOR.xAP.Framework.Transport;
	using static PRINOLOR.xAP.Framework.Transport.xAPHubListener;
	using static PRINOLOR.xAP.Framework.Transport.xAPListener;
	using PRINOLOR.xAP.Framework.Windows;

	/// <summary>
	/// Asked during expiry with a device's source, UID and port; returning true keeps an expired
	/// device in the tree.
	/// </summary>
	public delegate bool SearchMessageHistoryForMsgsFrom(xAPAddressBase source, xAPHeaderUID uid, int port);
	/// <summary>
	/// Returns true when the message should be shown in the viewer.
	/// </summary>
	public delegate bool FilterMessage(xAPMessage msg);

	/// <summary>
	/// Tree of xAP devices with per-device message filters.
	/// </summary>
	public class DevicesTreeView : xAPAppTreeView
	{
		/// <summary>
		/// Raised with the node whose filter settings changed, or the root after a full reset.
		/// </summary>
		public event TreeViewEventHandler NodeSettingFiltersChanged;
		/// <summary>
		/// Raised once per leaf instance node just before it is removed by forgetting a device.
		/// </summary>
		public event TreeViewEventHandler DeviceRemoved;

		/* message io delegates */
		private HubConnectionHandler delgHubClientConnection;
		private HubDisconnectionHandler delgHubClientDisconnected;
		private HubClientNotRespondingHandler delgHubClientNotResponding;
		private MessageReceivedHandler delgMessageReceived;
		private SearchMessageHistoryForMsgsFrom delgSearchHistory;
		public ContextMenuStrip m_contextMenuBarTreeItem;
		public ContextMenuStrip m_contextMenuBarWhiteSpace;
		/// <summary>
		/// While false the minute timer tick does nothing, so silent devices are neither greyed out
		/// nor removed.
		/// </summary>
		protected bool m_expiryEnabled = true;
		/* clients that have not beaten their hearts in a while */
		private System.Windows.Forms.Timer m_check_devices_timer;

		protected TreeNode m_selected_node;

		/// <summary>
		/// Expired devices are checked once a minute, so a silent device can stay normal for up to
		/// a minute past its heartbeat interval.
		/// </summary>
		public DevicesTreeView(string rootNodeTitle) : base(rootNodeTitle)
		{
			/* set up delegates for message io events */
			delgHubClientConnection = new HubConnectionHandler(HubClientConnection);
			delgHubClientDisconnected = new HubDisconnectionHandler(HubClientDisconnected);
			delgHubClientNotResponding = new HubClientNotRespondingHandler(HubClientNotResponding);
			delgMessageReceived = new MessageReceivedHandler(MessageReceived);
			/* start checking for expired clients */
			m_check_devices_timer = new System.Windows.Forms.Timer();
			m_check_devices_timer.Interval = 60000;
			m_check_devices_timer.Tick += new EventHandler(CheckExpiredClientsTimer);
			m_check_devices_timer.Start();
			/* adjust width of tree, root is showing only */
			Width *= 2;
			LabelEdit = false;
			base.MouseDown += new MouseEventHandler(HandleMouseDown);
			base.AfterSelect += new TreeViewEventHandler(CacheSelectedNode);
		}

		/// <summary>
		/// Kept separately because message ownership is tested against this node, not SelectedNode.
		/// </summary>
		void CacheSelectedNode(object sender, TreeViewEventArgs e)
		{
			this.m_selected_node = e.Node;
		}

		public HubConnectionHandler HubClientConnectionDelg
		{
			get {return delgHubClientConnection;}
		}
		public HubDisconnectionHandler HubClientDisconnectedDelg
		{
			get {return delgHubClientDisconnected;}
		}
		public HubClientNotRespondingHandler HubClientNotRespondingDelg
		{
			get {return delgHubClientNotResponding;}
		}
		public MessageReceivedHandler MessageReceivedDelg
		{
			get {return delgMessageReceived;}
		}
		public SearchMessageHistoryForMsgsFrom SearchMessageHistory
		{
			get {return delgSearchHistory;}
			set {delgSearchHistory = value;}
		}
		public ContextMenuStrip TreeItemContextMenu
		{
			get {return m_contextMenuBarTreeItem;}
			set {m_contextMenuBarTreeItem = value;}
		}
		public ContextMenuStrip WhitespaceContextMenu
		{
			get {return m_contextMenuBarWhiteSpace;}
			set {m_contextMenuBarWhiteSpace = value;}
		}
		/// <summary>
		/// Turning expiry back on runs the check at once rather than waiting up to a minute for the
		/// next tick.
		/// </summary>
		public bool ExpiryEnabled
		{
			get {return m_expiryEnabled;}
			set 
			{
				/* was disabled? now enabled, manually run check timer now */
				if (!m_expiryEnabled)
				{
					if (value)
					{
						// Set before the manual check, because the check returns at once while
						// ExpiryEnabled is false.
						m_expiryEnabled = true;
						CheckExpiredClientsTimer(this, new System.EventArgs());
					}
				}
				m_expiryEnabled = value;
			}
		}

		/// <summary>
		/// Alive heartbeats refresh or add the device, stopped heartbeats expire it, and any other
		/// message adds its source. Errors go to the message bar so one bad message does not stop
		/// delivery.
		/// </summary>
		private void MessageReceived(object sender,  xAPMessageEventArgs event_args)
		{
			lock (this)
			{
				try
				{
					if (event_args.Message.IsHeartbeat())
					{
						xAPHeartbeat xhb = (xAPHeartbeat)event_args.Message.Header;
						if (xhb.IsAlive)
						{
							AnimatePumpHeartbeat(xhb);
						}
						else if (xhb.IsStopped)
						{
							ExpirexAPplication (xhb);
						}
					}
					else
					{
						AddxAPplication(event_args.Message.Header);
					}
				}
				catch (Exception e)
				{
					OnMessageBarOutput(e.Message);
				}
			}
		}

		/* hub notification that connection successful */ 
		public void HubClientConnection(object sender,  xAPHubConnectionEventArgs event_args)
		{
			lock (this)
			{
				try
				{
					AddxAPplication(event_args.Heartbeat);	/* uses port info in hb to differentiate app instance */
				}
				catch (Exception e)
				{
					OnMessageBarOutput(e.Message);
				}
			}
		}

		/* hub notification that hub thrown client off, expire it */ 
		public void HubClientDisconnected(object sender,  xAPHubDisconnectionEventArgs event_args)
		{
			lock (this)
			{
				try
				{
					ExpirexAPplication (event_args.Heartbeat);
				}
				catch (Exception e)
				{
					OnMessageBarOutput(e.Message);
				}
			}
		}

		/* hub notification that hub withdrew service from client, expire it */ 
		public void HubClientNotResponding(object sender,  xAPHubClientNotRespondingEventArgs event_args)
		{
			lock (this)
			{
				try
				{
					ExpirexAPplication(event_args.Heartbeat);
				}
				catch (Exception e)
				{
					OnMessageBarOutput(e.Message);
				}
			}
		}

		/* create new heartbeat for app for first time, else animate the currently existing heartbeat */
		private void AnimatePumpHeartbeat (xAPHeartbeat heartbeat)
		{
			// Adds the device on its first heartbeat; replacing ExtraTag restarts the pump image
			// for this beat.
			TreeNode tn = AddxAPplication(heartbeat);
			DeviceTag c_tag = (DeviceTag)tn.Tag;
			c_tag.ExtraTag = new ANIMATE_HEARTBEAT_TIMER(tn);
		}

		/* expire the 1st leaf node referring to the app @header */
		private void ExpirexAPplication (xAPHeaderBase header)
		{
			int port = 0;
			if (header is xAPHeartbeat)
			{
				xAPHeartbeat heartbeat = (xAPHeartbeat)header;
				port = heartbeat.Port;
				if (port < 0)
				{
					port = 0;
				}
			}
			TreeNode node = FindxAPplication(header.Source, header.UID, port);
			if ( (null != node) && (null != node.Tag))
			{
				DeviceTag device_tag = (DeviceTag)node.Tag;
				/* call behind the scenes expire now so that the tag is called with tree lock held */
				device_tag.ForciblyExpireNow();
			}
			if ( null != node)
			{
				ExpireDeviceNode(node);
			}
		}



		/* if the node does not refresh its heartbeat every period it will be timer expired and removed */
		private void CheckExpiredClientsTimer(object myObject, EventArgs myEventArgs)
		{
			if (ExpiryEnabled)
			{
				ArrayList expired_nodes = new ArrayList();
				// When set, an expired device whose messages remain in history is greyed out but
				// kept in the tree.
				bool persistTillLastMessage = PRINOLOR.xAP.Applications.Viewer.Properties.Settings.Default.PersistDeviceWhileMessagesInHistory;

				lock (this)
				{
					foreach (TreeNode child in m_root_node.Nodes)
					{
						CheckExpiredClients(child, expired_nodes, persistTillLastMessage);
					}
				
					foreach (TreeNode n in expired_nodes)
					{
						if (null != n.Tag)
						{
							DeviceTag device_tag = (DeviceTag)n.Tag;
							RemovexAPplication(device_tag.Address, device_tag.UID, device_tag.Port);
						}
					}
				}
			}
		}


		/* look for clients in nodes */
		private void CheckExpiredClients (TreeNode node, ArrayList expired, bool persistTillLastMessage)
		{
			if (IsLeafInstanceNode(node))
			{
				if (HasExpired(node))
				{
					ExpireDeviceNode(node);
					if ((null != SearchMessageHistory) && (null != node.Tag))
					{
						DeviceTag device_tag = (DeviceTag)node.Tag;
						if (persistTillLastMessage && SearchMessageHistory(device_tag.Address, device_tag.UID, device_tag.Port))
						{
							return;	/* messages exists in history for device, do not remove from tree */
						}
						expired.Add(node);
					}
				}
			}
			else
			{
				/* just another node with children to examine for client leaf nodes */
				foreach (TreeNode n in node.Nodes)
				{
					CheckExpiredClients(n, expired, persistTillLastMessage);
				}
			}
		}

		/* mark a node that has been deemed as expired */
		private void ExpireDeviceNode (TreeNode node)
		{
			TreeNode expire_node = node;	/* highest parent node all of whose children are expired also */
			for (TreeNode parent = node.Parent; (null != parent) && (parent != m_root_node); parent = parent.Parent)
			{
				if (!AreAllChildNodesExpired(parent))
				{
					break;
				}
				expire_node = parent;
			}
			OnClientNodeExpired (expire_node);		
		}

		/* true when all child nodes expired */
		private bool AreAllChildNodesExpired (TreeNode node)
		{
			if (IsLeafInstanceNode(node))
			{
				return HasExpired(node);
			}
			else if (node.Nodes.Count == 0)
			{
				return false;
			}
			foreach (TreeNode child in node.Nodes)
			{
				if (!AreAllChildNodesExpired(child))
				{
					return false;
				}
			}
			return true;
		}
	
		/* event for a client that has expired */
		protected virtual void OnClientNodeExpired (TreeNode node)
		{
			if (null == node)
			{
				return;
			}
			node.ForeColor = SystemColors.GrayText;
			foreach (TreeNode n in node.Nodes)
			{
				OnClientNodeExpired (n);
			}
		}

		/* event for a client that has been refreshed after expiry */
		protected virtual void OnClientNodeRefreshed (TreeNode node)
		{
			if (null == node)
			{
				return;
			}
			if (node.ForeColor != ForeColor)
			{
				node.ForeColor = ForeColor;
				foreach (TreeNode n in node.Nodes)
				{
					OnClientNodeRefreshed(n);
				}
			}
		}

		/// <summary>
		/// Ancestors are restored as well, since one live instance means no ancestor can be fully
		/// expired.
		/// </summary>
		protected override void RefreshLeafInstanceNode (TreeNode device_node, int port, int interval)
		{
			base.RefreshLeafInstanceNode (device_node, port, interval);
			OnClientNodeRefreshed(device_node);
			for (TreeNode parent = device_node.Parent; (null != parent) && (parent != m_root_node); parent = parent.Parent)
			{
				if (parent.ForeColor != ForeColor)
				{
					parent.ForeColor = ForeColor;
				}
			}
		}


		/// <summary>
		/// Override to determine what action to perform when the mouse has right-clicked on an item in the tree
		/// </summary>
		/// <param name="e"></param>
		private void HandleMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				InvokeContextMenu(e);
			}
		}

		private void HandleMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				InvokeContextMenu(e);
			}
		}

		/// <summary>
		/// A right click on a node selects it and shows the item menu; on empty space the selection
		/// is cleared and the whitespace menu shown instead.
		/// </summary>
		private void InvokeContextMenu(MouseEventArgs e)
		{
			TreeNode selected_node = GetNodeAt(e.X, e.Y);
			if (null == selected_node)
			{
				selected_node = SelectedNode;
			}
			else
			{
				SelectedNode = selected_node;
				Update();
			}
			if (null != selected_node)
			{
				if (null != TreeItemContextMenu)
				{
					TreeItemContextMenu.Show(this, new Point(e.X, e.Y));
				}
			}
			else
			{
				SelectedNode = null;
				if (null != WhitespaceContextMenu)
				{
					WhitespaceContextMenu.Show(this, new Point(e.X, e.Y));
				}
			}
		}


		/// <summary>
		/// Check if message should be shown in viewer according to the the filters set on the message's generating device
		/// </summary>
		/// <param name="msg"></param>
		/// <returns></returns>
		public bool DeviceFilter(xAPMessage msg)
		{
			bool filter_result = false;
			try
			{
				xAPAddressBase source = msg.Header.Source;
				xAPTargetAddress target = msg.Header.Target;
				xAPHeaderUID uid = msg.Header.UID;
				int port = 0;
				bool heartbeat = msg.IsHeartbeat();
				if (heartbeat)
				{
					xAPHeartbeat hb = (xAPHeartbeat)msg.Header;
					port = hb.Port;
					if (port < 0)
					{
						port = 0;
					}
				}
				TreeNode node = FindxAPplication(source, uid, port);
				if (null == node)
				{
					filter_result = (SelectedNode == null);
				}
				else
				{
					lock(this)
					{
						if (heartbeat)
						{
							filter_result = ShowHeartbeat(node);
						}
						else
						{
							filter_result = ShowMessage(node);
						}
						if (!filter_result && target != null)
						{
							filter_result = ShowTargetMessage(target);
						}
						if (filter_result)
						{
							filter_result = IsMessageOwnedBySelectedNode(msg, node);
						}
					}
				}
			}
			catch (Exception e)
			{
				OnMessageBarOutput(e.Message);
				filter_result = false;
			}
			return filter_result;
		}

		/// <summary>
		/// show the specified node's heartbeats, false if super hide or a specified hide and no show
		/// if super will not show, then show can go on, and then super set to not show is no different to super
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public bool ShowHeartbeat (TreeNode node)
		{
			bool show_heartbeats = true;
			try
			{
				if (null != node)
				{
					DeviceTag tag = (DeviceTag) node.Tag;
					if (null != tag)
					{
						if (tag.ShowHeartbeats == DeviceTag.SHOW_STATUS.SHOW)
						{
							show_heartbeats = true;
						}
						else if (tag.ShowHeartbeats == DeviceTag.SHOW_STATUS.HIDE)
						{
							show_heartbeats = false;
						}
						else
						{
							show_heartbeats = ShowHeartbeat (node.Parent);
						}
					}
				}
			}
			catch (Exception e)
			{
				OnMessageBarOutput(e.Message);
			}
			return show_heartbeats;
		}

		/// <summary>
		/// show the specified client's messages, false if super hide or a specified to hide and no show
		/// if parent to not show, then specific to show can go on, and then parent set not show, same as all not show
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public bool ShowMessage (TreeNode node)
		{
			bool show_messages = true;
			try
			{
				if (null != node)
				{
					DeviceTag tag = (DeviceTag) node.Tag;
					if (null != tag)
					{
						if (tag.ShowMessages == DeviceTag.SHOW_STATUS.SHOW)
						{
							show_messages = true;
						}
						else if (tag.ShowMessages == DeviceTag.SHOW_STATUS.HIDE)
						{
							show_messages = false;
						}
						else
						{
							show_messages = ShowMessage (node.Parent);
						}
					}
				}	
			}
			catch (Exception e)
			{
				OnMessageBarOutput(e.Message);
			}
			return show_messages;
		}

		public bool ShowTargetMessage (TreeNode node)
		{
			return (node.Tag as DeviceTag).ShowTargetMessages == DeviceTag.SHOW_STATUS.SHOW;
		}

		/// <summary>
		/// True when any node matching the target has the target filter set to SHOW; no match gives
		/// false.
		/// </summary>
		public bool ShowTargetMessage (xAPTargetAddress target)
		{
			bool show_targets = false;
			List<TreeNode> nodes = this.FindTargetMatches(target);
			foreach (TreeNode node in nodes)
			{
				DeviceTag tag = node.Tag as DeviceTag;
				if ((null != tag) && (tag.ShowTargetMessages == DeviceTag.SHOW_STATUS.SHOW))
				{
					show_targets = true;
					break;
				}
			}
			return show_targets;
		}

		public void menuTreeItemCtx_ForgetDevice_Activate(object sender, System.EventArgs e)
		{
			ForgetDeviceFromNode (SelectedNode);
		}

		/// <summary>
		/// Subaddress nodes are removed before instance nodes. The DeviceRemoved event fires for
		/// each node before it is removed.
		/// </summary>
		public void ForgetDeviceFromNode (TreeNode from_node)
		{
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (null != from_node)
				{
					ArrayList nodes_to_remove = new ArrayList();
					ArrayList subaddress_nodes_to_remove = new ArrayList();
					ForgetDevice(from_node, nodes_to_remove, subaddress_nodes_to_remove);	/* from node may be leaf node also */
					ForgetDeviceNodes (subaddress_nodes_to_remove);			/* IMPORTANT */
					ForgetDeviceNodes (nodes_to_remove);					/* IMPORTANT */
					OnNodeSettingFiltersChanged(from_node);
				}
			}
			catch (Exception e)
			{
				OnMessageBarOutput(e.Message);
			}
			finally
			{
				Cursor.Current = oldCursor;
			}
		}

		private void ForgetDeviceNodes (ArrayList nodes_to_remove)
		{
			foreach (TreeNode node in nodes_to_remove)
			{
				OnDeviceRemoved (node);
				DeviceTag device_tag = (DeviceTag)node.Tag;	/* device node should exist */
				RemovexAPplication(device_tag.Address, device_tag.UID, device_tag.Port);	/* without broadcast */
			}
		}

		/* clever recursion */
		private void ForgetDevice (TreeNode node, ArrayList nodes_to_remove, ArrayList subaddress_nodes_to_remove)
		{
			if (IsLeafInstanceNode(node))
			{
				nodes_to_remove.Add(node);	// only leaf instance node can be a device!
			}
			if (IsLeafSubaddressNode(node))
			{
				subaddress_nodes_to_remove.Add(node);
			}
			foreach (TreeNode n in node.Nodes)
			{
				ForgetDevice (n, nodes_to_remove, subaddress_nodes_to_remove);
			}
		}

		protected virtual void OnDeviceRemoved (TreeNode leaf_instance_node)
		{
			TreeViewEventArgs tvea = new System.Windows.Forms.TreeViewEventArgs(leaf_instance_node, System.Windows.Forms.TreeViewAction.Unknown);
			TreeViewEventHandler handler = this.DeviceRemoved;

			if (null != handler)
			{
				DeviceRemoved (this, tvea);
			}
		}

		/// <summary>
		/// DONTCARE becomes the opposite of the inherited result, so the first click always flips
		/// what is shown.
		/// </summary>
		public void menuTreeItemCtx_xAPMessages_Activate(object sender, System.EventArgs e)
		{
			try
			{
				if (null != SelectedNode)
				{
					DeviceTag tag = (DeviceTag) SelectedNode.Tag;

					if (tag.ShowMessages == DeviceTag.SHOW_STATUS.DONTCARE)
					{
						tag.ShowMessages = ShowMessage(SelectedNode) ? DeviceTag.SHOW_STATUS.HIDE : DeviceTag.SHOW_STATUS.SHOW;
					}
					else if (tag.ShowMessages == DeviceTag.SHOW_STATUS.SHOW)
					{
						tag.ShowMessages = DeviceTag.SHOW_STATUS.HIDE;
					}
					else
					{
						tag.ShowMessages = DeviceTag.SHOW_STATUS.SHOW;
					}
					OnNodeSettingFiltersChanged(SelectedNode);
				}
			}
			catch (Exception ex)
			{
				OnMessageBarOutput(ex.Message);
			}
		}

		/// <summary>
		/// Toggles only between SHOW and DONTCARE; selecting the root afterwards widens message
		/// ownership to all devices.
		/// </summary>
		public void menuTreeItemCtx_xAPTargetMessages_Activate(object sender, System.EventArgs e)
		{
			if (null != SelectedNode)
			{
				DeviceTag tag = SelectedNode.Tag as DeviceTag;

				if (tag.ShowTargetMessages == DeviceTag.SHOW_STATUS.DONTCARE)
				{
					tag.ShowTargetMessages = DeviceTag.SHOW_STATUS.SHOW;
				}
				else if (tag.ShowTargetMessages == DeviceTag.SHOW_STATUS.SHOW)
				{
					tag.ShowTargetMessages = DeviceTag.SHOW_STATUS.DONTCARE;
				}
				else
				{
					tag.ShowTargetMessages = DeviceTag.SHOW_STATUS.SHOW;
				}
				OnNodeSettingFiltersChanged(SelectedNode);
				SelectedNode = m_root_node;
			}
		}

		public void menuTreeItemCtx_xAPHeartbeats_Activate(object sender, System.EventArgs e)
		{
			try
			{
				if (null != SelectedNode) 
				{
					DeviceTag tag = (DeviceTag) SelectedNode.Tag;

					if (tag.ShowHeartbeats == DeviceTag.SHOW_STATUS.DONTCARE)
					{
						tag.ShowHeartbeats = ShowHeartbeat(SelectedNode) ? DeviceTag.SHOW_STATUS.HIDE : DeviceTag.SHOW_STATUS.SHOW;
					}
					else if (tag.ShowHeartbeats == DeviceTag.SHOW_STATUS.SHOW)
					{
						tag.ShowHeartbeats = DeviceTag.SHOW_STATUS.HIDE;
					}
					else
					{
						tag.ShowHeartbeats = DeviceTag.SHOW_STATUS.SHOW;
					}
					OnNodeSettingFiltersChanged(SelectedNode);
				}
			}
			catch (Exception ex)
			{
				OnMessageBarOutput(ex.Message);
			}
		}

		public void menuTreeItemCtx_ResetFilters_Activate(object sender, System.EventArgs e)
		{
			try
			{
				ResetFilters(RootNode);
				OnNodeSettingFiltersChanged(RootNode);
			}
			catch (Exception ex)
			{
				OnMessageBarOutput(ex.Message);
			}
		}

		private void ResetFilters (TreeNode node)
		{
			if (null != node.Tag)
			{
				DeviceTag device = (DeviceTag)node.Tag;
				device.ShowMessages = DeviceTag.SHOW_STATUS.DONTCARE;
				device.ShowHeartbeats = DeviceTag.SHOW_STATUS.DONTCARE;
				device.ShowTargetMessages = DeviceTag.SHOW_STATUS.DONTCARE;
			}
			foreach (TreeNode n in node.Nodes)
			{
				ResetFilters (n);
			}
		}

		/// <summary>
		/// Filters are cleared after the base reset, so nodes kept by the base also lose their
		/// settings.
		/// </summary>
		public void Reset()
		{
			base.Reset();
			// Mono keeps a removed node as SelectedNode, which would hide every later message.
			SelectedNode = RootNode;
			ResetFilters(RootNode);
			OnNodeSettingFiltersChanged(RootNode);	/* caller may call this anyway, but will set selected node to a big lump which is slightly faster */
		}

		/// <summary>
		/// Clears all filters, hides at the root, then shows the selected node; through inheritance
		/// only that branch stays visible.
		/// </summary>
		public void menuTreeItemCtx_IgnoreAllOtherDevices_Activate(object sender, System.EventArgs e)
		{
			try
			{
				if ((null != SelectedNode) && (null != SelectedNode.Tag))
				{
					/* reset all the nodes to clear slate first */
					ResetFilters(RootNode);
					/* now hide everything */
					DeviceTag device = (DeviceTag)RootNode.Tag;
					device.ShowMessages = DeviceTag.SHOW_STATUS.HIDE;
					device.ShowHeartbeats = DeviceTag.SHOW_STATUS.HIDE;
					/* now show this instance */
					device = (DeviceTag)SelectedNode.Tag;
					device.ShowMessages = DeviceTag.SHOW_STATUS.SHOW;
					device.ShowHeartbeats = DeviceTag.SHOW_STATUS.SHOW;
					OnNodeSettingFiltersChanged(SelectedNode);
				}
			}
			catch (Exception ex)
			{
				OnMessageBarOutput(ex.Message);
			}
		}
		/// <summary>
		/// When client node settings have changed, this event is broadcast so handlers can
		/// update their client perhaps the node or none node only.
		/// </summary>
		/// <param name="node"></param>
		protected void OnNodeSettingFiltersChanged(TreeNode node)
		{
			if (null != NodeSettingFiltersChanged)
			{
				NodeSettingFiltersChanged(this, new TreeViewEventArgs(node));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && null != m_check_devices_timer)
			{
				m_check_devices_timer.Stop();
				m_check_devices_timer.Dispose();
				m_check_devices_timer = null;
			}
			base.Dispose(disposing);
		}

		/* does the message source and, if relevant its port match those for the specified node? */
		public bool IsMessageOwnedBySelectedNode (xAPMessage msg)
		{
			TreeNode leaf_node = this.FindxAPplication(msg.Header);
			return this.IsMessageOwnedBySelectedNode (msg, leaf_node);
		}

		/// <summary>
		/// True when the leaf is the selected node or one of its descendants; nothing selected
		/// gives false.
		/// </summary>
		protected bool IsMessageOwnedBySelectedNode (xAPMessage msg, TreeNode leaf_node)
		{
			if (leaf_node == null)
			{
				return false;
			}
			if (leaf_node == this.m_selected_node)
			{
				return true;
			}
			TreeNode parent = leaf_node.Parent;
			for (; (parent != null) && (parent != this.m_selected_node); parent = parent.Parent) { }
			return object.ReferenceEquals(parent, this.m_selected_node);
		}
		public bool IsMessageOwnedBySpecifiedNode (xAPMessage msg, TreeNode leaf_instance_node)
		{
			if (leaf_instance_node == null)
			{
				return false;
			}
			TreeNode leaf_node = this.FindxAPplication(msg.Header);
			if (leaf_node == null)
			{
				return false;
			}

			if (object.ReferenceEquals(leaf_node, leaf_instance_node))
			{
				return true;
			}

			TreeNode parent = leaf_node.Parent;
			for (; (parent != null) && (parent != leaf_instance_node); parent = parent.Parent) { }
			return object.ReferenceEquals(parent, leaf_instance_node);
		}

		protected override bool ExpandNewDevicePath(TreeNode instance_node)
		{
			return Properties.Settings.Default.ExpandDevicesBranches;
		}

		protected override bool ExpandNewHardwareSubaddressPath(TreeNode hardware_sub_node)
		{
			return Properties.Settings.Default.ExpandHardwareSubs;
		}

		public xAPAddressBase GetSelectedNodeAddress ()
		{
			xAPAddressBase source = null;

			if (null != SelectedNode)
			{
				if (SelectedNode == RootNode)
				{
					source = new xAPHeaderSource(RootNode.Text);
				}
				else
				{
					DeviceTag device = (DeviceTag)SelectedNode.Tag;
					if (null != device.Address)
					{
						source = device.Address;
					}
				}
			}
			return source;
		}

		/// <summary>
		/// when a heartbeat is received the device's node shows the active pump image briefly.
		/// </summary>
		protected class ANIMATE_HEARTBEAT_TIMER : EXTRA_TAG
		{
			private const int HEARTBEAT_ANIMATION_TIMER = 1000;
			/* animate raise and lower reflecting hidden pump beat */
			private enum STATE
			{
				RAISE_LIGHT, RAISE_BOLD, LOWER_LIGHT, NORMAL
			};
			private STATE m_state;
			private System.Windows.Forms.Timer m_timer;
			public ANIMATE_HEARTBEAT_TIMER (TreeNode node) : base(node)
			{
				Node.ImageIndex = IMAGE_ACTIVE_PUMP;
				m_state = STATE.NORMAL;
				m_timer = new System.Windows.Forms.Timer();
				m_timer.Interval = HEARTBEAT_ANIMATION_TIMER;
				m_timer.Tick += new EventHandler(TimerTick);
				m_timer.Start();
			}
			private void TimerTick (object sender, System.EventArgs e)
			{
				try
				{
					switch (m_state)
					{
						// Only NORMAL is ever set, so the first tick ends the animation.
						case STATE.NORMAL:
							m_timer.Stop();
							Node.ImageIndex = IMAGE_PUMP;
							m_timer.Dispose();
							DeviceTag tag = (DeviceTag)Node.Tag;
							tag.ExtraTag = null;
							break;
					}
				}
				catch (Exception )
				{
				}
			}
		}
	}
}
