/*
 * Property pane for the heartbeat interval. Initialise copies the config's current value into the
 * text box. Validating keeps focus there while the text is not a positive whole number. Accept
 * checks the text again and writes it back. Initialise must be called before Accept, because
 * Accept writes to the config that Initialise stored.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WRM.Windows.Forms;

namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// Heartbeat interval in seconds: a whole number greater than 0.
    /// </summary>
    public class PaneHeartbeat : UserPropertyPane
    {
        /// <summary>
        /// Stays null until Initialise runs. Accept on a pane that was never initialised throws
        /// when it writes through this field.
        /// </summary>
        private xAPConfigFile m_config;
        private IContainer components;
        private ErrorProvider errorProvider1;
        private Label labelHeartbeatIntro;
        private Label labelInterval;
        private TextBox textInterval;

        public PaneHeartbeat()
        {
            this.InitializeComponent();
        }

        public void Initialise(xAPConfigFile config)
        {
            this.m_config = config;
            this.textInterval.Text = config.HeartbeatInterval.ToString();
        }

        /// <summary>
        /// Writes the interval to the config; throws if the box does not hold a valid interval.
        /// </summary>
        public void Accept()
        {
            string fault = this.IntervalFault();
            if (fault != null)
            {
                // Nothing is written when the check fails, so the config keeps its earlier
                // interval.
                throw new xAPException(fault);
            }
            // Parse cannot fail here, because IntervalFault has just accepted the same text.
            this.m_config.HeartbeatInterval = int.Parse(this.textInterval.Text);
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
            this.labelHeartbeatIntro = new Label();
            this.labelInterval = new Label();
            this.textInterval = new TextBox();
            this.errorProvider1 = new ErrorProvider(this.components);
            ((ISupportInitialize) this.errorProvider1).BeginInit();
            ((ISupportInitialize) this).BeginInit();
            base.SuspendLayout();
            this.labelHeartbeatIntro.Location = new Point(8, 8);
            this.labelHeartbeatIntro.Name = "labelHeartbeatIntro";
            this.labelHeartbeatIntro.Size = new Size(417, 44);
            this.labelHeartbeatIntro.TabIndex = 0;
            this.labelHeartbeatIntro.Text = "Every xAP application sends a heartbeat at a regular interval so that other " +
                "applications and the hub know it is alive.";
            this.labelInterval.Location = new Point(8, 63);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Size = new Size(180, 14);
            this.labelInterval.TabIndex = 1;
            this.labelInterval.Text = "&Heartbeat interval (seconds)";
            this.textInterval.Location = new Point(192, 60);
            this.textInterval.Name = "textInterval";
            this.textInterval.Size = new Size(58, 20);
            this.textInterval.TabIndex = 2;
            this.textInterval.Validating += new CancelEventHandler(this.textInterval_Validating);
            this.errorProvider1.ContainerControl = this;
            base.Controls.Add(this.textInterval);
            base.Controls.Add(this.labelInterval);
            base.Controls.Add(this.labelHeartbeatIntro);
            base.Name = "PaneHeartbeat";
            base.Size = new Size(440, 208);
            ((ISupportInitialize) this.errorProvider1).EndInit();
            ((ISupportInitialize) this).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Null when the box holds a whole number greater than 0, else the reason it does not.
        /// </summary>
        private string IntervalFault()
        {
            int interval;
            // TryParse refuses empty text, decimals such as "10.5" and values above
            // Int32.MaxValue. The second test refuses "0" and "-5". "30" passes.
            if (!int.TryParse(this.textInterval.Text, out interval) || (interval <= 0))
            {
                return "The heartbeat interval must be a whole number of seconds > 0.";
            }
            return null;
        }

        /// <summary>
        /// Cancel keeps focus in the box while it holds a bad interval.
        /// </summary>
        private void textInterval_Validating(object sender, CancelEventArgs e)
        {
            string fault = this.IntervalFault();
            // An empty string clears the error icon that an earlier bad value left behind.
            this.errorProvider1.SetError(this.textInterval, (fault == null) ? string.Empty : fault);
            e.Cancel = (fault != null);
        }
    }
}
