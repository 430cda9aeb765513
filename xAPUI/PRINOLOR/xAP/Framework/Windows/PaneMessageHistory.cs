/*
 * Shows and edits a message-history limit kept in xAPEventsGridConfigOptions. InitialiseFields
 * copies the stored count and Unlimited flag into the text box and checkbox through the pane's
 * properties, and SaveData copies them back the same way. While the user edits, the Validating
 * handler flags a blank or non-positive count with errorProvider1, and the checkbox handler turns
 * the count box on or off. The two indent properties return fixed values and use no control.
 */
namespace PRINOLOR.xAP.Framework.Windows {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using WRM;
    using WRM.Windows.Forms;

    /// <summary>
    /// Message history limit: a positive count, or Unlimited, which disables the count box.
    /// </summary>
    public class PaneMessageHistory : UserPropertyPane {
        /// <summary>
        /// Holds errorProvider1, so Dispose releases it along with this container.
        /// </summary>
        private IContainer components;
        private CheckBox checkMessagesUnlimited;
        private ErrorProvider errorProvider1;
        private GroupBox groupBoxMessageHistory;
        private Label labelMaxMessages;
        private Label labelMessageCount;
        private TextBox textMaxMessagesToList;

        public PaneMessageHistory() {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Unlimited checkbox has CausesValidation off, so clicking it does not validate the
        /// count box. Unlimited can therefore be ticked while the count is invalid.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(PaneMessageHistory));
            this.groupBoxMessageHistory = new GroupBox();
            this.labelMessageCount = new Label();
            this.textMaxMessagesToList = new TextBox();
            this.labelMaxMessages = new Label();
            this.checkMessagesUnlimited = new CheckBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.groupBoxMessageHistory.SuspendLayout();
            ((ISupportInitialize) this.errorProvider1).BeginInit();
            ((ISupportInitialize) this).BeginInit();
            base.SuspendLayout();
            this.groupBoxMessageHistory.Controls.Add(this.labelMessageCount);
            this.groupBoxMessageHistory.Controls.Add(this.textMaxMessagesToList);
            this.groupBoxMessageHistory.Controls.Add(this.labelMaxMessages);
            this.groupBoxMessageHistory.Controls.Add(this.checkMessagesUnlimited);
            this.groupBoxMessageHistory.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.groupBoxMessageHistory.ForeColor = SystemColors.ControlText;
            this.groupBoxMessageHistory.Location = new Point(8, 8);
            this.groupBoxMessageHistory.Name = "groupBoxMessageHistory";
            this.groupBoxMessageHistory.Size = new Size(426, 175);
            this.groupBoxMessageHistory.TabIndex = 9;
            this.groupBoxMessageHistory.TabStop = false;
            this.groupBoxMessageHistory.Text = "Message History";
            this.labelMessageCount.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelMessageCount.Location = new Point(8, 17);
            this.labelMessageCount.Name = "labelMessageCount";
            this.labelMessageCount.Size = new Size(404, 104);
            this.labelMessageCount.TabIndex = 0;
            this.labelMessageCount.Text = manager.GetString("labelMessageCount.Text");
            this.textMaxMessagesToList.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.textMaxMessagesToList.Location = new Point(201, 139);
            this.textMaxMessagesToList.Name = "textMaxMessagesToList";
            this.textMaxMessagesToList.Size = new Size(63, 20);
            this.textMaxMessagesToList.TabIndex = 2;
            this.textMaxMessagesToList.Validating += new CancelEventHandler(this.textMaxMessagesToList_Validating);
            this.labelMaxMessages.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelMaxMessages.Location = new Point(8, 142);
            this.labelMaxMessages.Name = "labelMaxMessages";
            this.labelMaxMessages.Size = new Size(204, 14);
            this.labelMaxMessages.TabIndex = 1;
            this.labelMaxMessages.Text = "Maximum messages to keep in history";
            this.checkMessagesUnlimited.CausesValidation = false;
            this.checkMessagesUnlimited.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.checkMessagesUnlimited.Location = new Point(300, 137);
            this.checkMessagesUnlimited.Name = "checkMessagesUnlimited";
            this.checkMessagesUnlimited.Size = new Size(78, 24);
            this.checkMessagesUnlimited.TabIndex = 3;
            this.checkMessagesUnlimited.Text = "Unlimited";
            this.checkMessagesUnlimited.CheckedChanged += new EventHandler(this.checkMessagesUnlimited_CheckedChanged);
            this.errorProvider1.ContainerControl = this;
            base.Controls.Add(this.groupBoxMessageHistory);
            base.Name = "PaneMessageHistory";
            base.Size = new Size(440, 198);
            this.groupBoxMessageHistory.ResumeLayout(false);
            this.groupBoxMessageHistory.PerformLayout();
            ((ISupportInitialize) this.errorProvider1).EndInit();
            ((ISupportInitialize) this).EndInit();
            base.ResumeLayout(false);
        }

