/*
 * Delegate signature for handlers that take a sender and a CheckedListItemDraggedEventArgs.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace PRINOLOR.xAP.Applications.Viewer
{
	internal delegate void CheckedListItemDraggedEventHandler(object sender, CheckedListItemDraggedEventArgs args);
}
