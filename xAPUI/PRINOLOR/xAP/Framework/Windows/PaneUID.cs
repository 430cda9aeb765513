/*
 * A Windows Forms settings pane that shows an xAPConfigFile's network domain, device and
 * subaddress IDs as hex text and writes them back. Initialise must run first: it stores the
 * config, fills the text boxes, and loads the combo box with two format entries, the legacy v1.2
 * template and the config's extended format. Changing the combo box swaps the device and
 * subaddress text through per-format cached strings. Validating checks the device text by
 * rebuilding an xAPHeaderUID, and Accept parses all three boxes back into the config.
 */
namespace PRINOLOR.xAP.Framework.Windows {
    using SOLTEVEX.Utilities;
    using PRINOLOR.xAP.Framework.Message;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using WRM;
    using WRM.Windows.Forms;

    public class PaneUID : UserPropertyPane {
        private xAPConfigFile m_config;
        private IContainer components;
        private ComboBox comboBoxUIDFormat;
        /// <summary>
        /// Cached device and subaddress text for each format, so leaving a format and returning to
        /// it can restore its text; the subaddress caches keep their "00" and "0000" defaults until
        /// Initialise overwrites the active one.
        /// </summary>
        private string deviceUIDv12;
        private string deviceUIDv13;
        private ErrorProvider errorProvider1;
        private Label label1;
        private Label labelNetworkDomainID;
        private Label labelSubaddress;
        private Label labelUIDFormat;
        private Label labelUIDIntro;
        private Label labelUniqueDeviceID;
        private string subUIDv12 = "00";
        private string subUIDv13 = "0000";
        private TextBox textNetworkDomainID;
        private TextBox textSubaddress;
        private TextBox textUniqueDeviceID;
        private PaneUID.UIDFormatEntry currentFormat;

        public PaneUID() {
            this.InitializeComponent();
        }

        public void Accept() {
            // Each box is parsed as hex; a parse exception propagates to the caller, and any
            // fields already assigned above it stay changed.
            this.m_config.NetworkDomainID = uint.Parse(this.textNetworkDomainID.Text, NumberStyles.AllowHexSpecifier);
            this.m_config.UniqueDeviceID = uint.Parse(this.textUniqueDeviceID.Text, NumberStyles.AllowHexSpecifier);
            this.m_config.SubaddressNode = uint.Parse(this.textSubaddress.Text, NumberStyles.AllowHexSpecifier);
            // The format stored is whichever entry was selected last, as tracked in currentFormat.
            this.m_config.UseExtendedUIDs = this.currentFormat.isExtended;
        }

