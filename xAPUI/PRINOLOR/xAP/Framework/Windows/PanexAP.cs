using System.Drawing;
using System.Windows.Forms;
using WRM.Windows.Forms;

namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// The "xAP" group pane: an introduction to the source address, UID and heartbeat panes
    /// below it. It reads no configuration.
    /// </summary>
    public class PanexAP : UserPropertyPane
    {
        private Label labelxAPIntro;

        public PanexAP()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelxAPIntro = new Label();
            base.SuspendLayout();
            this.labelxAPIntro.Location = new Point(8, 8);
            this.labelxAPIntro.Name = "labelxAPIntro";
            this.labelxAPIntro.Size = new Size(417, 60);
            this.labelxAPIntro.TabIndex = 0;
            this.labelxAPIntro.Text = "These pages set how this application is known on the xAP network: its source " +
                "address, its unique identifier (UID) and how often it sends its heartbeat.";
            base.Controls.Add(this.labelxAPIntro);
            base.Name = "PanexAP";
            base.Size = new Size(440, 208);
            base.ResumeLayout(false);
        }
    }
}
