/*
 * Property pane for the xAP header source address, with one text box per part, laid out row by row
 * by AddBox. Initialise fills the boxes from the config. Each box's Validating check looks at that
 * box for separators and then at the whole address built from all five boxes. Accept runs the same
 * check on every box before it writes any of them back, so a rejected edit leaves the config
 * unchanged. Initialise must be called before Accept.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;
using WRM.Windows.Forms;

namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// The header source address, vendor.device.instance[.subinstance][:subaddress], one part per
    /// box.
    /// </summary>
    public class PaneSourceAddress : UserPropertyPane
    {
        /// <summary>
        /// The separators between parts, which no single part may hold.
        /// </summary>
        private static readonly char[] PART_SEPARATORS = { xAPAddressBase.COMPONENT_SEP, xAPAddressBase.SUBADDRESS_SEP };

        /// <summary>
        /// Stays null until Initialise runs, so Accept on a pane that was never initialised fails
        /// when it writes through this field.
        /// </summary>
        private xAPConfigFile m_config;
        private IContainer components;
        private ErrorProvider errorProvider1;
        private Label labelSourceIntro;
        private TextBox textVendor;
        private TextBox textDevice;
        private TextBox textInstance;
        private TextBox textSubinstance;
        private TextBox textSubaddress;

        public PaneSourceAddress()
        {
            this.InitializeComponent();
        }

        public void Initialise(xAPConfigFile config)
        {
            this.m_config = config;
            this.textVendor.Text = config.HeaderSourceVendor;
            this.textDevice.Text = config.HeaderSourceDevice;
            this.textInstance.Text = config.HeaderSourceInstance;
            this.textSubinstance.Text = config.HeaderSourceSubinstance;
            this.textSubaddress.Text = config.HeaderSourceSubaddress;
        }

        /// <summary>
        /// Writes the parts to the config; throws if any part is bad, writing none.
        /// </summary>
        public void Accept()
        {
            // Checks all five boxes before the first write. Because PartFault also validates the
            // whole address, any box can report a fault caused by another box.
            foreach (TextBox part in this.Parts)
            {
                string fault = this.PartFault(part);
                if (fault != null)
                {
                    throw new xAPException(fault);
                }
            }
            // The subinstance and subaddress are written even when empty. SourceAddress then
            // leaves them out of the address.
            this.m_config.HeaderSourceVendor = this.textVendor.Text;
            this.m_config.HeaderSourceDevice = this.textDevice.Text;
            this.m_config.HeaderSourceInstance = this.textInstance.Text;
            this.m_config.HeaderSourceSubinstance = this.textSubinstance.Text;
            this.m_config.HeaderSourceSubaddress = this.textSubaddress.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelSourceIntro = new Label();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize) this.errorProvider1).BeginInit();
            ((ISupportInitialize) this).BeginInit();
            base.SuspendLayout();
            this.labelSourceIntro.Location = new Point(8, 8);
            this.labelSourceIntro.Name = "labelSourceIntro";
            this.labelSourceIntro.Size = new Size(417, 44);
            this.labelSourceIntro.TabIndex = 0;
            this.labelSourceIntro.Text = "The source address names this application on the xAP network. Each box holds one " +
                "part of it, without '.', ':', wildcards or spaces; subinstance and subaddress may be left empty.";
            base.Controls.Add(this.labelSourceIntro);
            this.textVendor = this.AddBox("&Vendor", "textVendor", 0);
            this.textDevice = this.AddBox("&Device", "textDevice", 1);
            this.textInstance = this.AddBox("&Instance", "textInstance", 2);
            this.textSubinstance = this.AddBox("Su&binstance", "textSubinstance", 3);
            this.textSubaddress = this.AddBox("&Subaddress", "textSubaddress", 4);
            foreach (TextBox part in this.Parts)
            {
                part.Validating += new CancelEventHandler(this.textPart_Validating);
            }
            this.errorProvider1.ContainerControl = this;
            base.Name = "PaneSourceAddress";
            base.Size = new Size(440, 208);
            ((ISupportInitialize) this.errorProvider1).EndInit();
            ((ISupportInitialize) this).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Adds a label and its box on the given row and returns the box.
        /// </summary>
        private TextBox AddBox(string caption, string name, int row)
        {
            Label label = new Label();
            TextBox box = new TextBox();
            // Rows are 24 pixels apart. Row 0 has its label at y 63 and its box at 60, and row 4
            // (subaddress) has them at 159 and 156.
            label.Location = new Point(8, 63 + (row * 24));
            label.Size = new Size(100, 14);
            // Each label's tab index comes just before its box's (row 2 gives label 5, box 6), so
            // the label's & mnemonic moves focus into that box.
            label.TabIndex = 1 + (row * 2);
            label.Text = caption;
            box.Location = new Point(112, 60 + (row * 24));
            box.Name = name;
            box.Size = new Size(150, 20);
            box.TabIndex = 2 + (row * 2);
            base.Controls.Add(label);
            base.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// The five editable boxes, in address order.
        /// </summary>
        private TextBox[] Parts
        {
            // A new array is built on every call. The order sets which box's fault Accept reports
            // first.
            get { return new TextBox[] { this.textVendor, this.textDevice, this.textInstance, this.textSubinstance, this.textSubaddress }; }
        }

        /// <summary>
        /// The address that the boxes make, built as xAPConfigFile.HeaderSource builds it.
        /// </summary>
        private string SourceAddress
        {
            get
            {
                // Vendor, device and instance are always joined with dots, even when empty. For
                // example, "ven", "dev", "inst", "" and "sub" give "ven.dev.inst:sub".
                string address = this.textVendor.Text + "." + this.textDevice.Text + "." + this.textInstance.Text;
                if (this.textSubinstance.Text.Length > 0)
                {
                    address += "." + this.textSubinstance.Text;
                }
                if (this.textSubaddress.Text.Length > 0)
                {
                    address += ":" + this.textSubaddress.Text;
                }
                return address;
            }
        }

        /// <summary>
        /// Null when the part holds no separator and the boxes make a valid source address (no
        /// empty part, wildcard, space or other character an address refuses), else the reason.
        /// </summary>
        private string PartFault(TextBox part)
        {
            // A separator typed inside one box would silently change the number of parts, so it is
            // refused here before the whole address is checked.
            if (part.Text.IndexOfAny(PART_SEPARATORS) >= 0)
            {
                return "Use no '.' or ':' here: each box holds one part of the address.";
            }
            ReasonForFailure reason = new ReasonForFailure();
            // ReasonForFailure collects the text that IsValid gives when it fails, and that text
            // is shown to the user.
            if (!new xAPHeaderSource(this.SourceAddress).IsValid(reason))
            {
                return reason.GetReason();
            }
            return null;
        }

        /// <summary>
        /// Cancel keeps focus in the box while the address is bad.
        /// </summary>
        private void textPart_Validating(object sender, CancelEventArgs e)
        {
            // Only TextBoxes are wired to this handler in InitializeComponent, so the cast holds.
            TextBox part = (TextBox) sender;
            string fault = this.PartFault(part);
            // Only the box being validated gets its error icon set or cleared. Another box's icon
            // stays as it is until that box validates again.
            this.errorProvider1.SetError(part, (fault == null) ? string.Empty : fault);
            e.Cancel = (fault != null);
        }
    }
}