        private void comboBoxUIDFormat_SelectedIndexChanged(object sender, EventArgs e) {
            UIDFormatEntry selectedItem = this.comboBoxUIDFormat.SelectedItem as UIDFormatEntry;
            // Saves the outgoing format's device text before the box is overwritten.
            if (this.currentFormat.isV12) {
                this.deviceUIDv12 = this.textUniqueDeviceID.Text;
            } else {
                this.deviceUIDv13 = this.textUniqueDeviceID.Text;
            }
            // Extended to v1.2 keeps the first four characters of the extended text, for example
            // "1A2B3C4D" becomes "1A2B"; Substring throws if that text is shorter than four
            // characters.
            if (selectedItem.isV12 && this.currentFormat.isExtended) {
                this.textUniqueDeviceID.Text = this.deviceUIDv13.Substring(0, 4);
                this.textSubaddress.Text = this.subUIDv12;
            }
            // v1.2 to extended restores the cached extended subaddress; with no cached extended
            // device ID yet, one is derived from the CRC32 of the config's HeaderSource.
            if (selectedItem.isExtended && this.currentFormat.isV12) {
                this.textSubaddress.Text = this.subUIDv13;
                if (this.deviceUIDv13 == null) {
                    this.deviceUIDv13 = selectedItem.formatter.FormatDeviceID(CRC.CRC32(this.m_config.HeaderSource));
                }
                this.textUniqueDeviceID.Text = this.deviceUIDv13;
            }
            // Re-selecting the extended entry, as happens when Initialise sets the selection,
            // parses the cached hex and reformats it with that entry's formatter.
            if (selectedItem.isExtended && this.currentFormat.isExtended) {
                this.deviceUIDv13 = selectedItem.formatter.FormatDeviceID(uint.Parse(this.deviceUIDv13, NumberStyles.AllowHexSpecifier));
            }
            this.currentFormat = selectedItem;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The initial text uses config.UIDFormat, while the combo entries use the legacy template
        /// and config.ExtendedUIDFormat.
        /// </summary>
        public void Initialise(xAPConfigFile config) {
            this.m_config = config;
            UIDFormatter formatter = new UIDFormatter(config.UIDFormat);
            this.textNetworkDomainID.Text = formatter.FormatNetworkID(config.NetworkDomainID);
            this.textUniqueDeviceID.Text = formatter.FormatDeviceID(config.UniqueDeviceID);
            this.textSubaddress.Text = formatter.FormatSubaddressNode(config.SubaddressNode);
            string extendedUIDFormat = config.ExtendedUIDFormat;
            UIDFormatEntry legacyEntry = new UIDFormatEntry(xAPHeaderUID.LEGACY_TEMPLATE, "NNDDDDSS v1.2", true);
            UIDFormatEntry extendedEntry = new UIDFormatEntry(extendedUIDFormat, extendedUIDFormat + " (extended)", false);
            this.comboBoxUIDFormat.Items.AddRange(new UIDFormatEntry[] { legacyEntry, extendedEntry });
            // currentFormat is set before SelectedItem because setting the selection raises
            // SelectedIndexChanged, whose handler reads currentFormat and would throw on null.
            this.currentFormat = config.UseExtendedUIDs ? extendedEntry : legacyEntry;
            this.comboBoxUIDFormat.SelectedItem = this.currentFormat;
            // Only the active format's cache is seeded; the other format keeps a null device ID
            // and its default subaddress.
            if (this.currentFormat.isV12) {
                this.deviceUIDv12 = this.textUniqueDeviceID.Text;
                this.subUIDv12 = this.textSubaddress.Text;
            } else {
                this.deviceUIDv13 = this.textUniqueDeviceID.Text;
                this.subUIDv13 = this.textSubaddress.Text;
            }
        }

        /// <summary>
        /// Network and subaddress boxes are read-only, so only the device ID is editable; its
        /// Validating event and the combo's SelectedIndexChanged are wired here.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(PaneUID));
            this.textSubaddress = new TextBox();
            this.labelSubaddress = new Label();
            this.textUniqueDeviceID = new TextBox();
            this.labelUniqueDeviceID = new Label();
            this.textNetworkDomainID = new TextBox();
            this.labelNetworkDomainID = new Label();
            this.labelUIDIntro = new Label();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.label1 = new Label();
            this.comboBoxUIDFormat = new ComboBox();
            this.labelUIDFormat = new Label();
            ((ISupportInitialize) this.errorProvider1).BeginInit();
            ((ISupportInitialize) this).BeginInit();
            base.SuspendLayout();
            this.textSubaddress.Location = new Point(112, 171);
            this.textSubaddress.Name = "textSubaddress";
            this.textSubaddress.ReadOnly = true;
            this.textSubaddress.Size = new Size(58, 20);
            this.textSubaddress.TabIndex = 16;
            this.labelSubaddress.Location = new Point(8, 174);
            this.labelSubaddress.Name = "labelSubaddress";
            this.labelSubaddress.Size = new Size(100, 14);
            this.labelSubaddress.TabIndex = 15;
            this.labelSubaddress.Text = "&Subaddress ID";
            this.textUniqueDeviceID.Location = new Point(112, 147);
            this.textUniqueDeviceID.Name = "textUniqueDeviceID";
            this.textUniqueDeviceID.Size = new Size(58, 20);
            this.textUniqueDeviceID.TabIndex = 14;
            this.textUniqueDeviceID.Validating += new CancelEventHandler(this.textUniqueDeviceID_Validating);
            this.labelUniqueDeviceID.Location = new Point(8, 150);
            this.labelUniqueDeviceID.Name = "labelUniqueDeviceID";
            this.labelUniqueDeviceID.Size = new Size(100, 14);
            this.labelUniqueDeviceID.TabIndex = 13;
            this.labelUniqueDeviceID.Text = "&Unique device ID";
            this.textNetworkDomainID.Location = new Point(112, 123);
            this.textNetworkDomainID.Name = "textNetworkDomainID";
            this.textNetworkDomainID.ReadOnly = true;
            this.textNetworkDomainID.Size = new Size(58, 20);
            this.textNetworkDomainID.TabIndex = 12;
            this.labelNetworkDomainID.Location = new Point(8, 126);
            this.labelNetworkDomainID.Name = "labelNetworkDomainID";
            this.labelNetworkDomainID.Size = new Size(100, 14);
            this.labelNetworkDomainID.TabIndex = 11;
            this.labelNetworkDomainID.Text = "&Network domain ID";
            this.labelUIDIntro.Location = new Point(8, 8);
            this.labelUIDIntro.Name = "labelUIDIntro";
            this.labelUIDIntro.Size = new Size(417, 90);
            this.labelUIDIntro.TabIndex = 9;
            this.labelUIDIntro.Text = manager.GetString("labelUIDIntro.Text");
            this.errorProvider1.ContainerControl = this;
            this.label1.Location = new Point(198, 139);
            this.label1.Name = "label1";
            this.label1.Size = new Size(207, 48);
            this.label1.TabIndex = 17;
            this.label1.Text = "Typically only the device identifier is user configurable and changes may not take effect until the application is restarted.";
            this.comboBoxUIDFormat.FormattingEnabled = true;
            this.comboBoxUIDFormat.Location = new Point(112, 97);
            this.comboBoxUIDFormat.Name = "comboBoxUIDFormat";
            this.comboBoxUIDFormat.Size = new Size(201, 21);
            this.comboBoxUIDFormat.TabIndex = 18;
            this.comboBoxUIDFormat.SelectedIndexChanged += new EventHandler(this.comboBoxUIDFormat_SelectedIndexChanged);
            this.labelUIDFormat.Location = new Point(8, 101);
            this.labelUIDFormat.Name = "labelUIDFormat";
            this.labelUIDFormat.Size = new Size(100, 14);
            this.labelUIDFormat.TabIndex = 19;
            this.labelUIDFormat.Text = "UID Format";
            base.Controls.Add(this.labelUIDFormat);
            base.Controls.Add(this.comboBoxUIDFormat);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textSubaddress);
            base.Controls.Add(this.labelSubaddress);
            base.Controls.Add(this.textUniqueDeviceID);
            base.Controls.Add(this.labelUniqueDeviceID);
            base.Controls.Add(this.textNetworkDomainID);
            base.Controls.Add(this.labelNetworkDomainID);
            base.Controls.Add(this.labelUIDIntro);
            base.Name = "PaneUID";
            base.Size = new Size(440, 208);
            ((ISupportInitialize) this.errorProvider1).EndInit();
            ((ISupportInitialize) this).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void textUniqueDeviceID_Validating(object sender, CancelEventArgs e) {
            try {
                // All three boxes are uppercased in place before parsing, so the comparison below
                // is made against the uppercased text.
                this.textNetworkDomainID.Text = this.textNetworkDomainID.Text.ToUpper();
                this.textUniqueDeviceID.Text = this.textUniqueDeviceID.Text.ToUpper();
                this.textSubaddress.Text = this.textSubaddress.Text.ToUpper();
                uint networkID = uint.Parse(this.textNetworkDomainID.Text, NumberStyles.AllowHexSpecifier);
                uint deviceID = uint.Parse(this.textUniqueDeviceID.Text, NumberStyles.AllowHexSpecifier);
                uint subNode = uint.Parse(this.textSubaddress.Text, NumberStyles.AllowHexSpecifier);
                string uIDFormat = (this.comboBoxUIDFormat.SelectedItem as UIDFormatEntry).format;
                xAPHeaderUID xhuid = new xAPHeaderUID(networkID, deviceID, subNode, uIDFormat);
                // A mismatch between the rebuilt UID's DeviceID and the typed text is flagged, and
                // Cancel keeps focus in the box.
                if (xhuid.DeviceID != this.textUniqueDeviceID.Text) {
                    this.errorProvider1.SetError(this.textUniqueDeviceID, "Incorrect format");
                    e.Cancel = true;
                } else {
                    this.errorProvider1.SetError(this.textUniqueDeviceID, string.Empty);
                    e.Cancel = false;
                }
            } catch (Exception exception) {
                this.errorProvider1.SetError(this.textUniqueDeviceID, exception.Message);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Combo item pairing a format template with its formatter; ToString supplies the displayed
        /// text, and isExtended is simply the inverse of isV12.
        /// </summary>
        internal class UIDFormatEntry {
            public string description;
            public UIDFormatter formatter;
            public string format;
            public bool isV12;

            public UIDFormatEntry(string format, string description, bool isV12) {
                this.format = format;
                this.description = description;
                this.isV12 = isV12;
                this.formatter = new UIDFormatter(format);
            }

            public override string ToString() {
                return this.description;
            }

            public bool isExtended {
                get {
                    return !this.isV12;
                }
            }
        }
    }
}
