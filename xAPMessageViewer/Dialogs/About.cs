/*
 * Builds the About dialog entirely in code, without a designer: one label with the product name,
 * version and assembly description, and an OK button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PRINOLOR.xAP.Applications.Viewer.Dialogs
{
	/// <summary>
	/// Help | About box: the product name and version, the assembly description, and an OK button.
	/// </summary>
	public class About : Form
	{
		public About()
		{
			// This is null when the assembly has no description attribute, and the label then ends
			// after the version.
			AssemblyDescriptionAttribute desc = (AssemblyDescriptionAttribute)System.Attribute.GetCustomAttribute(
				Assembly.GetExecutingAssembly(), typeof(AssemblyDescriptionAttribute));
			Label label = new Label();
			label.Text = Application.ProductName + "\nVersion " + Application.ProductVersion +
				"\n\n" + (desc == null ? "" : desc.Description);
			label.SetBounds(12, 12, 360, 70);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			// The 75-wide button at x 297 ends at 372, leaving a 12-pixel margin inside the
			// 384-wide client area, the same as the label's left edge.
			ok.SetBounds(297, 90, 75, 23);

			Text = "About " + Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(384, 125);
			// Enter presses OK, and OK's DialogResult closes a modal ShowDialog with
			// DialogResult.OK.
			AcceptButton = ok;
			Controls.Add(label);
			Controls.Add(ok);
		}
	}
}
