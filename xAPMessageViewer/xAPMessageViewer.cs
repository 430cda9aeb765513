/*
 * Entry point: enables visual styles, sets the xAP header source vendor and the device name before
 * the form is constructed, then runs MainForm's message loop.
 */
using System;
using System.Windows.Forms;

using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Applications.Viewer
{
	class xAPMessageViewer
	{
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Set the config settings
			xAPConfig.HeaderSourceVendor = xAPHeaderSource.DEFAULT_SOURCE_VENDOR;
			xAPConfig.HeaderSourceDevice = "Viewer";

			Application.Run(new MainForm());
		}
	}
}
