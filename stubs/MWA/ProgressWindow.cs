// Small replacement of the outside MWA progress library: holds only the members this project calls.
using System.Windows.Forms;

namespace MWA.Progress
{
	/// <summary>
	/// A window shown while a job runs; the job closes it through End().
	/// </summary>
	public class ProgressWindow : Form, IProgressCallback
	{
		/// <summary>
		/// Closes the window; safe to call from the job's own thread.
		/// </summary>
		public void End()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(Close));
			}
			else
			{
				Close();
			}
		}
	}
}