        public int MaximumMessagesToKeep {
            get {
                // An empty box reads as 0. Any other text must convert to Int32, or this throws
                // FormatException or OverflowException.
                if (this.textMaxMessagesToList.Text.Length == 0) {
                    return 0;
                }
                // Convert.ToInt32 accepts surrounding spaces, so " 25 " reads as 25, but "  "
                // throws because the empty check above does not trim.
                return Convert.ToInt32(this.textMaxMessagesToList.Text);
            }
            set {
                // A stored 0 shows as "0", which the Validating handler rejects once the box loses
                // focus.
                this.textMaxMessagesToList.Text = value.ToString();
            }
        }

        public int MessageDisplayIndentSize {
            get {
                return 0;
            }
        }

        public bool UnlimitedMessagesToKeep {
            get {
                return this.checkMessagesUnlimited.Checked;
            }
            set {
                this.checkMessagesUnlimited.Checked = value;
            }
        }

        public bool MessageDisplayIndentVisible {
            get {
                return false;
            }
        }        

        /// <summary>
        /// Blank, zero and negative counts are rejected. Text Convert.ToInt32 cannot parse is
        /// caught and its message shown. Cancel keeps focus in the box.
        /// </summary>
        private void textMaxMessagesToList_Validating(object sender, CancelEventArgs e) {
            try {
                // The short-circuit means blank text never reaches Convert.ToInt32, so "  " shows
                // the fixed message instead of a parse error. "0" and "-3" fail the <= 0 test.
                if ((this.textMaxMessagesToList.Text.Trim().Length == 0) || (Convert.ToInt32(this.textMaxMessagesToList.Text) <= 0)) {
                    this.errorProvider1.SetError(this.textMaxMessagesToList, "The maximum number of messages to list must be > 0.");
                    e.Cancel = true;
                } else {
                    // Setting an empty string clears any error icon left by an earlier failed
                    // check.
                    this.errorProvider1.SetError(this.textMaxMessagesToList, string.Empty);
                    e.Cancel = false;
                }
            } catch (Exception exception) {
                this.errorProvider1.SetError(this.textMaxMessagesToList, exception.Message);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Applies the same greater-than-zero rule to any box, with a caller-supplied message.
        /// </summary>
        private void textBoxGT0_Validating(object sender, CancelEventArgs e, TextBox tb, string error) {
            try {
                // Checks the same way as the handler above, but against the box and message passed
                // in.
                if ((tb.Text.Trim().Length == 0) || (Convert.ToInt32(tb.Text) <= 0)) {
                    this.errorProvider1.SetError(tb, error);
                    e.Cancel = true;
                } else {
                    this.errorProvider1.SetError(tb, string.Empty);
                    e.Cancel = false;
                }
            } catch (Exception exception) {
                this.errorProvider1.SetError(tb, exception.Message);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The typed count is kept while the box is disabled.
        /// </summary>
        private void checkMessagesUnlimited_CheckedChanged(object sender, EventArgs e) {
            // Ticking Unlimited gives Enabled false, and clearing it gives Enabled true.
            this.textMaxMessagesToList.Enabled = !this.checkMessagesUnlimited.Checked;
        }

        public void InitialiseFields() {
            this.MaximumMessagesToKeep = xAPEventsGridConfigOptions.MaximumMessagesToKeep;
            // CheckedChanged fires only when the value changes, so the box is disabled here only
            // if Unlimited goes from false to true.
            this.UnlimitedMessagesToKeep = xAPEventsGridConfigOptions.UnlimitedMessagesToKeep;
        }

        /// <summary>
        /// The count is saved even when Unlimited is ticked, so the box text must still convert or
        /// the getter throws.
        /// </summary>
        public void SaveData() {
            // The count is read first. If its getter throws, neither setting is written, and the
            // Unlimited flag stays unsaved as well.
            xAPEventsGridConfigOptions.MaximumMessagesToKeep = this.MaximumMessagesToKeep;
            xAPEventsGridConfigOptions.UnlimitedMessagesToKeep = this.UnlimitedMessagesToKeep;
        }
    }
}
