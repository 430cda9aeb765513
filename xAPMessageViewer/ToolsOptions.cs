/*
 * Edits viewer options in a modal dialog built around a property tree with two top-level panes,
 * application options and xAP, each holding child panes. Values come from two stores: the
 * application Settings and the static events-grid options. The config file passed to the
 * constructor supplies the source address, UID and heartbeat panes. The Load handler copies both
 * stores into the controls. The OK handler copies the controls back, asks the three xAP panes to
 * accept their edits, then saves Settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer.Properties;
using System.Windows.Forms;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Options dialog that reads current settings into its panes on load and writes them back only
	/// through OK.
	/// </summary>
	public class ToolsOptions : System.Windows.Forms.Form
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Root of the options navigation. InitializeComponent adds the application pane and the
        /// xAP pane as its direct nodes, and the Load handler expands exactly these.
        /// </summary>
        private WRM.Windows.Forms.PropertyTree propertyTreeToolsOptions;
        private WRM.Windows.Forms.PropertyPane ppPaneEventFilters;
        private WRM.Windows.Forms.PropertyPane ppPaneTreeOptions;
        private WRM.Windows.Forms.PropertyPane ppPaneApplicationMain;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Parent node for the source address, UID and heartbeat panes; this pane itself is never
        /// initialised or accepted.
        /// </summary>
        private PanexAP ppPanexAP;
        private PaneSourceAddress ppPaneSource;
        private PaneUID ppPaneUID;
        private PaneHeartbeat ppPanexAPHeartbeat;
        /// <summary>
        /// Child of the application pane that edits the message-history limit as a count plus an
        /// unlimited flag. Both values live in the events-grid options rather than in Settings.
        /// </summary>
        private PaneMessageHistory ppPaneMessageView;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.CheckBox checkUnrecognised;
        private System.Windows.Forms.CheckBox checkMinimiseToTray;
        private System.Windows.Forms.Label labelHubEventFiltersIntro;
        private System.Windows.Forms.GroupBox groupBoxTreeOptions;
        private System.Windows.Forms.CheckBox checkPersistUntilLastMsg;
        private System.Windows.Forms.CheckBox checkExpandDeviceBranches;
        private System.Windows.Forms.CheckBox checkExpandHardwareSubs;
        private System.Windows.Forms.ErrorProvider errorProviderToolsOptions;
        private System.Windows.Forms.GroupBox groupBoxGeneralOptions;
        private System.Windows.Forms.CheckBox checkInvalid;
        private System.Windows.Forms.GroupBox groupEventTagging;
        private System.Windows.Forms.CheckBox checkEnableTagging;

        /// <summary>
        /// The config is handed to the source address, UID and heartbeat panes.
        /// </summary>
        public ToolsOptions(PRINOLOR.xAP.Framework.xAPConfigFile selmeLorConfig)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Must follow InitializeComponent, which creates these panes. Only the three xAP panes
            // read the config file; the other controls are filled in the Load handler.
            ppPaneSource.Initialise(selmeLorConfig);
            ppPaneUID.Initialise(selmeLorConfig);
            ppPanexAPHeartbeat.Initialise(selmeLorConfig);
		}

        /// <summary>
        /// Also raised by the Enter key, because the form names this button as its AcceptButton.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Settings.Default values change only in memory here; nothing reaches disk until
                // Save runs in the finally block.
                Viewer.Properties.Settings.Default.MinimizeToSystemTray = this.checkMinimiseToTray.Checked;
                Viewer.Properties.Settings.Default.MessageTagging = this.checkEnableTagging.Checked;

                // These four values go to the shared events-grid options, not to the application
                // Settings.
                PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.FilterUnrecognisedMessages = this.checkUnrecognised.Checked;
                PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.FilterInvalidMessages = this.checkInvalid.Checked;
                PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.MaximumMessagesToKeep = this.ppPaneMessageView.MaximumMessagesToKeep;
                PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.UnlimitedMessagesToKeep = this.ppPaneMessageView.UnlimitedMessagesToKeep;

                // The three device-tree flags also go to Settings, so they are persisted by the
                // same Save as the general options.
                Viewer.Properties.Settings.Default.PersistDeviceWhileMessagesInHistory = this.checkPersistUntilLastMsg.Checked;
                Viewer.Properties.Settings.Default.ExpandDevicesBranches = this.checkExpandDeviceBranches.Checked;
                Viewer.Properties.Settings.Default.ExpandHardwareSubs = this.checkExpandHardwareSubs.Checked;

                // The xAP panes are accepted last and in this order. If one throws, the remaining
                // panes are skipped, but the application settings assigned above are already set
                // and get saved.
                this.ppPaneSource.Accept();
                this.ppPaneUID.Accept();
                this.ppPanexAPHeartbeat.Accept();

                // Closes the modal dialog with OK; the button itself sets no result, so a failure
                // above keeps the dialog open.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (System.Exception ex)
            {
                // The exception text is shown with the application title as the caption, and
                // the dialog stays open.
                System.Windows.Forms.MessageBox.Show(this, ex.Message, PRINOLOR.xAP.Framework.xAPSettings.AppAssemblyTitle);
            }
            finally
            {
                // Runs even when a step above throws, so every setting assigned before the failure
                // is still persisted, not just on a clean OK.
                Viewer.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Escape also lands here through CancelButton. The button's own DialogResult of Cancel
        /// already ends a modal ShowDialog. CausesValidation is false, so a control holding invalid
        /// input cannot stop the click.
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Nothing has been written to Settings or the grid options yet, so closing discards
            // every edit.
            this.Close();
        }

        /// <summary>
        /// Raised once, after the constructor and before the form is first shown. Only the tree's
        /// direct nodes are expanded, which reveals the child panes under the application and xAP
        /// nodes.
        /// </summary>
        private void ToolsOptionsForm_Load(object sender, System.EventArgs e)
        {
            // Expand all panes
            foreach(WRM.Windows.Forms.PaneNode child in this.propertyTreeToolsOptions.PaneNodes)
                child.Expanded = true;
            
            // General
            this.checkMinimiseToTray.Checked = PRINOLOR.xAP.Applications.Viewer.Properties.Settings.Default.MinimizeToSystemTray;
            this.checkEnableTagging.Checked = PRINOLOR.xAP.Applications.Viewer.Properties.Settings.Default.MessageTagging;

            // Device Tree
            this.checkPersistUntilLastMsg.Checked = PRINOLOR.xAP.Applications.Viewer.Properties.Settings.Default.PersistDeviceWhileMessagesInHistory;
            this.checkExpandDeviceBranches.Checked = PRINOLOR.xAP.Applications.Viewer.Properties.Settings.Default.ExpandDevicesBranches;
            this.checkExpandHardwareSubs.Checked = PRINOLOR.xAP.Applications.Viewer.Properties.Settings.Default.ExpandHardwareSubs;

            // These overwrite the designer defaults of 0 and false, and every checkbox value set
            // here replaces its designer default, so a box starts checked only if the stored value
            // says so.
            this.ppPaneMessageView.MaximumMessagesToKeep = PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.MaximumMessagesToKeep;
            this.ppPaneMessageView.UnlimitedMessagesToKeep = PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.UnlimitedMessagesToKeep;

            // Message Errors
            this.checkUnrecognised.Checked = PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.FilterUnrecognisedMessages;
            // Read from the same static options the OK handler writes, so reopening the dialog
            // shows the last accepted filter values even though they are not kept in Settings.
            this.checkInvalid.Checked = PRINOLOR.xAP.Framework.Windows.xAPEventsGridConfigOptions.FilterInvalidMessages;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// True when called through Dispose(). On the finalizer path the managed members are
			// left alone and only the base class runs.
			if( disposing )
			{
				if(components != null)
				{
					// The container owns the error provider, the one component created with it in
					// InitializeComponent.
					components.Dispose();
				}
			}
			// The base Form disposes the child controls, including the tree and all of its panes.
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.propertyTreeToolsOptions = new WRM.Windows.Forms.PropertyTree();
            this.ppPaneApplicationMain = new WRM.Windows.Forms.PropertyPane();
            this.groupEventTagging = new System.Windows.Forms.GroupBox();
            this.checkEnableTagging = new System.Windows.Forms.CheckBox();
            this.groupBoxGeneralOptions = new System.Windows.Forms.GroupBox();
            this.checkMinimiseToTray = new System.Windows.Forms.CheckBox();
            this.ppPaneEventFilters = new WRM.Windows.Forms.PropertyPane();
            this.labelHubEventFiltersIntro = new System.Windows.Forms.Label();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.checkInvalid = new System.Windows.Forms.CheckBox();
            this.checkUnrecognised = new System.Windows.Forms.CheckBox();
            this.ppPaneTreeOptions = new WRM.Windows.Forms.PropertyPane();
            this.groupBoxTreeOptions = new System.Windows.Forms.GroupBox();
            this.checkExpandHardwareSubs = new System.Windows.Forms.CheckBox();
            this.checkPersistUntilLastMsg = new System.Windows.Forms.CheckBox();
            this.checkExpandDeviceBranches = new System.Windows.Forms.CheckBox();
            this.ppPaneMessageView = new PRINOLOR.xAP.Framework.Windows.PaneMessageHistory();
            this.ppPanexAP = new PRINOLOR.xAP.Framework.Windows.PanexAP();
            this.ppPaneSource = new PRINOLOR.xAP.Framework.Windows.PaneSourceAddress();
            this.ppPaneUID = new PRINOLOR.xAP.Framework.Windows.PaneUID();
            this.ppPanexAPHeartbeat = new PRINOLOR.xAP.Framework.Windows.PaneHeartbeat();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.errorProviderToolsOptions = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.propertyTreeToolsOptions)).BeginInit();
            this.propertyTreeToolsOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneApplicationMain)).BeginInit();
            this.ppPaneApplicationMain.SuspendLayout();
            this.groupEventTagging.SuspendLayout();
            this.groupBoxGeneralOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneEventFilters)).BeginInit();
            this.ppPaneEventFilters.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneTreeOptions)).BeginInit();
            this.ppPaneTreeOptions.SuspendLayout();
            this.groupBoxTreeOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneMessageView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPanexAP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneUID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPanexAPHeartbeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderToolsOptions)).BeginInit();
            this.SuspendLayout();
            // 
            // propertyTreeToolsOptions
            //
            this.propertyTreeToolsOptions.ImageList = null;
            this.propertyTreeToolsOptions.Indent = 19;
            this.propertyTreeToolsOptions.Location = new System.Drawing.Point(8, 8);
            this.propertyTreeToolsOptions.Name = "propertyTreeToolsOptions";
            this.propertyTreeToolsOptions.SelectedImageIndex = -1;
            this.propertyTreeToolsOptions.ShowLines = true;
            this.propertyTreeToolsOptions.ShowPlusMinus = true;
            this.propertyTreeToolsOptions.ShowRootLines = true;
            this.propertyTreeToolsOptions.Size = new System.Drawing.Size(627, 272);
            this.propertyTreeToolsOptions.SplitterColor = System.Drawing.SystemColors.ActiveBorder;
            this.propertyTreeToolsOptions.SplitterLeft = 174;
            this.propertyTreeToolsOptions.TabIndex = 0;
            // 
            // ppPaneApplicationMain
            //
            this.propertyTreeToolsOptions.PaneNodes.Add(this.ppPaneApplicationMain, 0, 3, 3);
            this.propertyTreeToolsOptions.PaneNodes.Add(this.ppPanexAP, 1, 0, 0);
            this.ppPaneApplicationMain.Controls.Add(this.groupEventTagging);
            this.ppPaneApplicationMain.Controls.Add(this.groupBoxGeneralOptions);
            this.ppPaneApplicationMain.ImageIndex = 3;
            this.ppPaneApplicationMain.Name = "ppPaneApplicationMain";
            this.ppPaneApplicationMain.SelectedImageIndex = 3;
            this.ppPaneApplicationMain.Text = "Application Options";
            this.ppPaneApplicationMain.PaneNodes.Add(this.ppPaneEventFilters, 0, 4, 4);
            this.ppPaneApplicationMain.PaneNodes.Add(this.ppPaneTreeOptions, 1, 6, 6);
            this.ppPaneApplicationMain.PaneNodes.Add(this.ppPaneMessageView, 2, 4, 4);
            // 
            // groupEventTagging
            //
            this.groupEventTagging.Controls.Add(this.checkEnableTagging);
            this.groupEventTagging.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupEventTagging.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupEventTagging.Location = new System.Drawing.Point(8, 96);
            this.groupEventTagging.Name = "groupEventTagging";
            this.groupEventTagging.Size = new System.Drawing.Size(426, 42);
            this.groupEventTagging.TabIndex = 2;
            this.groupEventTagging.TabStop = false;
            this.groupEventTagging.Text = "Event Tagging";
            // 
            // checkEnableTagging
            //
            this.checkEnableTagging.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkEnableTagging.Location = new System.Drawing.Point(8, 13);
            this.checkEnableTagging.Name = "checkEnableTagging";
            this.checkEnableTagging.Size = new System.Drawing.Size(412, 24);
            this.checkEnableTagging.TabIndex = 0;
            this.checkEnableTagging.Text = "Enable xAP event tagging for File/Save";
            // 
            // groupBoxGeneralOptions
            //
            this.groupBoxGeneralOptions.Controls.Add(this.checkMinimiseToTray);
            this.groupBoxGeneralOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBoxGeneralOptions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxGeneralOptions.Location = new System.Drawing.Point(8, 8);
            this.groupBoxGeneralOptions.Name = "groupBoxGeneralOptions";
            this.groupBoxGeneralOptions.Size = new System.Drawing.Size(426, 52);
            this.groupBoxGeneralOptions.TabIndex = 1;
            this.groupBoxGeneralOptions.TabStop = false;
            this.groupBoxGeneralOptions.Text = "General Options";
            // 
            // checkMinimiseToTray
            //
            this.checkMinimiseToTray.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkMinimiseToTray.Location = new System.Drawing.Point(8, 17);
            this.checkMinimiseToTray.Name = "checkMinimiseToTray";
            this.checkMinimiseToTray.Size = new System.Drawing.Size(164, 24);
            this.checkMinimiseToTray.TabIndex = 1;
            this.checkMinimiseToTray.Text = "&Minimise to System Tray";
            // 
            // ppPaneEventFilters
            //
            this.ppPaneEventFilters.Controls.Add(this.labelHubEventFiltersIntro);
            this.ppPaneEventFilters.Controls.Add(this.groupBoxGeneral);
            this.ppPaneEventFilters.ImageIndex = 4;
            this.ppPaneEventFilters.Name = "ppPaneEventFilters";
            this.ppPaneEventFilters.SelectedImageIndex = 4;
            this.ppPaneEventFilters.Text = "Message Errors";
            // 
            // labelHubEventFiltersIntro
            //
            this.labelHubEventFiltersIntro.Location = new System.Drawing.Point(8, 8);
            this.labelHubEventFiltersIntro.Name = "labelHubEventFiltersIntro";
            this.labelHubEventFiltersIntro.Size = new System.Drawing.Size(424, 32);
            this.labelHubEventFiltersIntro.TabIndex = 0;
            this.labelHubEventFiltersIntro.Text = "These options allow you to hide messages describing unrecognised or invalid xAP me" +
                "ssages.";
            // 
            // groupBoxGeneral
            //
            this.groupBoxGeneral.Controls.Add(this.checkInvalid);
            this.groupBoxGeneral.Controls.Add(this.checkUnrecognised);
            this.groupBoxGeneral.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBoxGeneral.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxGeneral.Location = new System.Drawing.Point(8, 40);
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.Size = new System.Drawing.Size(426, 72);
            this.groupBoxGeneral.TabIndex = 4;
            this.groupBoxGeneral.TabStop = false;
            this.groupBoxGeneral.Text = "Message Errors";
            // 
            // checkInvalid
            //
            this.checkInvalid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkInvalid.Location = new System.Drawing.Point(8, 40);
            this.checkInvalid.Name = "checkInvalid";
            this.checkInvalid.Size = new System.Drawing.Size(392, 24);
            this.checkInvalid.TabIndex = 5;
            this.checkInvalid.Text = "Show invalid messages that are not well-formed";
            // 
            // checkUnrecognised
            //
            this.checkUnrecognised.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkUnrecognised.Location = new System.Drawing.Point(8, 16);
            this.checkUnrecognised.Name = "checkUnrecognised";
            this.checkUnrecognised.Size = new System.Drawing.Size(392, 24);
            this.checkUnrecognised.TabIndex = 3;
            this.checkUnrecognised.Text = "Show unrecognised messages that do not conform to xAP specifications";
            // 
            // ppPaneTreeOptions
            //
            this.ppPaneTreeOptions.Controls.Add(this.groupBoxTreeOptions);
            this.ppPaneTreeOptions.ImageIndex = 6;
            this.ppPaneTreeOptions.Name = "ppPaneTreeOptions";
            this.ppPaneTreeOptions.SelectedImageIndex = 6;
            this.ppPaneTreeOptions.Text = "Device View";
            //
            // groupBoxTreeOptions
            //
            this.groupBoxTreeOptions.Controls.Add(this.checkExpandHardwareSubs);
            this.groupBoxTreeOptions.Controls.Add(this.checkPersistUntilLastMsg);
            this.groupBoxTreeOptions.Controls.Add(this.checkExpandDeviceBranches);
            this.groupBoxTreeOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupBoxTreeOptions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBoxTreeOptions.Location = new System.Drawing.Point(8, 8);
            this.groupBoxTreeOptions.Name = "groupBoxTreeOptions";
            this.groupBoxTreeOptions.Size = new System.Drawing.Size(426, 109);
            this.groupBoxTreeOptions.TabIndex = 1;
            this.groupBoxTreeOptions.TabStop = false;
            this.groupBoxTreeOptions.Text = "Device Tree Behaviour";
            // 
            // checkExpandHardwareSubs
            //
            this.checkExpandHardwareSubs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkExpandHardwareSubs.Location = new System.Drawing.Point(8, 71);
            this.checkExpandHardwareSubs.Name = "checkExpandHardwareSubs";
            this.checkExpandHardwareSubs.Size = new System.Drawing.Size(408, 24);
            this.checkExpandHardwareSubs.TabIndex = 6;
            this.checkExpandHardwareSubs.Text = "Expand branches as new subaddresses are added";
            // 
            // checkPersistUntilLastMsg
            //
            this.checkPersistUntilLastMsg.Checked = true;
            this.checkPersistUntilLastMsg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkPersistUntilLastMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkPersistUntilLastMsg.Location = new System.Drawing.Point(8, 21);
            this.checkPersistUntilLastMsg.Name = "checkPersistUntilLastMsg";
            this.checkPersistUntilLastMsg.Size = new System.Drawing.Size(392, 24);
            this.checkPersistUntilLastMsg.TabIndex = 3;
            this.checkPersistUntilLastMsg.Text = "&Persist devices until their last message leaves the message history";
            // 
            // checkExpandDeviceBranches
            //
            this.checkExpandDeviceBranches.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.checkExpandDeviceBranches.Location = new System.Drawing.Point(8, 46);
            this.checkExpandDeviceBranches.Name = "checkExpandDeviceBranches";
            this.checkExpandDeviceBranches.Size = new System.Drawing.Size(408, 24);
            this.checkExpandDeviceBranches.TabIndex = 5;
            this.checkExpandDeviceBranches.Text = "Expand branches as new devices are added";
            // 
            // ppPaneMessageView
            //
            this.ppPaneMessageView.ImageIndex = 4;
            this.ppPaneMessageView.Location = new System.Drawing.Point(178, 21);
            this.ppPaneMessageView.MaximumMessagesToKeep = 0;
            this.ppPaneMessageView.Name = "ppPaneMessageView";
            this.ppPaneMessageView.SelectedImageIndex = 4;
            this.ppPaneMessageView.Size = new System.Drawing.Size(446, 251);
            this.ppPaneMessageView.TabIndex = 0;
            this.ppPaneMessageView.Text = "Messages View";
            this.ppPaneMessageView.UnlimitedMessagesToKeep = false;
            // 
            // ppPanexAP
            //
            this.ppPanexAP.ImageIndex = 0;
            this.ppPanexAP.Location = new System.Drawing.Point(178, 21);
            this.ppPanexAP.Name = "ppPanexAP";
            this.ppPanexAP.SelectedImageIndex = 0;
            this.ppPanexAP.Size = new System.Drawing.Size(449, 251);
            this.ppPanexAP.TabIndex = 0;
            this.ppPanexAP.Text = "xAP";
            this.ppPanexAP.PaneNodes.Add(this.ppPaneSource, 0, 1, 1);
            this.ppPanexAP.PaneNodes.Add(this.ppPaneUID, 1, 2, 2);
            this.ppPanexAP.PaneNodes.Add(this.ppPanexAPHeartbeat, 2, 5, 5);
            // 
            // ppPaneSource
            //
            this.ppPaneSource.ImageIndex = 1;
            this.ppPaneSource.Location = new System.Drawing.Point(178, 21);
            this.ppPaneSource.Name = "ppPaneSource";
            this.ppPaneSource.SelectedImageIndex = 1;
            this.ppPaneSource.Size = new System.Drawing.Size(477, 251);
            this.ppPaneSource.TabIndex = 4;
            this.ppPaneSource.Text = "Source Address";
            // 
            // ppPaneUID
            //
            this.ppPaneUID.ImageIndex = 2;
            this.ppPaneUID.Location = new System.Drawing.Point(178, 21);
            this.ppPaneUID.Name = "ppPaneUID";
            this.ppPaneUID.SelectedImageIndex = 2;
            this.ppPaneUID.Size = new System.Drawing.Size(477, 251);
            this.ppPaneUID.TabIndex = 4;
            this.ppPaneUID.Text = "UID";
            // 
            // ppPanexAPHeartbeat
            //
            this.ppPanexAPHeartbeat.ImageIndex = 5;
            this.ppPanexAPHeartbeat.Location = new System.Drawing.Point(178, 21);
            this.ppPanexAPHeartbeat.Name = "ppPanexAPHeartbeat";
            this.ppPanexAPHeartbeat.SelectedImageIndex = 5;
            this.ppPanexAPHeartbeat.Size = new System.Drawing.Size(446, 251);
            this.ppPanexAPHeartbeat.TabIndex = 0;
            this.ppPanexAPHeartbeat.Text = "Heartbeat";
            // 
            // buttonCancel
            //
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(560, 288);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            //
            this.buttonOK.Location = new System.Drawing.Point(480, 288);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // errorProviderToolsOptions
            //
            this.errorProviderToolsOptions.ContainerControl = this;
            // 
            // ToolsOptions
            //
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(642, 319);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.propertyTreeToolsOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToolsOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "xAP Message Viewer Options";
            this.Load += new System.EventHandler(this.ToolsOptionsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.propertyTreeToolsOptions)).EndInit();
            this.propertyTreeToolsOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneApplicationMain)).EndInit();
            this.ppPaneApplicationMain.ResumeLayout(false);
            this.groupEventTagging.ResumeLayout(false);
            this.groupBoxGeneralOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneEventFilters)).EndInit();
            this.ppPaneEventFilters.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneTreeOptions)).EndInit();
            this.ppPaneTreeOptions.ResumeLayout(false);
            this.groupBoxTreeOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneMessageView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPanexAP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPaneUID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppPanexAPHeartbeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderToolsOptions)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
