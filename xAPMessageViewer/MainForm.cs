/*
 * Hosts the viewer's main window: a devices tree and an events grid, status bar panels, menus and
 * toolbars, and the xAP listener whose events feed both controls. The constructor builds the two
 * controls and wires them to each other. The Load handler hooks idle processing and queues
 * StartupManager on the thread pool. StartupManager compiles the column scripts and loads the
 * saved view, then runs BuildView and StartxAPListener on the UI thread, in that order. Listener
 * callbacks reach the tree and grid through BeginInvoke; ordinary message traffic is forwarded
 * only while ListenerState is Started or the sender is a HistoryLoader. Until BuildView clears
 * StartupLog, status text is written as rows in the grid, and after that it goes to the status
 * bar; closing saves settings, stops the listener and writes the splitter position and the grid
 * view.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Threading;
using System.Globalization;
using System.Net.Sockets;

using AMS.Profile;
using SOLTEVEX.Utilities;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer.Dialogs;
using PRINOLOR.xAP.Applications.Viewer.Properties;

namespace PRINOLOR.xAP.Applications.Viewer
{
	internal class MainForm : Form, IWorkerMainForm
	{
		/// <summary>
		/// Delegate types used to re-enter a method on the UI thread through Invoke or BeginInvoke
		/// when it is called from StartupManager's worker thread.
		/// </summary>
		private delegate void EnableUserControlsCallback(bool enable);
		private delegate void SetBarPanelTextCallback(StatusBarPanel panel, string Text);
		private delegate void ViewDelegate(EventsListSettings default_view);
		private delegate void ParameterlessCallback();

		/// <summary>
		/// Standard Win32 window message and system command values that WndProc checks to intercept
		/// minimise and restore.
		/// </summary>
		public const int WM_SYSCOMMAND = 0x112;
		public const int SC_MINIMIZE = 0xF020;
		public const int SC_RESTORE = 0xF120;
		private SaveFileDialog saveHistoryDialog;
		private OpenFileDialog openHistoryDialog;

		private StatusBarPanel sbPanelSubaddresses;
		/// <summary>
		/// Configuration read from xAPConfig.Settings in the constructor. The Options dialog is
		/// built from it, and UpdateFromSettings compares the running heartbeat against it.
		/// </summary>
		private xAPConfigFile m_selmelor_config;
		private EventsListView m_events_grid;
		private DevicesTreeView m_devices_tree;
		/// <summary>
		/// Null until StartxAPListener creates it and null again after ShutdownxAPListener.
		/// UpdateFromSettings dereferences it without a check.
		/// </summary>
		private xAPListenerWithHeartbeat m_listener;
		private NotifyIcon m_notifyicon;
		/// <summary>
		/// Designer captions of the devices, subaddress and total panels. The constructor copies
		/// them, and they are used as prefixes each time a count is rewritten; for example
		/// "Devices:" and 3 give "Devices: 3".
		/// </summary>
		private string m_devices_text;
		private string m_subaddress_text;
		private xAPMessageRateCalculator m_rate_calc;
		private string m_msg_total_text;
		/// <summary>
		/// Latest total reported by the rate calculator. Application_Idle writes it to the total
		/// panel and then zeroes it, so a non-zero value means an update is still pending.
		/// </summary>
		private int m_msg_total_count;
		/// <summary>
		/// True while the startup log is active. During that time
		/// OutputMessageBarStatusMessage_UIThread appends status text as grid rows instead of
		/// writing the status bar. BuildView sets it false, once.
		/// </summary>
		private bool m_startup_log = true;
		/// <summary>
		/// Backing field for ListenerState. Write it through the property so that the play and
		/// pause commands follow the state.
		/// </summary>
		private ViewerState m_viewer_state;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageListMenu;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel sbPanelText;
		private System.Windows.Forms.StatusBarPanel sbPanelRate;
		private System.Windows.Forms.StatusBarPanel sbPanelTotal;
		private System.Windows.Forms.StatusBarPanel sbPanelDevices;
		private System.Windows.Forms.ContextMenuStrip devicesMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuItemForgetDevice;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem menuItemResetFilters;
		private System.Windows.Forms.ToolStripMenuItem menuItemIgnoreAllOtherDevices;
		private System.Windows.Forms.ToolStripMenuItem menuItemAllowMessages;
		private System.Windows.Forms.ToolStripMenuItem menuItemAllowHeartbeats;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem menuItemDeviceProperties;
		private System.Windows.Forms.ContextMenuStrip messagesMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuItemMessagesProperties;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem menuItemMessagesCut;
		private System.Windows.Forms.ToolStripMenuItem menuItemMessagesCopy;
		private System.Windows.Forms.ToolStripMenuItem menuItemMessagesDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem menuItemMessagesResend;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TabControl tabControlLeft;
		private System.Windows.Forms.TabPage devicesTab;
		private System.Windows.Forms.Panel deviceTreePanel;
		private System.Windows.Forms.ToolStrip deviceTabToolStrip;
		private System.Windows.Forms.ToolStripLabel deviceTabToolStripLabel;
		private System.Windows.Forms.TabPage filterTab;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.TabControl tabControlRight;
		private System.Windows.Forms.TabPage messagesTab;
		private System.Windows.Forms.Panel messageListPanel;
		private System.Windows.Forms.ToolStrip messageTabToolStrip;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonRun;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonPause;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonToolTips;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonResend;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonProperties;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonOpen;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonSave;
		private System.Windows.Forms.ToolStripLabel messageTabToolStripLabel;
		private System.Windows.Forms.MenuStrip mainMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuFileOpen;
		private System.Windows.Forms.ToolStripMenuItem menuFileSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripMenuItem menuFileExit;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuEditCut;
		private System.Windows.Forms.ToolStripMenuItem menuEditCopy;
		private System.Windows.Forms.ToolStripMenuItem menuEditDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripMenuItem menuEditSelectAll;
		private System.Windows.Forms.ToolStripMenuItem menuEditClearAll;
		private System.Windows.Forms.ToolStripMenuItem menuEditForgetDevices;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripMenuItem menuEditViewMessage;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuToolsOptions;
		private System.Windows.Forms.ToolStripMenuItem menuToolsColumnSelector;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripMenuItem menuToolsResend;
		private System.Windows.Forms.ToolStripMenuItem menuToolsShowMessageTooltips;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripMenuItem menuToolsStartListening;
		private System.Windows.Forms.ToolStripMenuItem menuToolsPauseListening;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem xAPOnTheWebToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
		private System.Windows.Forms.ToolStripMenuItem menuHelpAbout;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonShowLatest;
		private System.Windows.Forms.ToolStripMenuItem menuItemAllowMessagesTo;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox ClassFilterRegexCombo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolStripMenuItem menuItemMessagesClearAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
		private System.Windows.Forms.ToolStripMenuItem menuItemForgetAllDevices;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
		private System.Windows.Forms.ToolStripButton deviceTabToolStripButtonForgetAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
		private System.Windows.Forms.ToolStripButton messageTabToolStripButtonClearAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
		private System.Windows.Forms.ComboBox NotClassFilterRegexCombo;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		
		/// <summary>
		/// The current listener state
		/// </summary>
		public ViewerState ListenerState
		{
			get { return m_viewer_state; }
			set
			{
				m_viewer_state = value;
				// Starting and any unlisted state disable both commands, Started enables only
				// pause, and Paused enables only play, so play and pause are never enabled
				// together.
				switch (m_viewer_state)
				{
					case ViewerState.Starting :
						EnablePausePlayCommands(false, false);
						break;
					case ViewerState.Started :
						EnablePausePlayCommands(false, true);
						break;
					case ViewerState.Paused :
						EnablePausePlayCommands(true, false);
						break;
					default:
						EnablePausePlayCommands(false, false);
						break;
				};
			}
		}
		
		/// <summary>
		/// The owner of netiher <see cref="IMessageMonitorUI"/> or <see cref="IHistoryLoadUI"/> 
		/// services.
		/// </summary>
		public IWin32Window Form
		{
			// Hands this form out as the owner window for the history load and monitor services.
			get { return this; }
		}

		/// <summary>
		/// The Open message history file dialog
		/// </summary>
		public OpenFileDialog LoadHistoryDialog
		{
			get
			{
				// Lazily created, but InitializeComponent already assigns both dialogs with their
				// .xvw filters, so this branch runs only if the field is null.
				if (openHistoryDialog == null)
				{
					openHistoryDialog = new OpenFileDialog();
				}

				return openHistoryDialog;
			}
		}

		/// <summary>
		/// The Save message history file dialog
		/// </summary>
		public SaveFileDialog SaveHistoryDialog
		{
			get
			{
				if (saveHistoryDialog == null)
				{
					saveHistoryDialog = new SaveFileDialog();
				}

				return saveHistoryDialog;
			}
		}

		/// <summary>
		/// The Viewer's short status area
		/// </summary>
		public StatusBarPanel MessageBar
		{
			get { return sbPanelText; }
		}
		/// <summary>
		/// The Viewer's devices count indicator 
		/// </summary>
		public StatusBarPanel DevicesPanel
		{
			get { return sbPanelDevices; }
		}
		/// <summary>
		/// The Viewer's subaddress count indicator and detailed status area
		/// </summary>
		public StatusBarPanel SubaddressPanel
		{
			get { return sbPanelSubaddresses; }
		}
		/// <summary>
		/// The Viewer's message rate count indicator
		/// </summary>
		public StatusBarPanel MessageRatePanel
		{
			get { return sbPanelRate; }
		}
		public StatusBarPanel MessageTotalPanel
		{
			get { return sbPanelTotal; }
		}
		
		/// <summary>
		/// The xAP message list view control
		/// </summary>
		public EventsListView EventsGrid
		{
			get { return m_events_grid; }
		}
		
		/// <summary>
		/// The device hieararchy viewer control
		/// </summary>
		public DevicesTreeView DevicesTree
		{
			get { return m_devices_tree; }
		}

		/// <summary>
		/// The xAP listener
		/// </summary>
		public xAPListenerWithHeartbeat Listener
		{
			get { return m_listener; }
		}

		/// <summary>
		/// Whether status messages are still written to the startup log in the events grid
		/// </summary>
		private bool StartupLog
		{
			get
			{
				// Both accessors take the same lock on this form, so the flag is always read and
				// written under one monitor, whatever thread calls them.
				lock (this)
				{
					return m_startup_log;
				}
			}
			set
			{
				lock (this)
				{
					m_startup_log = value;
				}
			}
		}

		/// <summary>
		/// Main form default constructor
		/// </summary>
		public MainForm()
		{
			// Labels the thread that builds the form, which is the thread that owns all of its
			// controls.
			Thread.CurrentThread.Name = "UI Thread";

			// Selects the config source before Settings is read into m_selmelor_config.
			xAPConfig.SetDefaultConfigSource();
			m_selmelor_config = xAPConfig.Settings;
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Create event grid control
			//
			m_events_grid = new EventsListView();
			// Setting Parent places the grid inside the designer panel, and Fill docking makes it
			// cover the whole panel. The tree below is placed in the same way.
			EventsGrid.Parent = messageListPanel;
			EventsGrid.Dock = DockStyle.Fill;

			//
			// Create device tree control
			//
			m_devices_tree = new DevicesTreeView("xAP network");
			DevicesTree.Parent = deviceTreePanel;
			DevicesTree.Dock = DockStyle.Fill;

			m_msg_total_count = 0;

			// The tray icon stays hidden until WndProc minimises the form to the tray. Its tooltip
			// text is the entry assembly's description, when that attribute exists.
			m_notifyicon = new NotifyIcon();
			Assembly entry_assembly = Assembly.GetEntryAssembly();
			AssemblyDescriptionAttribute desc =
				(AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(entry_assembly,
				typeof(AssemblyDescriptionAttribute));
			if (desc != null)
			{
				m_notifyicon.Text = desc.Description;
			}
			m_notifyicon.Visible = false;

			m_notifyicon.Icon = PRINOLOR.xAP.Applications.Viewer.Properties.Resources.xAPIcon;

			// Both kinds of traffic start visible through the grid's static filter options.
			xAPEventsGridConfigOptions.FilterShowxAPMessages = true;
			xAPEventsGridConfigOptions.FilterShowxAPHeartbeats = true;

			// Handlers
			m_notifyicon.DoubleClick += new System.EventHandler(this.notifyicon_DoubleClick);

			// RestoreSplitterPosition is added to Load after InitializeComponent added
			// MainForm_Load, so on load it runs second.
			SetupWindowPlacementLogging();
			this.Load += this.RestoreSplitterPosition;

			// Brings the tooltip button, the menu check and the grid flag in line with the saved
			// setting. It acts only when the setting differs from the button's check, which starts
			// unchecked, so a saved false leaves the grid's own default in place.
			OnShowMessageTooltipsChanged();

			// Copies the captions before later updates overwrite the panel text.
			m_devices_text = (string)sbPanelDevices.Text.Clone();
			m_subaddress_text = (string)sbPanelSubaddresses.Text.Clone();
			m_msg_total_text = (string)sbPanelTotal.Text.Clone();
			// Builds the pattern "Rate:  {0:#####.##}/min" from the designer caption "Rate: ".
			// That numeric pattern keeps at most two decimals and drops trailing zeros; for
			// example, 3.456 prints as 3.46 and 12.50 as 12.5.
			m_rate_calc = new xAPMessageRateCalculator(sbPanelRate.Text + " {0:#####.##}/min");
			m_rate_calc.MessageRateUpdate += new MessageRateUpdateHandler(UpdateMessageRatePanel);
			m_rate_calc.MessageTotalUpdate += new MessageTotalUpdateHandler(UpdateMessageTotalPanel);
			// Primes the rate panel once at startup.
			m_rate_calc.UpdateMessageRate();

			// Right-clicking a message row shows messagesMenuStrip. Empty space in the grid gets
			// no menu.
			EventsGrid.contextMenuBarMessage = messagesMenuStrip;
			EventsGrid.contextMenuBarWhiteSpace = null;

			EventsGrid.MessageBarOutput += new MessageBarOutputHandler(MessageBarOutput);

			// Setup the event grid attribute filters
			EventsGrid.DevicesFilter = new MessageFilterDelegate(DevicesTree.DeviceFilter);
			MessageFilter filter = new IdentityFilter();
			EventsGrid.ClassFilter = filter.Match;
			EventsGrid.NotClassFilter = filter.Filter;

			// Ensure that the different columns that provide a unique representation of a
			// device's xAP message and UDP tranport addresses are handled appropraitely 
			EventsGrid.ItemActivate += new EventHandler(EventsGrid.HandleItemActivate);
			EventsGrid.SelectedIndexChanged += new EventHandler(EventsGrid_SelectedIndexChanged);
			// Called once directly, so the commands that depend on a selection start disabled to
			// match an empty selection.
			EventsGrid_SelectedIndexChanged(this, EventArgs.Empty);

			// Right-clicking a tree item shows devicesMenuStrip. Empty space in the tree gets no
			// menu.
			DevicesTree.TreeItemContextMenu = devicesMenuStrip;
			DevicesTree.WhitespaceContextMenu = null;

			DevicesTree.MessageBarOutput += new MessageBarOutputHandler(MessageBarOutput);
			// Tree events drive the grid: filter changes, selection changes, device removal and
			// history searches are each routed to an EventsGrid method. Count changes refresh the
			// status bar panels.
			DevicesTree.NodeSettingFiltersChanged += new TreeViewEventHandler(EventsGrid.NodeSettingFiltersChanged);
			DevicesTree.AfterSelect += new TreeViewEventHandler(EventsGrid.SelectedDeviceChanged);
			DevicesTree.AfterSelect += new TreeViewEventHandler(UpdateDevicesTabToolStripLabel);

			DevicesTree.SearchMessageHistory += new SearchMessageHistoryForMsgsFrom(EventsGrid.ContainsMessagesFrom);
			DevicesTree.DeviceRemoved += new TreeViewEventHandler(EventsGrid.DeviceRemoved);
			DevicesTree.DevicesCountUpdated += new EventHandler(DevicesTree_DevicesCountUpdated);
			DevicesTree.SubaddressCountUpdated += new EventHandler(DevicesTree_SubaddressCountUpdated);
		}

		/// <summary>
		/// This function creates a text label on the devices tab toolstrip
		/// that displays the selected aggregate elements address.
		/// </summary>
		/// <param name="sender">DeviceTreeView object that raised the event</param>
		/// <param name="e">Event parameters</param>
		private void UpdateDevicesTabToolStripLabel(object sender, TreeViewEventArgs e)
		{
			// Must get the text here or we cause a recursion cycle
			//		because the DeviceTag contains both the device element
			//		and a cached ToString function based on that element.
			var tag = e.Node.Tag as DeviceTag;
			if (tag != null && tag.Address != null)
			{
				// Uses the tag's address as the label. Nodes without a DeviceTag or an address
				// fall back to the node text. The tooltip repeats the label.
				deviceTabToolStripLabel.Text = tag.Address.ToString();
			}
			else
			{
				deviceTabToolStripLabel.Text = e.Node.Text;
			}

			deviceTabToolStripLabel.ToolTipText = deviceTabToolStripLabel.Text;
		}

		private void SetupWindowPlacementLogging()
		{
			// Builds a Placement helper for this form and points it at the WINDOW_PLACEMENT
			// section of the shared profile. The object is not stored in a field.
			AMS.Form.Placement placement = new AMS.Form.Placement(this);
			placement.Profile = xAPConfig.AMSProfile;
			placement.Section = xAPUIConfigurationOptions.WINDOW_PLACEMENT;
		}

		private void SaveSplitterPosition()
		{
			IProfile profile = xAPConfig.AMSProfile;
			// Writes under the same section and "SplitterPosition" key that
			// RestoreSplitterPosition reads.
			profile.SetValue(xAPUIConfigurationOptions.WINDOW_PLACEMENT, 
				"SplitterPosition", this.splitContainer1.SplitterDistance);
		}

		private void RestoreSplitterPosition(object sender, EventArgs e)
		{
			RestoreSplitterPosition();
		}

		private void RestoreSplitterPosition()
		{
			// Falls back to 200 when no value is stored. A value is used only if it leaves both
			// panels at least their minimum size. With the designer width of 826 and
			// SplitContainer's default minimum sizes of 25, any value from 25 to 801 is accepted.
			int pos = xAPConfig.AMSProfile.GetValue(
				xAPUIConfigurationOptions.WINDOW_PLACEMENT, 
				"SplitterPosition", 200);
			if (pos >= this.splitContainer1.Panel1MinSize &&
				pos <= (this.splitContainer1.Width - this.splitContainer1.Panel2MinSize))
			{
				this.splitContainer1.SplitterDistance = pos;
			}
			else
			{
				// An out-of-range value leaves the current distance unchanged and only reports the
				// failure.
				this.SetBarPanelText(this.MessageBar, "Failed to restore split view position");
			}
		}

		private void MessageBarOutput(object sender, xAPMessageBarEventArgs event_args)
		{
			this.SetBarPanelText(this.MessageBar, event_args.Text);
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Records whether base.WndProc has already run, so that a restore is not passed to it
			// twice.
			bool invoke_default_handler = false;

			if (m.Msg == WM_SYSCOMMAND)
			{
				IntPtr cmd = m.WParam;
				switch (cmd.ToInt32())
				{
					// Minimise always saves the splitter first. If MinimizeToSystemTray is set,
					// the form hides behind the tray icon and the method returns without calling
					// base.WndProc, so the default minimise never runs. Otherwise the break falls
					// through to the default handler below.
					case SC_MINIMIZE:
						SaveSplitterPosition();

						if (Settings.Default.MinimizeToSystemTray)
						{
							m_notifyicon.Visible = true;
							this.WindowState = FormWindowState.Minimized;
							this.Hide();
							return;
						}
						break;

					case SC_RESTORE:
						// The default handler runs first, so the window is back at its restored
						// size when RestoreSplitterPosition checks the stored value against the
						// splitter's width.
						invoke_default_handler = true;
						base.WndProc(ref m);
						RestoreSplitterPosition();
						break;
				}
			}

			if (invoke_default_handler == false)
			{
				base.WndProc(ref m);
			}
		}
		
		private void notifyicon_DoubleClick(Object	Sender, EventArgs e) 
		{
			// Reverses the tray minimise: shows the form, hides the icon, and returns a minimised
			// window to Normal before activating it.
			this.Show();
			m_notifyicon.Visible = false;
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.WindowState = FormWindowState.Normal;
			}
			Activate();
		}

		/// <summary>
		/// Called when the listener has received a valid xAP message.
		/// </summary>
		/// <param name="event_args">The transport data associated with the received and 
		/// validated xAP message</param>
		public void MessageReceived(Object sender, xAPMessageEventArgs event_args)
		{
			// Runs on whichever thread raises the listener event. Messages are queued with
			// BeginInvoke, to the tree first and then to the grid. While paused, live messages are
			// dropped, but a HistoryLoader sender always gets through, so saved histories still
			// load.
			object[] parameters = new object[] {sender, event_args};

			if (ListenerState == ViewerState.Started || sender is HistoryLoader)
			{
				DevicesTree.BeginInvoke(DevicesTree.MessageReceivedDelg, parameters);
				EventsGrid.BeginInvoke(EventsGrid.MessageReceivedDelg, parameters);
			}
		}

		/// <summary>
		/// Called when the received message does not have 'external use' semantics.
		/// </summary>
		/// <param name="event_args">The transport data associated with the received and 
		/// validated xAP message</param>
		public void UnknownMessageReceived(Object sender, xAPUnknownMessageEventArgs event_args)
		{
			// Unknown messages go only to the grid; the tree is not told.
			object[] parameters = new object[] {sender, event_args};

			if (ListenerState == ViewerState.Started || sender is HistoryLoader)
				EventsGrid.BeginInvoke(EventsGrid.UnknownMessageDelg, parameters);
		}

		/// <summary>
		/// Called when the listener reports and error has occured during a datagram 
		/// receive operation.
		/// </summary>
		/// <param name="event_args">The transport data associated with the received 
		/// datagram and the exception that was generated</param>
		public void ListenerError(Object sender, xAPListenerErrorEventArgs event_args)
		{
			// Only the grid row depends on the state. The status bar notice below is written on
			// every error, paused or not.
			if (ListenerState == ViewerState.Started || sender is HistoryLoader)
			{
				object[] parameters = new object[] {sender, event_args};

				EventsGrid.BeginInvoke(EventsGrid.ListenerErrorDelg, parameters);
			}

			this.SetBarPanelText(this.MessageBar, "An error occurred was reported by the listener");
		}

		/// <summary>
		/// Called when the listener has received a improperly formed xAP message.
		/// </summary>
		/// <param name="event_args">The transport data</param>
		public void InvalidMessage(Object sender, xAPInvalidMessageEventArgs event_args)
		{
			// As in ListenerError, the notice below is written even when no row is queued.
			if (ListenerState == ViewerState.Started || sender is HistoryLoader)
			{
				object[] parameters = new object[] {sender, event_args};
				EventsGrid.BeginInvoke(EventsGrid.InvalidMessageDelg, parameters);
			}

			this.SetBarPanelText(this.MessageBar, "A badly formed message arrived");
		}

		/// <summary>
		/// Called when an xAP component connects to the xAP bus hub.
		/// </summary>
		/// <param name="event_args">The tranport data including the IP address of the connecting
		/// xAP component.</param>
		private void HubClientConnection(object sender, xAPHubConnectionEventArgs event_args)
		{
			// Hub connection events are forwarded whatever the listener state, unlike ordinary
			// messages. If queuing fails, for example because a control's handle is gone, the
			// exception text is shown in the status bar.
			try
			{
				object[] parameters = new object[] {sender, event_args};

				DevicesTree.BeginInvoke(DevicesTree.HubClientConnectionDelg, parameters);
				EventsGrid.BeginInvoke(EventsGrid.HubClientConnectionDelg, parameters);
			} 
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}
		
		/// <summary>
		/// Called when an xAP component's subscription is renewed with the xAP bus hub.
		/// </summary>
		/// <param name="event_args">The tranport data including the IP address of the connecting
		/// xAP component.</param>
		private void HubClientRenewal(object sender, xAPHubConnectionEventArgs event_args)
		{
			try
			{
				object[] parameters = new object[] {sender, event_args};

				// Renewals reach only the grid.
				EventsGrid.BeginInvoke(EventsGrid.HubClientRenewedDelg, parameters);
			} 
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}
		
		/// <summary>
		/// Called when an xAP component disconnects from the xAP bus hub.
		/// </summary>
		/// <param name="event_args">The tranport data including the IP address of the disconnecting
		/// xAP component.</param>
		private void HubClientDisconnected(object sender, xAPHubDisconnectionEventArgs event_args)
		{
			try
			{
				object[] parameters = new object[] {sender, event_args};

				DevicesTree.BeginInvoke(DevicesTree.HubClientDisconnectedDelg, parameters);
				EventsGrid.BeginInvoke(EventsGrid.HubClientDisconnectedDelg, parameters);
			} 
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Process a client not responding event from the hub.
		/// </summary>
		private void HubClientNotResponding(object sender, xAPHubClientNotRespondingEventArgs event_args)
		{
			try
			{
				object[] parameters = new object[] { sender, event_args };

				DevicesTree.BeginInvoke(DevicesTree.HubClientNotRespondingDelg, parameters);
				EventsGrid.BeginInvoke(EventsGrid.HubClientNotRespondingDelg, parameters);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Process the hub's own heartbeat coming back ("Hub heartbeat" rows), queued to the UI
		/// thread like the other hub events.
		/// </summary>
		private void HubHeartbeatReceived(object sender, xAPMessageEventArgs event_args)
		{
			// Unlike the other hub handlers this one has no try/catch, so an exception from
			// BeginInvoke returns to the listener that raised the event.
			EventsGrid.BeginInvoke(EventsGrid.HubHeartbeatReceivedDelg, new object[] { sender, event_args });
		}
		
		private void SetBarPanelText(StatusBarPanel panel, string text)
		{
			// Called from a non-UI thread, the method re-enters itself through Invoke on the
			// status bar, which blocks until the UI thread has applied the text. A panel that is
			// not yet in a status bar is written directly. The method expects a non-null panel.
			if (panel != null && panel.Parent != null && panel.Parent.InvokeRequired)
			{
				SetBarPanelTextCallback d = new SetBarPanelTextCallback(SetBarPanelText);
				panel.Parent.Invoke(d, new object[] { panel, text });
			}
			else
			{
				// Writes the text and tooltip only when the text actually changes.
				if (panel.Text.CompareTo(text) != 0)
				{
					panel.Text = text;
					panel.ToolTipText = text;
				}
			}
		}
		
		private void EnableUserControls(bool enable)
		{
			// InvokeRequired required compares the thread ID of the
			// calling thread to the thread ID of the creating thread.
			// If these threads are different, it returns true.
			if (mainMenuStrip.InvokeRequired)
			{
				// Re-enters itself on the UI thread and blocks the caller until that call is done.
				EnableUserControlsCallback d = EnableUserControls;
				mainMenuStrip.Invoke(d, new object[] {enable});
			}
			else
			{
				// Disables both tab toolstrips, the main menu and both context menus together.
				// StartupManager turns them off at its start and back on in its finally block.
				deviceTabToolStrip.Enabled = enable;
				messageTabToolStrip.Enabled = enable;

				mainMenuStrip.Enabled = enable;
				devicesMenuStrip.Enabled = enable;
				messagesMenuStrip.Enabled = enable;
			}
		}

		/// <summary>
		/// Update the 'Devices:' status bar panel
		/// </summary>
		private void UpdateDevicesStatusBar()
		{
			// Math.Max keeps the shown count at 1 or more, so a tree that reports 0 devices still
			// displays "Devices: 1".
			string devices = String.Format("{0} {1}", m_devices_text, 
				Math.Max(1, DevicesTree.DevicesCount));

			SetBarPanelText(this.DevicesPanel, devices);
		}

		/// <summary>
		/// Update the 'Subs:' status bar panel
		/// </summary>
		private void UpdateSubaddressStatusBar()
		{
			// Negative counts are clamped to 0. With the "Subs: " caption, four subaddresses read
			// "Subs:  4".
			string subaddresses = String.Format("{0} {1}", m_subaddress_text, 
				Math.Max(0, DevicesTree.SubaddressCount));

			SetBarPanelText(this.SubaddressPanel, subaddresses);
		}

		/// <summary>
		/// File | Exit menu handler.
		/// Invokes the Close() routine which is handled by the MainForm_Closing handler.
		/// </summary>
		private void menuFileExit_Activate(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Clean up handler.
		/// </summary>
		private void MainForm_Closing(object sender, CancelEventArgs e)
		{
			// Order on close: settings first, then the listener is detached and disposed so that
			// no further events are queued, then the splitter position and the grid view are
			// written.
			Settings.Default.Save();
			ShutdownxAPListener();
			SaveSplitterPosition();
			SaveViews();
		}
		
		/// <summary>
		/// Update the 'Rate:' status bar panel.
		/// </summary>
		private void UpdateMessageRatePanel(Object sender, xAPMessageRateEventArgs rate_event)
		{
			// The event args supply the formatted text themselves.
			SetBarPanelText(this.MessageRatePanel, rate_event.ToString());
		}
	
		/// <summary>
		/// Update the 'total:' status bar panel format
		/// </summary>
		private void UpdateMessageTotalPanel(Object sender, xAPMessageTotalEventArgs e)
		{
			// Only stores the count. Application_Idle writes it out, so a burst of updates costs
			// one panel write per idle pass.
			m_msg_total_count = e.Count;
		}

		/// <summary>
		/// Update the 'total' message count comprehensive metric
		/// </summary>
		private void MessageTotalPanelFormatUpdate()
		{
			// For example, "Total: " and 42 give "Total:  42".
			string total = String.Format("{0} {1}", m_msg_total_text, 
				m_msg_total_count);

			SetBarPanelText(this.MessageTotalPanel, total);
		}

		/// <summary>
		/// MainForm.OnLoad handler.
		/// Drives the initialisation of the Viewer's various subsystems
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			// Note that these initialisations must take place here and not in the CTor as the handles
			// are not available until a short time bfore the OnLoad event occurs.
			try
			{
				// This handler will dispatch ticks at various intefevals to the controls that 
				// need to perform some type of periodic maintainance task
				Application.Idle += new EventHandler(EventsGrid.OnIdle);
				// Both handlers run on the UI thread each time its message queue empties, so they
				// are called often and must stay short.
				Application.Idle += new EventHandler(Application_Idle);

				// Ideinitialise the application in the background to allow the UI a chance to 
				// initialise in a single threaded manner, without blocking
				ThreadPool.QueueUserWorkItem(StartupManager);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Runs the Application initialisation process to completion
		/// </summary>
		private void StartupManager(object state)
		{
			try
			{
				// Runs on a pool thread. The controls are disabled here and re-enabled in finally,
				// whatever the outcome.
				this.EnableUserControls(false);

				// True means at least one compile error. Startup continues either way, after the
				// error box is dismissed.
				bool errors = LoadColumnDataCode();
				if (errors)
				{
					MessageBox.Show(this,
						"There were errors compiling the column data scripts. " +
						"The data display may not be populated correctly, if at all.",
						xAPSettings.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// Create views
				var default_view = LoadViews();

				// Invoke the delegate
				OutputMessageBarStatusMessage("Building view...");
				// "Building view..." is queued before BuildView, so it still lands in the startup
				// log. The one-second pause keeps the log on screen before BuildView ends it.
				Thread.Sleep(1000);

				// BeginInvoke followed at once by EndInvoke runs BuildView on the UI thread while
				// this worker waits, so the view exists before the listener starts delivering
				// messages to it.
				var ar = BeginInvoke(new ViewDelegate(BuildView), new object[] { default_view });
				EndInvoke(ar);

				OutputMessageBarStatusMessage("Starting xAP listener...");
				
				// Invoke the delegate
				ar = BeginInvoke(new ParameterlessCallback(StartxAPListener));
				

				// Waits for StartxAPListener, which sets ListenerState to Started only when
				// Listener.Start has succeeded.
				EndInvoke(ar);

				// A listener that failed to start has left its error in the status bar; give the
				// user some time to read it before the bar is cleared below.
				if (ListenerState != ViewerState.Started)
					Thread.Sleep(10000);
			}
			catch (Exception ex)
			{
				// An exception from any step is shown and held for ten seconds. The finally block
				// then clears the text and re-enables the controls.
				this.OutputMessageBarStatusMessage(ex.Message);
				// Give the user some time to read the error message
				Thread.Sleep(10000);
			}
            finally
            {
                // If startup failed before BuildView, StartupLog is still true, so this empty text
                // becomes a blank log row instead of clearing the status bar.
                this.OutputMessageBarStatusMessage(string.Empty);
                this.EnableUserControls(true);
            }
		}

		/// <summary>
		/// Ends the startup log and applies the loaded view to the events grid
		/// </summary>
		/// <param name="view">The view to display</param>
		private void BuildView(EventsListSettings view)
		{
			// Clearing the flag first means that status text queued after this call goes to the
			// status bar, not the grid.
			StartupLog = false;
			EventsGrid.GridViewData = view;
		}

		/// <summary>
		/// Initialises the column data manager
		/// </summary>
		private bool LoadColumnDataCode()
		{
			bool has_errors = false;

			OutputMessageBarStatusMessage("Loading message columns...");

			try
			{
				// Errors reported while loading go through OutputMessageBarStatusMessage, so
				// during startup they appear as log rows.
				var error_fn = new OutputMessageBarHandler(this.OutputMessageBarStatusMessage);
				has_errors = ColumnClassManager.Instance.LoadColumnDataCode(error_fn);
			}
			catch (CODE_COMPILATION_EXCEPTION ex)
			{
				has_errors = true;
				// For a compilation exception the first compiler error is shown. If the error list
				// is empty, the exception message is shown instead.
				if (ex.Errors.Count > 0)
				{
					OutputMessageBarStatusMessage(ex.Errors[0].ToString());
				}
				else
				{
					OutputMessageBarStatusMessage(ex.Message);
				}
			}
			catch (Exception ex)
			{
				has_errors = true;
                OutputMessageBarStatusMessage(ex.Message);
			}

			return has_errors;
		}

		/// <summary>
		/// Resets the control to the same state it has when the Viewer has just
		/// been started.
		/// </summary>
		public void ResetTreeAndGrid()
		{
			// Clears all messages, then forgets the devices. The second step also clears the grid
			// before it resets the tree.
			menuEditClearAll_Activate(this, EventArgs.Empty);
			menuEditForgetDevices_Activate(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reads the list of columns to be displayed in the grid. This function may
		/// return null if a view is not found.
		/// </summary>
		/// <returns>A list of columns to be displayed in the grid</returns>
		private EventsListSettings LoadViews()
		{
			Stream stream = null;
			EventsListSettings view = null;

			try
			{
				// Every failure path ends with a default view built against EventsGrid. That
				// covers a missing file, a saved view with no columns, and any exception while
				// reading or deserialising. The finally block closes the stream and clears the
				// status text.
				FileInfo view_file = new FileInfo(DATA_PATHS.VIEWS_CONFIG_FILE);
				if (view_file.Exists)
				{
					IFormatter formatter = new BinaryFormatter();
					OutputMessageBarStatusMessage("Loading message view...");
					stream = view_file.OpenRead();
					view = (EventsListSettings)formatter.Deserialize(stream);

					// A null Columns collection is treated the same as an empty one.
					if (view.Columns == null || view.Columns.Count == 0)
					{
						OutputMessageBarStatusMessage("Saved message view was empty, " +
							"reverting to default view...");
						view = new EventsListSettings();
						view.InitialiseToDefaultView(EventsGrid);
					}
				}
				else
				{
					OutputMessageBarStatusMessage("Creating default message view...");

					view = new EventsListSettings();
					view.InitialiseToDefaultView(EventsGrid);
				}
			}
			catch (Exception ex)
			{
				OutputMessageBarStatusMessage(ex.Message);

				OutputMessageBarStatusMessage("Reverting to default message view...");

				view = new EventsListSettings();
				view.InitialiseToDefaultView(EventsGrid);
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
				OutputMessageBarStatusMessage(string.Empty); // Clear the status bar.
			}

			return view;
		}

		/// <summary>
		/// Create an xAP listener
		/// </summary>
		private void StartxAPListener()
		{
			try
			{
				// Runs on the UI thread through StartupManager. The port detector chooses the
				// listener type. Handlers are attached before Start, so events raised during start
				// already reach the form.
				m_listener = xAPListenerPortDetector.CreateConfiguredListener();

				EngageListenerEvents(true);

				// A hub listener adds a suffix to the window title.
				if (Listener is xAPHubListener)
				{
					this.Text += " (selmeLor Hub)";
				}
				else
				{
					//Don't display the IP column if there's no xAP Hub.
					EventsGrid.HideFromColumn = true;
				}

				Listener.Start();

				// The panels are refreshed once here. Later changes arrive through the tree's
				// count events.
				UpdateDevicesStatusBar();
				UpdateSubaddressStatusBar();

				// Set last, so an exception above leaves the state at Starting, as
				// ShutdownxAPListener sets it. StartupManager then holds the error on screen.
				ListenerState = ViewerState.Started;
			}
			catch (SocketException ex)
			{
				// StartupManager leaves the message on screen for a while, off the UI thread.
				SetBarPanelText(MessageBar, ex.Message);

				var log_level = SOLTEVEX.Utilities.selmeLorLogger.Level.Error;
				selmeLorLogger.Log(log_level, ex.Message, "StartxAPListener exception");
				selmeLorLogger.Log(log_level, ex.StackTrace, "StartxAPListener exception");
				// Shutdown detaches the handlers, disposes any listener already created, and sets
				// Starting, which disables both play and pause. The general exception branch below
				// does the same work.
				ShutdownxAPListener();
			}
			catch (Exception ex)
			{
				SetBarPanelText(MessageBar, ex.Message);

				var log_level = SOLTEVEX.Utilities.selmeLorLogger.Level.Error;
				selmeLorLogger.Log(log_level, ex.Message, "StartxAPListener exception");
				selmeLorLogger.Log(log_level, ex.StackTrace, "StartxAPListener exception");
				ShutdownxAPListener();
			}
		}
	
		/// <summary>
		/// Activates the relevant command buttons from the common button group
		/// </summary>
		/// <param name="play">Permits the RUN | START button</param>
		/// <param name="pause">Permits the pause button</param>
		private void EnablePausePlayCommands(bool play, bool pause)
		{
			// The null checks let the ListenerState setter run even when these controls have not
			// been created.
			if (messageTabToolStripButtonRun != null) messageTabToolStripButtonRun.Enabled = play;
			if (messageTabToolStripButtonPause != null) messageTabToolStripButtonPause.Enabled = pause;
			if (menuToolsPauseListening != null) menuToolsPauseListening.Enabled = pause;
			if (menuToolsStartListening != null) menuToolsStartListening.Enabled = play;
		}

		/// <summary>
		/// Send a message to the MessageBar that we want to pause message display
		/// </summary>
		public void PauseMessageDisplay()
		{
			if (ListenerState == ViewerState.Started)
			{
				// Pausing leaves the listener running. Messages still arrive and the rate
				// calculator still counts them, but MessageReceived stops forwarding them. Device
				// expiry in the tree stays off during the pause.
				DevicesTree.ExpiryEnabled = false;
				ListenerState = ViewerState.Paused;
				SetBarPanelText(MessageBar, "Paused...");
			}
		}

		/// <summary>
		/// Send a message to the MessageBar that we want to re-start message display
		/// </summary>
		public void UnPauseMessageDisplay()
		{
			if (ListenerState == ViewerState.Paused)
			{
				// Resuming works only from Paused. It turns expiry back on and clears the
				// "Paused..." text.
				DevicesTree.ExpiryEnabled = true;
				ListenerState = ViewerState.Started;
				SetBarPanelText(MessageBar, "");
			}
		}

		/// <summary>
		/// Shutdown an xAP listener
		/// </summary>
		private void ShutdownxAPListener()
		{
			if (Listener != null)
			{
				// Handlers are detached before Dispose, so events raised during disposal no longer
				// reach the form, and the field is nulled so later checks see no listener. The
				// state goes to Starting even when there was no listener.
				EngageListenerEvents(false);
				Listener.Dispose();
				this.m_listener = null;
			}

			ListenerState = ViewerState.Starting;
		}

		private void EngageListenerEvents(bool activate)
		{
			if (Listener != null)
			{
				if (activate)
				{
					// The rate calculator listens on the same unfiltered event, so the rate and
					// total keep counting while the display is paused.
					Listener.eventUnfilteredMessageReceived 
						+= new xAPListener.MessageReceivedHandler(MessageReceived);
					Listener.eventUnfilteredMessageReceived
						+= new xAPListener.MessageReceivedHandler(m_rate_calc.MessageReceived);
					Listener.eventUnknownMessage
						+= new xAPListener.UnknownMessageHandler(UnknownMessageReceived);
					Listener.eventListenerError
						+= new xAPListener.ListenerErrorHandler(ListenerError);
					Listener.eventInvalidMessage 
						+= new xAPListener.InvalidMessageHandler(InvalidMessage);

					// Hub events exist only on xAPHubListener. Other listener types get just the
					// five common subscriptions above.
					xAPHubListener listener = Listener as xAPHubListener;
					if (listener != null)
					{
						listener.eventHubClientConnected 
							+= new xAPHubListener.HubConnectionHandler(HubClientConnection);
						listener.eventHubClientRenewed 
							+= new xAPHubListener.HubConnectionHandler(HubClientRenewal);
						listener.eventHubClientDisconnected 
							+= new xAPHubListener.HubDisconnectionHandler(HubClientDisconnected);
						listener.eventHubClientNotResponding
							+= new xAPHubListener.HubClientNotRespondingHandler(HubClientNotResponding);
						listener.eventHubHeartbeatReceived
							+= new xAPListener.MessageReceivedHandler(HubHeartbeatReceived);
					}
				}
				else
				{
					// Removal uses new delegate instances. Delegates compare equal by target and
					// method, so each -= removes the matching += above. Keep the two lists in
					// step.
					Listener.eventUnfilteredMessageReceived 
						-= new xAPListener.MessageReceivedHandler(MessageReceived);
					Listener.eventUnfilteredMessageReceived
						-= new xAPListener.MessageReceivedHandler(m_rate_calc.MessageReceived);
					Listener.eventUnknownMessage
						-= new xAPListener.UnknownMessageHandler(UnknownMessageReceived);
					Listener.eventListenerError
						-= new xAPListener.ListenerErrorHandler(ListenerError);
					Listener.eventInvalidMessage
						-= new xAPListener.InvalidMessageHandler(InvalidMessage);

					xAPHubListener listener = Listener as xAPHubListener;
					if (listener != null)
					{

						listener.eventHubClientConnected 
							-= new xAPHubListener.HubConnectionHandler(HubClientConnection);
						listener.eventHubClientRenewed 
							-= new xAPHubListener.HubConnectionHandler(HubClientRenewal);
						listener.eventHubClientDisconnected 
							-= new xAPHubListener.HubDisconnectionHandler(HubClientDisconnected);
						listener.eventHubClientNotResponding
							-= new xAPHubListener.HubClientNotRespondingHandler(HubClientNotResponding);
						listener.eventHubHeartbeatReceived
							-= new xAPListener.MessageReceivedHandler(HubHeartbeatReceived);
					}
				}
			}
		}

		/// <summary>
		/// UIHandler entry point for output messages. Dispatches message to the UI thread 
		/// before calling the entry point routine.
		/// </summary>
		/// <param name="message">Message string</param>
		public void OutputMessageBarStatusMessage(string message)
		{
            // Logged on the calling thread, then queued with BeginInvoke. The call returns without
            // waiting, and messages keep their order on the UI thread. Whether the text becomes a
            // log row or status text is decided when the queued call runs.
            selmeLorLogger.LogTrace(message, "Viewer status bar");
            
			BeginInvoke(new OutputMessageBarHandler(
				OutputMessageBarStatusMessage_UIThread), new object[] { message });
		}

		/// <summary>
		/// Worker method that outputs a message to the UI's status bar
		/// </summary>
		/// <param name="message">string</param>
		private void OutputMessageBarStatusMessage_UIThread(string message)
		{
			if (StartupLog)
			{
				// The startup log needs at least one column to show rows. A width of -2 asks the
				// ListView to size the column to its header text.
				if (EventsGrid.Columns.Count == 0)
				{
					// Add a dummy column if necessary, this is for the startup log screen
					EventsGrid.Columns.Add("Compiling column definitions...", -2);
				}
				ListViewItem item = new ListViewItem(message);
				EventsGrid.Items.Add(item);
				
				// Scrolls so that the newest log row is visible.
				item.EnsureVisible();
			}
			else
			{
				SetBarPanelText(MessageBar, message);
			}
		}

		/// <summary>
		/// Edit | Select All Messages menu handler
		/// Delegated to EventsListView
		/// </summary>
		private void menuEditSelectAll_Activate(object sender, EventArgs e)
		{
			// The Edit and Tools handlers catch every exception and show its message in the status
			// bar, so a failing grid operation does not escape the menu click.
			try 
			{
				this.EventsGrid.SelectAll();
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}
	
		/// <summary>
		/// Edit | Delete Messages menu handler
		/// Delegated to EventsListView
		/// </summary>
		private void menuEditDelete_Activate(object sender, EventArgs e)
		{
			try 
			{
				this.EventsGrid.DeleteSelections(sender, e);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Edit | Copy Messages menu handler
		/// Delegated to EventsListView
		/// </summary>
		private void menuEditCopy_Activate(object sender, EventArgs e)
		{
			try 
			{
				this.EventsGrid.CopySelectedMessagesToClipboard(sender, e);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Edit | Cut Messages menu handler
		/// Delegated to EventsListView
		/// </summary>
		private void menuEditCut_Activate(object sender, EventArgs e)
		{
			try 
			{
				this.EventsGrid.CutSelections(sender, e);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Edit | View Message Properties menu handler
		/// Delegated to EventsListView
		/// </summary>
		private void menuEditViewMessage_Activate(object sender, EventArgs e)
		{
			// Unlike its neighbours, this handler has no try/catch.
			this.EventsGrid.HandleItemActivate(sender, e);
		}

		/// <summary>
		/// Tools | Resend Messages menu handler
		/// Delegated to EventsListView
		/// </summary>
		private void menuToolsResend_Activate(object sender, EventArgs e)
		{
			try 
			{
				this.EventsGrid.ResendSelectedItems(sender, e);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Tools | Options menu handler
		/// Displays the ToolsOptions modal dialog object to manage the Viewer state.
		/// </summary>
		private void menuToolsOptions_Activate(object sender, EventArgs e)
		{
			try
			{
				// Recreate from current configuration settings
				ToolsOptions t = new ToolsOptions(m_selmelor_config);
				// Only OK applies changes. The configuration is reloaded, the heartbeat is rebuilt
				// if it differs, and the tagging setting switches the grid's checkboxes.
				DialogResult result = t.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					// Update the config
					xAPConfig.Reload();
					UpdateFromSettings();

					// Setup display according to new tagging settings.
					bool tagging = Settings.Default.MessageTagging;
					EventsGrid.CheckBoxes = tagging;

					if (!tagging)
					{
						//If tagging is now disabled, get rid of any leftover tags.
						EventsGrid.MessageHistory.ClearFlaggedEvents();
					}
				}
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Load in device configuration information stored in selmelor.settings
		/// </summary>
		public void UpdateFromSettings()
		{
			bool changed = false;
			// Each UID field is held as a hex string and parsed before comparing; for example,
			// "FF" gives 255. Any one difference sets changed, and |= keeps it set.
			changed |= !(uint.Parse(m_listener.Heartbeat.UID.NetworkDomainID, NumberStyles.AllowHexSpecifier) == m_selmelor_config.NetworkDomainID);
			changed |= !(uint.Parse(m_listener.Heartbeat.UID.DeviceID, NumberStyles.AllowHexSpecifier) == m_selmelor_config.UniqueDeviceID);
			changed |= !(uint.Parse(m_listener.Heartbeat.UID.SubaddressNode, NumberStyles.AllowHexSpecifier) == m_selmelor_config.SubaddressNode);
			changed |= !(m_listener.Heartbeat.Interval == m_selmelor_config.HeartbeatInterval);
			// Flags a format mismatch. A change is detected when the current UID is in the old
			// format while extended UIDs are wanted, or in the new format while they are not.
			changed |= (xAPHeaderUID.IsOldFormatUID(m_listener.Heartbeat.UID.Value) == m_selmelor_config.UseExtendedUIDs);
			changed |= (m_listener.Heartbeat.Source.LogicalName != m_selmelor_config.HeaderSource);

			if (changed)
			{
				// The heartbeat is cloned and rebuilt rather than edited in place, then assigned
				// back whole. Fields not set here carry over from the clone.
				xAPHeartbeat new_hbeat = (xAPHeartbeat)m_listener.Heartbeat.Clone();
				new_hbeat.UID = new xAPHeaderUID(m_selmelor_config.NetworkDomainID, m_selmelor_config.UniqueDeviceID,
					m_selmelor_config.SubaddressNode, m_selmelor_config.UIDFormat);
				new_hbeat.Interval = m_selmelor_config.HeartbeatInterval;
				new_hbeat.Source = new xAPHeaderSource(m_selmelor_config.HeaderSource);
				
				m_listener.Heartbeat = new_hbeat;
			}
		}

		/// <summary>
		/// Help | xAP on the Web menu handler
		/// Activates a browser and attempts to navigate to an xAP site
		/// </summary>
		private void menuHelpxAPFramework_Activate(object sender, EventArgs e)
		{
			try
			{
				// Each help link follows one pattern: open a URLs constant, and show any failure
				// in the status bar.
				URLs.OnLinkClicked(URLs.XAP_FRAMEWORK_NET);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Help | xAP on the Web menu handler
		/// Activates a browser and attempts to navigate to an xAP site
		/// </summary>
		private void menuHelpxAPAutomation_Activate(object sender, EventArgs e)
		{
			try
			{
				URLs.OnLinkClicked(URLs.XAP_AUTOMATION_ORG);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Help | Learn More menu handler
		/// Activates a browser and attempts to navigate to the xAP presentation site
		/// </summary>
		private void menuHelpLearnMore_Activate(object sender, EventArgs e)
		{
			try
			{
				URLs.OnLinkClicked(URLs.XAP_PRESENTATION);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Help | About > Mailing List menu handler
		/// Activates a browser and attempts to navigate to the xAP mailing list
		/// </summary>
		private void menuHelpAboutMailingList_Activate(object sender, EventArgs e)
		{
			try
			{
				URLs.OnLinkClicked(URLs.XAP_MAILING_LIST);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Help | About > App Updates menu handler
		/// Activates a browser and attempts to navigate to a the viewer update page
		/// </summary>
		private void menuHelpAppUpdates_Activate(object sender, EventArgs e)
		{
			try
			{
				URLs.OnLinkClicked(URLs.APP_UPDATES);
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Help | About menu handler
		/// Launches the Viewer's about dialog
		/// </summary>
		private void menuHelpAbout_Activate(object sender, EventArgs e)
		{
			var dlg = new About();
			dlg.ShowDialog(this);
		}

		/// <summary>
		/// Context menu item handler
		/// Delegated to the handler for the Edit | View Message menu item
		/// </summary>
		private void menuMsgCtx_View_Activate(object sender, EventArgs e)
		{
			// The context menu handlers reuse the main menu handlers, so they share the same
			// exception handling.
			this.menuEditViewMessage_Activate(sender, e);
		}

		/// <summary>
		/// Context menu item handler
		/// Delegated to the handler for the Edit | Cut menu item
		/// </summary>
		private void menuMsgCtx_Cut_Activate(object sender, EventArgs e)
		{
			this.menuEditCut_Activate(sender, e);
		}
		
		/// <summary>
		/// Context menu item handler
		/// Delegated to the handler for the Edit | Copy menu item
		/// </summary>
		private void menuMsgCtx_Copy_Activate(object sender, EventArgs e)
		{
			this.menuEditCopy_Activate(sender, e);

		}
		
		/// <summary>
		/// Context menu item handler
		/// Delegated to the handler for the Edit | Delete menu item
		/// </summary>
		private void menuMsgCtx_Delete_Activate(object sender, EventArgs e)
		{
			this.menuEditDelete_Activate(sender, e);

		}
		
		/// <summary>
		/// Context menu item handler
		/// Delegated to the handler for the Tools | Resend Message menu item
		/// </summary>
		private void menuMsgCtx_Resend_Activate(object sender, EventArgs e)
		{
			this.menuToolsResend_Activate(sender, e);
		}

		/// <summary>
		/// Context menu item handler
		/// Delegated to the handler for the Edit | Clear All menu item
		/// </summary>
		private void menuEWSctx_ClearAll_Activate(object sender, EventArgs e)
		{
			this.menuEditClearAll_Activate(sender, e);
		}

		/// <summary>
		/// Edit | Clear All menu handler
		/// Removes all messages from the events control
		/// </summary>
		private void menuEditClearAll_Activate(object sender, EventArgs e)
		{
			try
			{
				this.SetBarPanelText(this.MessageBar, "Deleting...");
				this.EventsGrid.DeleteAllItems(sender, e);
				this.SetBarPanelText(this.MessageBar, "");
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Device Tree Navigator item context menu handler
		///		Updates the filter menu items from the selected device's settings
		/// </summary>
		private void contextTreeItem_BeforePopup(object sender, CancelEventArgs e)
		{
			try
			{
				// Get current selection
				TreeNode selected = DevicesTree.SelectedNode;
				// The filter items are enabled only when a node is selected. Their check marks are
				// then read back from the tree, so the menu shows that node's current settings.
				bool enabled = (selected != null);
				
				// Update indicators
				this.menuItemAllowMessages.Enabled = enabled;
				this.menuItemAllowHeartbeats.Enabled = enabled;
				this.menuItemAllowMessagesTo.Enabled = enabled;
				
				if (DevicesTree.SelectedNode != null)
				{
					this.menuItemAllowMessages.Checked = DevicesTree.ShowMessage(selected);
					this.menuItemAllowHeartbeats.Checked = DevicesTree.ShowHeartbeat(selected);
					this.menuItemAllowMessagesTo.Checked = DevicesTree.ShowTargetMessage(selected);
				}
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Device Tree Navigator item context menu handler
		/// </summary>
		private void menuTreeItemCtx_ForgetDevice_Activate(object sender, EventArgs e)
		{
			// Tree context commands are passed straight to DevicesTree.
			DevicesTree.menuTreeItemCtx_ForgetDevice_Activate(sender, e);
		}

		/// <summary>
		/// Device Tree Navigator item context menu handler
		/// </summary>
		private void menuTreeItemCtx_xAPMessages_Activate(object sender, EventArgs e)
		{
			DevicesTree.menuTreeItemCtx_xAPMessages_Activate(sender, e);
		}

		/// <summary>
		/// Device Tree Navigator item context menu handler
		/// </summary>
		private void menuTreeItemCtx_xAPTargetMessages_Activate(object sender, EventArgs e)
		{
			DevicesTree.menuTreeItemCtx_xAPTargetMessages_Activate(sender, e);
		}

		/// <summary>
		/// Device Tree Navigator item context menu handler
		/// </summary>
		private void menuTreeItemCtx_xAPHeartbeats_Activate(object sender, EventArgs e)
		{
			DevicesTree.menuTreeItemCtx_xAPHeartbeats_Activate(sender, e);
		}
		
		/// <summary>
		/// Reset Filters context menu option for Whitespace
		/// </summary>
		private void menuTreeItemCtx_ResetFilters_Activate(object sender, EventArgs e)
		{
			DevicesTree.menuTreeItemCtx_ResetFilters_Activate(sender, e);
		}
		
		/// <summary>
		/// Ignore All Other Devices context menu option for Whitespace
		/// </summary>
		private void menuTreeItemCtx_IgnoreAllOtherDevices_Activate(object sender, EventArgs e)
		{
			DevicesTree.menuTreeItemCtx_IgnoreAllOtherDevices_Activate(sender, e);
		}

		/// <summary>
		/// Processes the Tools | Show Tooltips menu/toolbar button. Toggles the display
		/// of the message tooltip when the user moves the mouse over an event list item.
		/// 
		/// This is performed through a property change event that updates the UI.
		/// </summary>
		private void menuToolsShowMessageTooltips_Activate(object sender, EventArgs e)
		{
			// Flips the stored setting. OnShowMessageTooltipsChanged then updates the button, the
			// menu check and the grid, because the new value now differs from the button.
			Settings.Default.ShowMessageTooltips = !Settings.Default.ShowMessageTooltips;
			OnShowMessageTooltipsChanged();
		}

		/// <summary>
		/// Processes the column selector menu/toolbar button. Displays the ColumnSelector dialog,
		/// then updates the view.
		/// </summary>
		private void menuToolsColumnSelector_Activate(object sender, EventArgs e)
		{
			//Gather the current view data.
			EventsGrid.GridViewData.UpdateFromList(EventsGrid);
			// The grid's current state is copied into GridViewData first, so the dialog opens on
			// what is on screen. Cancel leaves the grid unchanged.
			ColumnSelector sel = new ColumnSelector(EventsGrid.GridViewData);

			if (sel.ShowDialog(this) == DialogResult.OK)
			{
				//Update the list with the new view.
				EventsGrid.GridViewData = sel.GridViewData;
			}
		}

		/// <summary>
		/// Edit | Forget All Devices menu handler. Removes all messages and
		/// resets the devices tree.
		/// </summary>
		private void menuEditForgetDevices_Activate(object sender, EventArgs e)
		{
			try
			{
				this.SetBarPanelText(this.MessageBar, "Deleting...");
				// Messages are deleted before the tree is reset.
				this.EventsGrid.DeleteAllItems(sender, e);
				this.DevicesTree.Reset();
				this.SetBarPanelText(this.MessageBar, "");
			}
			catch (Exception ex)
			{
				this.SetBarPanelText(this.MessageBar, ex.Message);
			}
		}

		/// <summary>
		/// Processes Tools | Start menu commands
		/// </summary>
		private void menuToolsStartListening_Activate(object sender, EventArgs e)
		{
			UnPauseMessageDisplay();
		}

		/// <summary>
		/// Processes Tools | Pause menu commands
		/// </summary>
		private void menuToolsPauseListening_Activate(object sender, EventArgs e)
		{
			PauseMessageDisplay();
		}

		/// <summary>
		/// Open message history file from disk
		/// </summary>
		private void menuFileOpen_Activate(object sender, EventArgs e)
		{
			// HistoryLoader receives this form as its UI. Messages it replays carry the loader as
			// sender, which is why the receive handlers let them through while paused.
			HistoryLoader loader = new HistoryLoader(this);
			loader.Load();
		}

		/// <summary>
		/// Save message history to disk
		/// </summary>
		private void menuFileSave_Activate(object sender, EventArgs e)
		{
			HistorySaver saver = new HistorySaver(this);
			saver.Save();
		}
		
		/// <summary>
		/// Graphical updates to the UI if the tooltips property is changed.
		/// </summary>
		private void OnShowMessageTooltipsChanged()
		{
			bool show_tooltips = Settings.Default.ShowMessageTooltips;
			if (messageTabToolStripButtonToolTips.Checked != show_tooltips)
			{
				this.messageTabToolStripButtonToolTips.Checked = show_tooltips;
				this.menuToolsShowMessageTooltips.Checked = show_tooltips;

				EventsGrid.xAPMessageTooltips = show_tooltips;
			}
		}

		void DevicesTree_DevicesCountUpdated(Object sender, EventArgs e)
		{
			UpdateDevicesStatusBar();
		}
		
		void DevicesTree_SubaddressCountUpdated(Object sender, EventArgs e)
		{
			UpdateSubaddressStatusBar();
		}
        
		private void Application_Idle(object sender, EventArgs e)
		{
			// Flushes trace output on each idle pass.
			Trace.Flush();

			// Update the Message Total only if there is a count > 0.
			if (m_msg_total_count > 0)
			{
				// Writes the pending total and zeroes the marker. Because of the check above, a
				// reported total of 0 is never written.
				this.MessageTotalPanelFormatUpdate();
				m_msg_total_count = 0;
			}
		}

		/// <summary>
		/// Save the current message format view to disk as part of the 
		/// view persistence contract
		/// </summary>
		private void SaveViews()
		{
			// Nothing is saved until a view has been built.
			if (EventsGrid.GridViewData == null) return;
			Stream stream = null;
			FileInfo view_file = null;

			try 
			{ 
				//Update the view.
				EventsGrid.GridViewData.UpdateFromList(EventsGrid);

				IFormatter formatter = new BinaryFormatter();
				view_file = new FileInfo(DATA_PATHS.VIEWS_CONFIG_FILE);
				DirectoryInfo info = view_file.Directory;
				// Creates the data directory on the first save.
				if (!info.Exists)
				{
					info.Create();
				}

				stream = view_file.OpenWrite();
				formatter.Serialize(stream, EventsGrid.GridViewData);
				stream.Close();					
			} 
			catch (Exception ex) 
			{
				MessageBox.Show(ex.Message, "Error saving events grid format data", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);

				// On failure the stream is closed and the view file deleted. The next LoadViews
				// then finds no file and builds the default view.
				if (stream != null) stream.Close();
				// Delete any files that might have written so far
				if (view_file != null)
				{
					view_file.Delete();
				}
			}
		}

		///<summary>
		/// Set the current buttons state depending on whether or not a message
		/// is currently selected in the events list.
		///</summary>
		private void EventsGrid_SelectedIndexChanged(object sender, EventArgs e)
		{
			// One flag drives every message command that needs a selection: cut, copy, delete,
			// resend and view, across the main menu, the context menu and the toolbar.
			bool anythingSelected = (EventsGrid.SelectedItems.Count > 0);
			this.menuEditCut.Enabled = anythingSelected;
            this.menuEditCopy.Enabled = anythingSelected;
            this.menuEditDelete.Enabled = anythingSelected;
            this.menuToolsResend.Enabled = anythingSelected;
            this.menuItemMessagesResend.Enabled = anythingSelected;
            this.messageTabToolStripButtonResend.Enabled = anythingSelected;
            this.menuEditViewMessage.Enabled = anythingSelected;
            this.menuItemMessagesProperties.Enabled = anythingSelected;
			this.messageTabToolStripButtonProperties.Enabled = anythingSelected;
		}

		private void tab_Click(object sender, EventArgs e)
		{
			// Raised for clicks on tabControlLeft. The filter text is rebuilt each time the
			// Filtering tab is the selected tab, so it shows the tree's filters at that moment.
			if (sender is TabControl)
			{
				TabControl s = sender as TabControl;
				if (s.SelectedTab == filterTab) 
				{
					// refresh filter text
					this.richTextBox1.Lines = DevicesTree.GetFilterDescriptions();
					FormatFilterBox();
				}
			}
		}

		private void FormatFilterBox()
		{
			RichTextBox r = this.richTextBox1;
			// ReadOnly is lifted while the tags are stripped and restored afterwards. Red spans
			// are processed before green ones.
			r.SuspendLayout();
			r.ReadOnly = false;

			ColourText(r, "<r>", "</r>", Color.Red);
			ColourText(r, "<g>", "</g>", Color.Green);

			r.ResumeLayout();
			r.ReadOnly = true;
		}

		private void ColourText(RichTextBox r, string startTag, string endTag, Color colour)
		{
			// Each loop pass handles the first remaining start tag. It deletes the start tag,
			// colours the text up to the end tag, then deletes the end tag. The end index was
			// found before the start tag was removed, so it is shifted left by startLen. For
			// "a<r>bc</r>d", start is 1 and end is 6. Removing "<r>" leaves "abc</r>d", "bc" at
			// index 1 is coloured, and "</r>" at index 3 is removed, giving "abcd".
			int startLen = startTag.Length;
			int endLen = endTag.Length;
			int start =0;
			while ((start = r.Find(startTag)) >= 0) {
				int end = r.Find(endTag);
				if ((end = r.Find(endTag)) >= 0)
				{
					r.Select(start, startLen);
					r.SelectedText = string.Empty;
					r.Select(start, end-startLen-start);
					r.SelectionColor = colour;
					r.Select(end-startLen, endLen);
					r.SelectedText = string.Empty;
					r.DeselectAll();
				}
			}
		}

		private void setFilterMode(object sender, EventArgs e)
		{
			// Only radioButton1 is wired to this handler. Choosing "Keep only filtered messages"
			// unchecks radioButton1, which raises CheckedChanged with Checked false, so
			// KeepAllMessages follows either choice.
			if (sender is RadioButton)
			{
				RadioButton r = sender as RadioButton;
				if (r == radioButton1) {
					this.EventsGrid.KeepAllMessages = r.Checked;
				}
			}

		}

		private void menuToolsShowMessageShowLatest_Activate(object sender, EventArgs e)
		{
			// Clears the selection and scrolls to the last row. With no rows, only the selection
			// is cleared.
			this.EventsGrid.SelectedItems.Clear();
			if (this.EventsGrid.Items.Count >=1)
			{
				this.EventsGrid.EnsureVisible(this.EventsGrid.Items.Count-1);
			}
		}

		private void ClassFilterCombo_TextChanged(object sender, EventArgs e)
		{
			// An empty box restores the identity filter. An invalid expression turns the text red
			// and leaves the previous filter in effect. A valid one turns the text black and is
			// installed through the filter's Match method.
			MessageFilter filter;
			if (ClassFilterRegexCombo.Text.Length > 0)
			{
				filter = new ClassRegexFilter(ClassFilterRegexCombo.Text);
			}
			else
			{
				filter = new IdentityFilter();
			}

			if (filter.IsValid)
			{
				ClassFilterRegexCombo.ForeColor = Color.Black;
				EventsGrid.ClassFilter = filter.Match;
			}
			else
			{
				ClassFilterRegexCombo.ForeColor = Color.Red;
			}
		}

		private void NotClassFilterCombo_TextChanged(object sender, EventArgs e)
		{
			// Same rules as the show box, except that the filter's Filter method becomes the
			// grid's NotClassFilter.
			MessageFilter filter;
			if (NotClassFilterRegexCombo.Text.Length > 0)
			{
				filter = new ClassRegexFilter(NotClassFilterRegexCombo.Text);
			}
			else
			{
				filter = new IdentityFilter();
			}

			if (filter.IsValid)
			{
				NotClassFilterRegexCombo.ForeColor = Color.Black;
				EventsGrid.NotClassFilter = filter.Filter;
			}
			else
			{
				NotClassFilterRegexCombo.ForeColor = Color.Red;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the container that InitializeComponent filled. The listener is shut down
			// separately, in MainForm_Closing.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.imageListMenu = new System.Windows.Forms.ImageList(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.sbPanelText = new System.Windows.Forms.StatusBarPanel();
			this.sbPanelDevices = new System.Windows.Forms.StatusBarPanel();
			this.sbPanelSubaddresses = new System.Windows.Forms.StatusBarPanel();
			this.sbPanelRate = new System.Windows.Forms.StatusBarPanel();
			this.sbPanelTotal = new System.Windows.Forms.StatusBarPanel();
			this.saveHistoryDialog = new System.Windows.Forms.SaveFileDialog();
			this.openHistoryDialog = new System.Windows.Forms.OpenFileDialog();
			this.devicesMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemForgetDevice = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemResetFilters = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemIgnoreAllOtherDevices = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAllowHeartbeats = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAllowMessages = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAllowMessagesTo = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemForgetAllDevices = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemDeviceProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.messagesMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItemMessagesProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemMessagesCut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMessagesCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemMessagesDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemMessagesClearAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemMessagesResend = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControlLeft = new System.Windows.Forms.TabControl();
			this.devicesTab = new System.Windows.Forms.TabPage();
			this.deviceTreePanel = new System.Windows.Forms.Panel();
			this.deviceTabToolStrip = new System.Windows.Forms.ToolStrip();
			this.deviceTabToolStripButtonForgetAll = new System.Windows.Forms.ToolStripButton();
			this.deviceTabToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.filterTab = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.NotClassFilterRegexCombo = new System.Windows.Forms.ComboBox();
			this.ClassFilterRegexCombo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.tabControlRight = new System.Windows.Forms.TabControl();
			this.messagesTab = new System.Windows.Forms.TabPage();
			this.messageListPanel = new System.Windows.Forms.Panel();
			this.messageTabToolStrip = new System.Windows.Forms.ToolStrip();
			this.messageTabToolStripButtonClearAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.messageTabToolStripButtonRun = new System.Windows.Forms.ToolStripButton();
			this.messageTabToolStripButtonPause = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.messageTabToolStripButtonShowLatest = new System.Windows.Forms.ToolStripButton();
			this.messageTabToolStripButtonToolTips = new System.Windows.Forms.ToolStripButton();
			this.messageTabToolStripButtonResend = new System.Windows.Forms.ToolStripButton();
			this.messageTabToolStripButtonProperties = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.messageTabToolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
			this.messageTabToolStripButtonSave = new System.Windows.Forms.ToolStripButton();
			this.messageTabToolStripLabel = new System.Windows.Forms.ToolStripLabel();
			this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFileExit = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditCut = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditClearAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditForgetDevices = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.menuEditViewMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuToolsOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuToolsColumnSelector = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.menuToolsResend = new System.Windows.Forms.ToolStripMenuItem();
			this.menuToolsShowMessageTooltips = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.menuToolsStartListening = new System.Windows.Forms.ToolStripMenuItem();
			this.menuToolsPauseListening = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.xAPOnTheWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelDevices)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelSubaddresses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelRate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelTotal)).BeginInit();
			this.devicesMenuStrip.SuspendLayout();
			this.messagesMenuStrip.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabControlLeft.SuspendLayout();
			this.devicesTab.SuspendLayout();
			this.deviceTabToolStrip.SuspendLayout();
			this.filterTab.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabControlRight.SuspendLayout();
			this.messagesTab.SuspendLayout();
			this.messageTabToolStrip.SuspendLayout();
			this.mainMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// imageListMenu
			this.imageListMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMenu.ImageStream")));
			this.imageListMenu.TransparentColor = System.Drawing.Color.Magenta;
			this.imageListMenu.Images.SetKeyName(0, "");
			this.imageListMenu.Images.SetKeyName(1, "");
			this.imageListMenu.Images.SetKeyName(2, "");
			this.imageListMenu.Images.SetKeyName(3, "");
			this.imageListMenu.Images.SetKeyName(4, "");
			this.imageListMenu.Images.SetKeyName(5, "");
			this.imageListMenu.Images.SetKeyName(6, "");
			this.imageListMenu.Images.SetKeyName(7, "");
			this.imageListMenu.Images.SetKeyName(8, "");
			this.imageListMenu.Images.SetKeyName(9, "");
			this.imageListMenu.Images.SetKeyName(10, "");
			this.imageListMenu.Images.SetKeyName(11, "");
			this.imageListMenu.Images.SetKeyName(12, "");
			this.imageListMenu.Images.SetKeyName(13, "");
			this.imageListMenu.Images.SetKeyName(14, "");
			this.imageListMenu.Images.SetKeyName(15, "");
			this.imageListMenu.Images.SetKeyName(16, "");
			this.imageListMenu.Images.SetKeyName(17, "");
			this.imageListMenu.Images.SetKeyName(18, "");
			this.imageListMenu.Images.SetKeyName(19, "");
			this.imageListMenu.Images.SetKeyName(20, "");
			this.imageListMenu.Images.SetKeyName(21, "");
			this.imageListMenu.Images.SetKeyName(22, "xAPHeartbeat.bmp");
			this.imageListMenu.Images.SetKeyName(23, "");
			this.imageListMenu.Images.SetKeyName(24, "Heart.ico");
			// statusBar1
			this.statusBar1.Location = new System.Drawing.Point(0, 494);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.sbPanelText,
				this.sbPanelDevices,
				this.sbPanelSubaddresses,
				this.sbPanelRate,
				this.sbPanelTotal});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(826, 22);
			this.statusBar1.TabIndex = 4;
			// sbPanelText
			this.sbPanelText.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sbPanelText.Name = "sbPanelText";
			this.sbPanelText.Width = 449;
			// sbPanelDevices
			this.sbPanelDevices.Name = "sbPanelDevices";
			this.sbPanelDevices.Text = "Devices:";
			this.sbPanelDevices.ToolTipText = "Number of xAP devices currently operational";
			this.sbPanelDevices.Width = 85;
			// sbPanelSubaddresses
			this.sbPanelSubaddresses.Name = "sbPanelSubaddresses";
			this.sbPanelSubaddresses.Text = "Subs: ";
			this.sbPanelSubaddresses.ToolTipText = "The number of hardware nodeName UIDs detected";
			this.sbPanelSubaddresses.Width = 75;
			// sbPanelRate
			this.sbPanelRate.Name = "sbPanelRate";
			this.sbPanelRate.Text = "Rate: ";
			this.sbPanelRate.ToolTipText = "Average frequency of xAP messages arrival";
			// sbPanelTotal
			this.sbPanelTotal.Name = "sbPanelTotal";
			this.sbPanelTotal.Text = "Total: ";
			this.sbPanelTotal.ToolTipText = "Total number of xAP messages received";
			// saveHistoryDialog
			this.saveHistoryDialog.DefaultExt = "xvw";
			this.saveHistoryDialog.FileName = "xAPMessageHistory.xvw";
			this.saveHistoryDialog.Filter = "Viewer files (*.xvw)|*.xvw|All files (*.*)|*.*";
			this.saveHistoryDialog.Title = "Save the Viewer message history to a file";
			// openHistoryDialog
			this.openHistoryDialog.DefaultExt = "xvw";
			this.openHistoryDialog.FileName = "xAPMessageHistory.xvw";
			this.openHistoryDialog.Filter = "Viewer files (*.xvw)|*.xvw|All files (*.*)|*.*";
			this.openHistoryDialog.Title = "Open a previous Viewer message history log";
			// devicesMenuStrip
			this.devicesMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemForgetDevice,
				this.toolStripSeparator3,
				this.menuItemResetFilters,
				this.menuItemIgnoreAllOtherDevices,
				this.menuItemAllowHeartbeats,
				this.menuItemAllowMessages,
				this.menuItemAllowMessagesTo,
				this.toolStripSeparator4,
				this.menuItemForgetAllDevices,
				this.toolStripSeparator14,
				this.menuItemDeviceProperties});
			this.devicesMenuStrip.Name = "deviceTreeContextMenuStrip";
			this.devicesMenuStrip.ShowCheckMargin = true;
			this.devicesMenuStrip.ShowImageMargin = false;
			this.devicesMenuStrip.Size = new System.Drawing.Size(202, 198);
			this.devicesMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextTreeItem_BeforePopup);
			// menuItemForgetDevice
			this.menuItemForgetDevice.Image = ((System.Drawing.Image)(resources.GetObject("menuItemForgetDevice.Image")));
			this.menuItemForgetDevice.Name = "menuItemForgetDevice";
			this.menuItemForgetDevice.Size = new System.Drawing.Size(201, 22);
			this.menuItemForgetDevice.Text = "Forget Device";
			this.menuItemForgetDevice.Click += new System.EventHandler(this.menuTreeItemCtx_ForgetDevice_Activate);
			// toolStripSeparator3
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(198, 6);
			// menuItemResetFilters
			this.menuItemResetFilters.Name = "menuItemResetFilters";
			this.menuItemResetFilters.Size = new System.Drawing.Size(201, 22);
			this.menuItemResetFilters.Text = "Reset Filters";
			this.menuItemResetFilters.Click += new System.EventHandler(this.menuTreeItemCtx_ResetFilters_Activate);
			// menuItemIgnoreAllOtherDevices
			this.menuItemIgnoreAllOtherDevices.Name = "menuItemIgnoreAllOtherDevices";
			this.menuItemIgnoreAllOtherDevices.Size = new System.Drawing.Size(201, 22);
			this.menuItemIgnoreAllOtherDevices.Text = "Ignore All Other Devices";
			this.menuItemIgnoreAllOtherDevices.Click += new System.EventHandler(this.menuTreeItemCtx_IgnoreAllOtherDevices_Activate);
			// menuItemAllowHeartbeats
			this.menuItemAllowHeartbeats.Checked = true;
			this.menuItemAllowHeartbeats.CheckOnClick = true;
			this.menuItemAllowHeartbeats.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuItemAllowHeartbeats.Name = "menuItemAllowHeartbeats";
			this.menuItemAllowHeartbeats.Size = new System.Drawing.Size(201, 22);
			this.menuItemAllowHeartbeats.Text = "xAP Heartbeats from";
			this.menuItemAllowHeartbeats.Click += new System.EventHandler(this.menuTreeItemCtx_xAPHeartbeats_Activate);
			// menuItemAllowMessages
			this.menuItemAllowMessages.Checked = true;
			this.menuItemAllowMessages.CheckOnClick = true;
			this.menuItemAllowMessages.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuItemAllowMessages.Name = "menuItemAllowMessages";
			this.menuItemAllowMessages.Size = new System.Drawing.Size(201, 22);
			this.menuItemAllowMessages.Text = "xAP Messages from";
			this.menuItemAllowMessages.Click += new System.EventHandler(this.menuTreeItemCtx_xAPMessages_Activate);
			// menuItemAllowMessagesTo
			this.menuItemAllowMessagesTo.CheckOnClick = true;
			this.menuItemAllowMessagesTo.Name = "menuItemAllowMessagesTo";
			this.menuItemAllowMessagesTo.Size = new System.Drawing.Size(201, 22);
			this.menuItemAllowMessagesTo.Text = "xAP Messages to";
			this.menuItemAllowMessagesTo.Click += new System.EventHandler(this.menuTreeItemCtx_xAPTargetMessages_Activate);
			// toolStripSeparator4
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(198, 6);
			// menuItemForgetAllDevices
			this.menuItemForgetAllDevices.Image = ((System.Drawing.Image)(resources.GetObject("menuItemForgetAllDevices.Image")));
			this.menuItemForgetAllDevices.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuItemForgetAllDevices.Name = "menuItemForgetAllDevices";
			this.menuItemForgetAllDevices.Size = new System.Drawing.Size(201, 22);
			this.menuItemForgetAllDevices.Text = "Forget All Devices";
			this.menuItemForgetAllDevices.Click += new System.EventHandler(this.menuEditForgetDevices_Activate);
			// toolStripSeparator14
			this.toolStripSeparator14.Name = "toolStripSeparator14";
			this.toolStripSeparator14.Size = new System.Drawing.Size(198, 6);
			// menuItemDeviceProperties
			this.menuItemDeviceProperties.Enabled = false;
			this.menuItemDeviceProperties.Name = "menuItemDeviceProperties";
			this.menuItemDeviceProperties.Size = new System.Drawing.Size(201, 22);
			this.menuItemDeviceProperties.Text = "Properties...";
			// messagesMenuStrip
			this.messagesMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemMessagesProperties,
				this.toolStripSeparator5,
				this.menuItemMessagesCut,
				this.menuItemMessagesCopy,
				this.menuItemMessagesDelete,
				this.toolStripSeparator13,
				this.menuItemMessagesClearAll,
				this.toolStripSeparator6,
				this.menuItemMessagesResend});
			this.messagesMenuStrip.Name = "messagesMenuStrip";
			this.messagesMenuStrip.Size = new System.Drawing.Size(119, 154);
			// menuItemMessagesProperties
			this.menuItemMessagesProperties.Image = global::PRINOLOR.xAP.Applications.Viewer.Properties.Resources.application_get;
			this.menuItemMessagesProperties.Name = "menuItemMessagesProperties";
			this.menuItemMessagesProperties.Size = new System.Drawing.Size(118, 22);
			this.menuItemMessagesProperties.Text = "View";
			this.menuItemMessagesProperties.Click += new System.EventHandler(this.menuMsgCtx_View_Activate);
			// toolStripSeparator5
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(115, 6);
			// menuItemMessagesCut
			this.menuItemMessagesCut.Image = global::PRINOLOR.xAP.Applications.Viewer.Properties.Resources.Cut;
			this.menuItemMessagesCut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuItemMessagesCut.Name = "menuItemMessagesCut";
			this.menuItemMessagesCut.Size = new System.Drawing.Size(118, 22);
			this.menuItemMessagesCut.Text = "Cut";
			this.menuItemMessagesCut.Click += new System.EventHandler(this.menuMsgCtx_Cut_Activate);
			// menuItemMessagesCopy
			this.menuItemMessagesCopy.Image = global::PRINOLOR.xAP.Applications.Viewer.Properties.Resources.Copy;
			this.menuItemMessagesCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuItemMessagesCopy.Name = "menuItemMessagesCopy";
			this.menuItemMessagesCopy.Size = new System.Drawing.Size(118, 22);
			this.menuItemMessagesCopy.Text = "Copy";
			this.menuItemMessagesCopy.Click += new System.EventHandler(this.menuMsgCtx_Copy_Activate);
			// menuItemMessagesDelete
			this.menuItemMessagesDelete.Image = global::PRINOLOR.xAP.Applications.Viewer.Properties.Resources.Delete;
			this.menuItemMessagesDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuItemMessagesDelete.Name = "menuItemMessagesDelete";
			this.menuItemMessagesDelete.Size = new System.Drawing.Size(118, 22);
			this.menuItemMessagesDelete.Text = "Delete";
			this.menuItemMessagesDelete.Click += new System.EventHandler(this.menuMsgCtx_Delete_Activate);
			// toolStripSeparator13
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			this.toolStripSeparator13.Size = new System.Drawing.Size(115, 6);
			// menuItemMessagesClearAll
			this.menuItemMessagesClearAll.Image = ((System.Drawing.Image)(resources.GetObject("menuItemMessagesClearAll.Image")));
			this.menuItemMessagesClearAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuItemMessagesClearAll.Name = "menuItemMessagesClearAll";
			this.menuItemMessagesClearAll.Size = new System.Drawing.Size(118, 22);
			this.menuItemMessagesClearAll.Text = "Clear All";
			this.menuItemMessagesClearAll.Click += new System.EventHandler(this.menuEditClearAll_Activate);
			// toolStripSeparator6
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(115, 6);
			// menuItemMessagesResend
			this.menuItemMessagesResend.Image = global::PRINOLOR.xAP.Applications.Viewer.Properties.Resources.transmit_blue;
			this.menuItemMessagesResend.Name = "menuItemMessagesResend";
			this.menuItemMessagesResend.Size = new System.Drawing.Size(118, 22);
			this.menuItemMessagesResend.Text = "Send";
			this.menuItemMessagesResend.Click += new System.EventHandler(this.menuMsgCtx_Resend_Activate);
			// toolStripContainer1
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(826, 470);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(826, 494);
			this.toolStripContainer1.TabIndex = 8;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.mainMenuStrip);
			// splitContainer1
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.tabControlLeft);
			this.splitContainer1.Panel2.Controls.Add(this.tabControlRight);
			this.splitContainer1.Size = new System.Drawing.Size(826, 470);
			this.splitContainer1.SplitterDistance = 193;
			this.splitContainer1.TabIndex = 6;
			// tabControlLeft
			this.tabControlLeft.Controls.Add(this.devicesTab);
			this.tabControlLeft.Controls.Add(this.filterTab);
			this.tabControlLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlLeft.ImageList = this.imageListMenu;
			this.tabControlLeft.Location = new System.Drawing.Point(0, 0);
			this.tabControlLeft.Name = "tabControlLeft";
			this.tabControlLeft.SelectedIndex = 0;
			this.tabControlLeft.Size = new System.Drawing.Size(193, 470);
			this.tabControlLeft.TabIndex = 0;
			this.tabControlLeft.Click += new System.EventHandler(this.tab_Click);
			// devicesTab
			this.devicesTab.Controls.Add(this.deviceTreePanel);
			this.devicesTab.Controls.Add(this.deviceTabToolStrip);
			this.devicesTab.ImageKey = "TreeView";
			this.devicesTab.Location = new System.Drawing.Point(4, 23);
			this.devicesTab.Name = "devicesTab";
			this.devicesTab.Padding = new System.Windows.Forms.Padding(3);
			this.devicesTab.Size = new System.Drawing.Size(185, 443);
			this.devicesTab.TabIndex = 0;
			this.devicesTab.Text = "Devices";
			this.devicesTab.ToolTipText = "Observed devices on the xAP network arranged hierarchically by source address";
			this.devicesTab.UseVisualStyleBackColor = true;
			// deviceTreePanel
			this.deviceTreePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deviceTreePanel.Location = new System.Drawing.Point(3, 3);
			this.deviceTreePanel.Name = "deviceTreePanel";
			this.deviceTreePanel.Size = new System.Drawing.Size(179, 412);
			this.deviceTreePanel.TabIndex = 1;
			// deviceTabToolStrip
			this.deviceTabToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.deviceTabToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.deviceTabToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.deviceTabToolStripButtonForgetAll,
				this.deviceTabToolStripLabel,
				this.toolStripSeparator16});
			this.deviceTabToolStrip.Location = new System.Drawing.Point(3, 415);
			this.deviceTabToolStrip.Name = "deviceTabToolStrip";
			this.deviceTabToolStrip.Size = new System.Drawing.Size(179, 25);
			this.deviceTabToolStrip.TabIndex = 0;
			// deviceTabToolStripButtonForgetAll
			this.deviceTabToolStripButtonForgetAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.deviceTabToolStripButtonForgetAll.Image = ((System.Drawing.Image)(resources.GetObject("deviceTabToolStripButtonForgetAll.Image")));
			this.deviceTabToolStripButtonForgetAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deviceTabToolStripButtonForgetAll.Name = "deviceTabToolStripButtonForgetAll";
			this.deviceTabToolStripButtonForgetAll.Size = new System.Drawing.Size(23, 22);
			this.deviceTabToolStripButtonForgetAll.Text = "toolStripButton1";
			this.deviceTabToolStripButtonForgetAll.ToolTipText = "Forget All Devices";
			this.deviceTabToolStripButtonForgetAll.Click += new System.EventHandler(this.menuEditForgetDevices_Activate);
			// deviceTabToolStripLabel
			this.deviceTabToolStripLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.deviceTabToolStripLabel.AutoToolTip = true;
			this.deviceTabToolStripLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.deviceTabToolStripLabel.Name = "deviceTabToolStripLabel";
			this.deviceTabToolStripLabel.Size = new System.Drawing.Size(75, 22);
			this.deviceTabToolStripLabel.Text = "xAP Network";
			this.deviceTabToolStripLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// toolStripSeparator16
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
			// filterTab
			this.filterTab.Controls.Add(this.groupBox3);
			this.filterTab.Controls.Add(this.groupBox2);
			this.filterTab.Controls.Add(this.groupBox1);
			this.filterTab.ImageKey = "Filter2.bmp";
			this.filterTab.Location = new System.Drawing.Point(4, 23);
			this.filterTab.Name = "filterTab";
			this.filterTab.Padding = new System.Windows.Forms.Padding(3);
			this.filterTab.Size = new System.Drawing.Size(185, 443);
			this.filterTab.TabIndex = 1;
			this.filterTab.Text = "Filtering";
			this.filterTab.UseVisualStyleBackColor = true;
			// groupBox3
			this.groupBox3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.NotClassFilterRegexCombo);
			this.groupBox3.Controls.Add(this.ClassFilterRegexCombo);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupBox3.Location = new System.Drawing.Point(3, 317);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(179, 123);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Class Filter";
			// label3
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 107);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(110, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Both case insensitive.";
			// label2
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(135, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Hide classes matching this:";
			// NotClassFilterRegexCombo
			this.NotClassFilterRegexCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.NotClassFilterRegexCombo.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.NotClassFilterRegexCombo.FormattingEnabled = true;
			this.NotClassFilterRegexCombo.Items.AddRange(new object[] {
				"hbeat",
				"^xAPBSC",
				"^xAPBSC\\.(Cmd|Event)$",
				"^xAPBSC\\.(Cmd|Query|Event)$",
				"^xAPBSC\\.(Event|Info)$"});
			this.NotClassFilterRegexCombo.Location = new System.Drawing.Point(3, 84);
			this.NotClassFilterRegexCombo.Name = "NotClassFilterRegexCombo";
			this.NotClassFilterRegexCombo.Size = new System.Drawing.Size(173, 22);
			this.NotClassFilterRegexCombo.TabIndex = 2;
			this.NotClassFilterRegexCombo.TextChanged += new System.EventHandler(this.NotClassFilterCombo_TextChanged);
			// ClassFilterRegexCombo
			this.ClassFilterRegexCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ClassFilterRegexCombo.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ClassFilterRegexCombo.FormattingEnabled = true;
			this.ClassFilterRegexCombo.Items.AddRange(new object[] {
				"hbeat",
				"^xAPBSC",
				"^xAPBSC\\.(Cmd|Event)$",
				"^xAPBSC\\.(Cmd|Query|Event)$",
				"^xAPBSC\\.(Event|Info)$"});
			this.ClassFilterRegexCombo.Location = new System.Drawing.Point(3, 43);
			this.ClassFilterRegexCombo.Name = "ClassFilterRegexCombo";
			this.ClassFilterRegexCombo.Size = new System.Drawing.Size(173, 22);
			this.ClassFilterRegexCombo.TabIndex = 0;
			this.ClassFilterRegexCombo.TextChanged += new System.EventHandler(this.ClassFilterCombo_TextChanged);
			// label1
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(160, 26);
			this.label1.TabIndex = 1;
			this.label1.Text = "Show message classes\r\nmatching this regular expression:";
			// groupBox2
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.richTextBox1);
			this.groupBox2.Location = new System.Drawing.Point(3, 69);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(179, 245);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Device Filters";
			// richTextBox1
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox1.Location = new System.Drawing.Point(3, 16);
			this.richTextBox1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(173, 226);
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.Text = "";
			// groupBox1
			this.groupBox1.Controls.Add(this.radioButton2);
			this.groupBox1.Controls.Add(this.radioButton1);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(179, 66);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Message History";
			// radioButton2
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(6, 42);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(156, 17);
			this.radioButton2.TabIndex = 1;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "Keep only filtered messages";
			this.radioButton2.UseVisualStyleBackColor = true;
			// radioButton1
			this.radioButton1.AutoSize = true;
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new System.Drawing.Point(6, 19);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(113, 17);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Keep all messages";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.setFilterMode);
			// tabControlRight
			this.tabControlRight.Controls.Add(this.messagesTab);
			this.tabControlRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControlRight.ImageList = this.imageListMenu;
			this.tabControlRight.Location = new System.Drawing.Point(0, 0);
			this.tabControlRight.Name = "tabControlRight";
			this.tabControlRight.SelectedIndex = 0;
			this.tabControlRight.Size = new System.Drawing.Size(629, 470);
			this.tabControlRight.TabIndex = 0;
			// messagesTab
			this.messagesTab.Controls.Add(this.messageListPanel);
			this.messagesTab.Controls.Add(this.messageTabToolStrip);
			this.messagesTab.ImageKey = "List";
			this.messagesTab.Location = new System.Drawing.Point(4, 23);
			this.messagesTab.Name = "messagesTab";
			this.messagesTab.Padding = new System.Windows.Forms.Padding(3);
			this.messagesTab.Size = new System.Drawing.Size(621, 443);
			this.messagesTab.TabIndex = 0;
			this.messagesTab.Text = "Messages";
			this.messagesTab.UseVisualStyleBackColor = true;
			// messageListPanel
			this.messageListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.messageListPanel.Location = new System.Drawing.Point(3, 3);
			this.messageListPanel.Name = "messageListPanel";
			this.messageListPanel.Size = new System.Drawing.Size(615, 412);
			this.messageListPanel.TabIndex = 1;
			// messageTabToolStrip
			this.messageTabToolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.messageTabToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.messageTabToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.messageTabToolStripButtonClearAll,
				this.toolStripSeparator15,
				this.messageTabToolStripButtonRun,
				this.messageTabToolStripButtonPause,
				this.toolStripSeparator1,
				this.messageTabToolStripButtonShowLatest,
				this.messageTabToolStripButtonToolTips,
				this.messageTabToolStripButtonResend,
				this.messageTabToolStripButtonProperties,
				this.toolStripSeparator2,
				this.messageTabToolStripButtonOpen,
				this.messageTabToolStripButtonSave,
				this.messageTabToolStripLabel});
			this.messageTabToolStrip.Location = new System.Drawing.Point(3, 415);
			this.messageTabToolStrip.Name = "messageTabToolStrip";
			this.messageTabToolStrip.Size = new System.Drawing.Size(615, 25);
			this.messageTabToolStrip.TabIndex = 0;
			this.messageTabToolStrip.Text = "toolStrip1";
			// messageTabToolStripButtonClearAll
			this.messageTabToolStripButtonClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonClearAll.Image = ((System.Drawing.Image)(resources.GetObject("messageTabToolStripButtonClearAll.Image")));
			this.messageTabToolStripButtonClearAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonClearAll.Name = "messageTabToolStripButtonClearAll";
			this.messageTabToolStripButtonClearAll.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonClearAll.ToolTipText = "Clear All";
			this.messageTabToolStripButtonClearAll.Click += new System.EventHandler(this.menuEditClearAll_Activate);
			// toolStripSeparator15
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
			// messageTabToolStripButtonRun
			this.messageTabToolStripButtonRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonRun.Image = ((System.Drawing.Image)(resources.GetObject("messageTabToolStripButtonRun.Image")));
			this.messageTabToolStripButtonRun.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonRun.Name = "messageTabToolStripButtonRun";
			this.messageTabToolStripButtonRun.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonRun.Text = "Start";
			this.messageTabToolStripButtonRun.Click += new System.EventHandler(this.menuToolsStartListening_Activate);
			// messageTabToolStripButtonPause
			this.messageTabToolStripButtonPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonPause.Image = ((System.Drawing.Image)(resources.GetObject("messageTabToolStripButtonPause.Image")));
			this.messageTabToolStripButtonPause.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonPause.Name = "messageTabToolStripButtonPause";
			this.messageTabToolStripButtonPause.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonPause.Text = "Pause";
			this.messageTabToolStripButtonPause.Click += new System.EventHandler(this.menuToolsPauseListening_Activate);
			// toolStripSeparator1
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// messageTabToolStripButtonShowLatest
			this.messageTabToolStripButtonShowLatest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonShowLatest.Image = ((System.Drawing.Image)(resources.GetObject("messageTabToolStripButtonShowLatest.Image")));
			this.messageTabToolStripButtonShowLatest.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonShowLatest.Name = "messageTabToolStripButtonShowLatest";
			this.messageTabToolStripButtonShowLatest.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonShowLatest.ToolTipText = "Show Latest";
			this.messageTabToolStripButtonShowLatest.Click += new System.EventHandler(this.menuToolsShowMessageShowLatest_Activate);
			// messageTabToolStripButtonToolTips
			this.messageTabToolStripButtonToolTips.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonToolTips.Image = ((System.Drawing.Image)(resources.GetObject("messageTabToolStripButtonToolTips.Image")));
			this.messageTabToolStripButtonToolTips.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonToolTips.Name = "messageTabToolStripButtonToolTips";
			this.messageTabToolStripButtonToolTips.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonToolTips.ToolTipText = "Show/Hide messages in tool tips";
			this.messageTabToolStripButtonToolTips.Click += new System.EventHandler(this.menuToolsShowMessageTooltips_Activate);
			// messageTabToolStripButtonResend
			this.messageTabToolStripButtonResend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonResend.Enabled = false;
			this.messageTabToolStripButtonResend.Image = global::PRINOLOR.xAP.Applications.Viewer.Properties.Resources.transmit_blue;
			this.messageTabToolStripButtonResend.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonResend.Name = "messageTabToolStripButtonResend";
			this.messageTabToolStripButtonResend.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonResend.ToolTipText = "Send Message";
			this.messageTabToolStripButtonResend.Click += new System.EventHandler(this.menuToolsResend_Activate);
			// messageTabToolStripButtonProperties
			this.messageTabToolStripButtonProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonProperties.Enabled = false;
			this.messageTabToolStripButtonProperties.Image = global::PRINOLOR.xAP.Applications.Viewer.Properties.Resources.application_get;
			this.messageTabToolStripButtonProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonProperties.Name = "messageTabToolStripButtonProperties";
			this.messageTabToolStripButtonProperties.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonProperties.ToolTipText = "View Message";
			this.messageTabToolStripButtonProperties.Click += new System.EventHandler(this.menuMsgCtx_View_Activate);
			// toolStripSeparator2
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// messageTabToolStripButtonOpen
			this.messageTabToolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonOpen.Image = ((System.Drawing.Image)(resources.GetObject("messageTabToolStripButtonOpen.Image")));
			this.messageTabToolStripButtonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonOpen.Name = "messageTabToolStripButtonOpen";
			this.messageTabToolStripButtonOpen.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonOpen.ToolTipText = "Open message history file";
			this.messageTabToolStripButtonOpen.Click += new System.EventHandler(this.menuFileOpen_Activate);
			// messageTabToolStripButtonSave
			this.messageTabToolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.messageTabToolStripButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("messageTabToolStripButtonSave.Image")));
			this.messageTabToolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.messageTabToolStripButtonSave.Name = "messageTabToolStripButtonSave";
			this.messageTabToolStripButtonSave.Size = new System.Drawing.Size(23, 22);
			this.messageTabToolStripButtonSave.ToolTipText = "Save messages to file";
			this.messageTabToolStripButtonSave.Click += new System.EventHandler(this.menuFileSave_Activate);
			// messageTabToolStripLabel
			this.messageTabToolStripLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.messageTabToolStripLabel.Name = "messageTabToolStripLabel";
			this.messageTabToolStripLabel.Size = new System.Drawing.Size(0, 22);
			// mainMenuStrip
			this.mainMenuStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.editToolStripMenuItem,
				this.toolsToolStripMenuItem,
				this.helpToolStripMenuItem});
			this.mainMenuStrip.Location = new System.Drawing.Point(0, 0);
			this.mainMenuStrip.Name = "mainMenuStrip";
			this.mainMenuStrip.Size = new System.Drawing.Size(826, 24);
			this.mainMenuStrip.TabIndex = 8;
			this.mainMenuStrip.Text = "menuStrip1";
			// fileToolStripMenuItem
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuFileOpen,
				this.menuFileSave,
				this.toolStripSeparator7,
				this.menuFileExit});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// menuFileOpen
			this.menuFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("menuFileOpen.Image")));
			this.menuFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuFileOpen.Name = "menuFileOpen";
			this.menuFileOpen.Size = new System.Drawing.Size(112, 22);
			this.menuFileOpen.Text = "Open...";
			this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Activate);
			// menuFileSave
			this.menuFileSave.Image = ((System.Drawing.Image)(resources.GetObject("menuFileSave.Image")));
			this.menuFileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuFileSave.Name = "menuFileSave";
			this.menuFileSave.Size = new System.Drawing.Size(112, 22);
			this.menuFileSave.Text = "Save...";
			this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Activate);
			// toolStripSeparator7
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(109, 6);
			// menuFileExit
			this.menuFileExit.Name = "menuFileExit";
			this.menuFileExit.Size = new System.Drawing.Size(112, 22);
			this.menuFileExit.Text = "Exit";
			this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Activate);
			// editToolStripMenuItem
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuEditCut,
				this.menuEditCopy,
				this.menuEditDelete,
				this.toolStripSeparator8,
				this.menuEditSelectAll,
				this.menuEditClearAll,
				this.menuEditForgetDevices,
				this.toolStripSeparator9,
				this.menuEditViewMessage});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "Edit";
			// menuEditCut
			this.menuEditCut.Image = ((System.Drawing.Image)(resources.GetObject("menuEditCut.Image")));
			this.menuEditCut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuEditCut.Name = "menuEditCut";
			this.menuEditCut.Size = new System.Drawing.Size(176, 22);
			this.menuEditCut.Text = "Cut";
			this.menuEditCut.Click += new System.EventHandler(this.menuEditCut_Activate);
			// menuEditCopy
			this.menuEditCopy.Image = ((System.Drawing.Image)(resources.GetObject("menuEditCopy.Image")));
			this.menuEditCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuEditCopy.Name = "menuEditCopy";
			this.menuEditCopy.Size = new System.Drawing.Size(176, 22);
			this.menuEditCopy.Text = "Copy";
			this.menuEditCopy.Click += new System.EventHandler(this.menuEditCopy_Activate);
			// menuEditDelete
			this.menuEditDelete.Image = ((System.Drawing.Image)(resources.GetObject("menuEditDelete.Image")));
			this.menuEditDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuEditDelete.Name = "menuEditDelete";
			this.menuEditDelete.Size = new System.Drawing.Size(176, 22);
			this.menuEditDelete.Text = "Delete";
			this.menuEditDelete.Click += new System.EventHandler(this.menuEditDelete_Activate);
			// toolStripSeparator8
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(173, 6);
			// menuEditSelectAll
			this.menuEditSelectAll.Name = "menuEditSelectAll";
			this.menuEditSelectAll.Size = new System.Drawing.Size(176, 22);
			this.menuEditSelectAll.Text = "Select All Messages";
			this.menuEditSelectAll.Click += new System.EventHandler(this.menuEditSelectAll_Activate);
			// menuEditClearAll
			this.menuEditClearAll.Name = "menuEditClearAll";
			this.menuEditClearAll.Size = new System.Drawing.Size(176, 22);
			this.menuEditClearAll.Text = "Clear All Messages";
			this.menuEditClearAll.Click += new System.EventHandler(this.menuEditClearAll_Activate);
			// menuEditForgetDevices
			this.menuEditForgetDevices.Image = ((System.Drawing.Image)(resources.GetObject("menuEditForgetDevices.Image")));
			this.menuEditForgetDevices.Name = "menuEditForgetDevices";
			this.menuEditForgetDevices.Size = new System.Drawing.Size(176, 22);
			this.menuEditForgetDevices.Text = "Forget All Devices";
			this.menuEditForgetDevices.Click += new System.EventHandler(this.menuEditForgetDevices_Activate);
			// toolStripSeparator9
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(173, 6);
			// menuEditViewMessage
			this.menuEditViewMessage.Enabled = false;
			this.menuEditViewMessage.Image = ((System.Drawing.Image)(resources.GetObject("menuEditViewMessage.Image")));
			this.menuEditViewMessage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuEditViewMessage.Name = "menuEditViewMessage";
			this.menuEditViewMessage.Size = new System.Drawing.Size(176, 22);
			this.menuEditViewMessage.Text = "View Message";
			this.menuEditViewMessage.Click += new System.EventHandler(this.menuEditViewMessage_Activate);
			// toolsToolStripMenuItem
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuToolsOptions,
				this.menuToolsColumnSelector,
				this.toolStripSeparator10,
				this.menuToolsResend,
				this.menuToolsShowMessageTooltips,
				this.toolStripSeparator11,
				this.menuToolsStartListening,
				this.menuToolsPauseListening});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
			this.toolsToolStripMenuItem.Text = "Tools";
			// menuToolsOptions
			this.menuToolsOptions.Image = ((System.Drawing.Image)(resources.GetObject("menuToolsOptions.Image")));
			this.menuToolsOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuToolsOptions.Name = "menuToolsOptions";
			this.menuToolsOptions.Size = new System.Drawing.Size(198, 22);
			this.menuToolsOptions.Text = "Options...";
			this.menuToolsOptions.Click += new System.EventHandler(this.menuToolsOptions_Activate);
			// menuToolsColumnSelector
			this.menuToolsColumnSelector.Name = "menuToolsColumnSelector";
			this.menuToolsColumnSelector.Size = new System.Drawing.Size(198, 22);
			this.menuToolsColumnSelector.Text = "Select Columns...";
			this.menuToolsColumnSelector.Click += new System.EventHandler(this.menuToolsColumnSelector_Activate);
			// toolStripSeparator10
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(195, 6);
			// menuToolsResend
			this.menuToolsResend.Enabled = false;
			this.menuToolsResend.Image = ((System.Drawing.Image)(resources.GetObject("menuToolsResend.Image")));
			this.menuToolsResend.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuToolsResend.Name = "menuToolsResend";
			this.menuToolsResend.Size = new System.Drawing.Size(198, 22);
			this.menuToolsResend.Text = "Resend Message";
			this.menuToolsResend.Click += new System.EventHandler(this.menuToolsResend_Activate);
			// menuToolsShowMessageTooltips
			this.menuToolsShowMessageTooltips.Image = ((System.Drawing.Image)(resources.GetObject("menuToolsShowMessageTooltips.Image")));
			this.menuToolsShowMessageTooltips.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuToolsShowMessageTooltips.Name = "menuToolsShowMessageTooltips";
			this.menuToolsShowMessageTooltips.Size = new System.Drawing.Size(198, 22);
			this.menuToolsShowMessageTooltips.Text = "Show Message Tooltips";
			this.menuToolsShowMessageTooltips.Click += new System.EventHandler(this.menuToolsShowMessageTooltips_Activate);
			// toolStripSeparator11
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(195, 6);
			// menuToolsStartListening
			this.menuToolsStartListening.Image = ((System.Drawing.Image)(resources.GetObject("menuToolsStartListening.Image")));
			this.menuToolsStartListening.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuToolsStartListening.Name = "menuToolsStartListening";
			this.menuToolsStartListening.Size = new System.Drawing.Size(198, 22);
			this.menuToolsStartListening.Text = "Start";
			this.menuToolsStartListening.Click += new System.EventHandler(this.menuToolsStartListening_Activate);
			// menuToolsPauseListening
			this.menuToolsPauseListening.Image = ((System.Drawing.Image)(resources.GetObject("menuToolsPauseListening.Image")));
			this.menuToolsPauseListening.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.menuToolsPauseListening.Name = "menuToolsPauseListening";
			this.menuToolsPauseListening.Size = new System.Drawing.Size(198, 22);
			this.menuToolsPauseListening.Text = "Pause";
			this.menuToolsPauseListening.Click += new System.EventHandler(this.menuToolsPauseListening_Activate);
			// helpToolStripMenuItem
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.xAPOnTheWebToolStripMenuItem,
				new System.Windows.Forms.ToolStripMenuItem("xAP Framework on the Web", null, this.menuHelpxAPFramework_Activate, "menuHelpxAPFramework"),
				new System.Windows.Forms.ToolStripMenuItem("Learn More about xAP", null, this.menuHelpLearnMore_Activate, "menuHelpLearnMore"),
				new System.Windows.Forms.ToolStripMenuItem("xAP Mailing List", null, this.menuHelpAboutMailingList_Activate, "menuHelpAboutMailingList"),
				new System.Windows.Forms.ToolStripMenuItem("Viewer Updates", null, this.menuHelpAppUpdates_Activate, "menuHelpAppUpdates"),
				this.toolStripSeparator12,
				this.menuHelpAbout});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// xAPOnTheWebToolStripMenuItem
			this.xAPOnTheWebToolStripMenuItem.Name = "xAPOnTheWebToolStripMenuItem";
			this.xAPOnTheWebToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
			this.xAPOnTheWebToolStripMenuItem.Text = "xAP on the Web";
			this.xAPOnTheWebToolStripMenuItem.Click += new System.EventHandler(this.menuHelpxAPAutomation_Activate);
			// toolStripSeparator12
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(219, 6);
			// menuHelpAbout
			this.menuHelpAbout.Name = "menuHelpAbout";
			this.menuHelpAbout.Size = new System.Drawing.Size(222, 22);
			this.menuHelpAbout.Text = "About selmeLor Message Viewer...";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Activate);
			// MainForm
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(826, 516);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.statusBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "Message Viewer";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this.sbPanelText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelDevices)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelSubaddresses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelRate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbPanelTotal)).EndInit();
			this.devicesMenuStrip.ResumeLayout(false);
			this.messagesMenuStrip.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.tabControlLeft.ResumeLayout(false);
			this.devicesTab.ResumeLayout(false);
			this.devicesTab.PerformLayout();
			this.deviceTabToolStrip.ResumeLayout(false);
			this.deviceTabToolStrip.PerformLayout();
			this.filterTab.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabControlRight.ResumeLayout(false);
			this.messagesTab.ResumeLayout(false);
			this.messagesTab.PerformLayout();
			this.messageTabToolStrip.ResumeLayout(false);
			this.messageTabToolStrip.PerformLayout();
			this.mainMenuStrip.ResumeLayout(false);
			this.mainMenuStrip.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
