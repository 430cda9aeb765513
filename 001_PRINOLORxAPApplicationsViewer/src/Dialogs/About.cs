using System.Drawing;
using System.Windows.Forms;

namespace PRINOLOR.xAP.Applications.Viewer.Dialogs
{
	/// <summary>
	/// Help | About box: the product name and version, and an OK button.
	/// </summary>
	public class About : Form
	{
		public About()
		{
			Label label = new Label();
			label.Text = Application.ProductName + "\nVersion " + Application.ProductVersion;
			label.SetBounds(12, 12, 260, 40);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(197, 60, 75, 23);

			Text = "About " + Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(284, 95);
			AcceptButton = ok;
			Controls.Add(label);
			Controls.Add(ok);
		}
	}
}
