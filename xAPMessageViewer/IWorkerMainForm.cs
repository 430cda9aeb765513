/*
 * Contract a worker uses to reach the main form: its history save and load dialogs, the events
 * grid and device tree, the heartbeat listener, the owner window and status output. Through it the
 * worker can also reset or pause the display and read the listener state. The callbacks match the
 * listener's event handler signatures.
 */
using System.Windows.Forms;

using PRINOLOR.xAP.Framework.Transport;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for IWorkerMainForm.
	/// </summary>
	internal interface IWorkerMainForm
	{
		SaveFileDialog SaveHistoryDialog { get; }
		OpenFileDialog LoadHistoryDialog { get; }

		EventsListView EventsGrid { get; }
		DevicesTreeView DevicesTree { get; }

		xAPListenerWithHeartbeat Listener { get; }

		IWin32Window Form { get; }

		void OutputMessageBarStatusMessage(string message);

		void ResetTreeAndGrid();
		ViewerState ListenerState { get; }

		void PauseMessageDisplay();
		void UnPauseMessageDisplay();

		#region Listener Callbacks

		void MessageReceived(object sender, xAPMessageEventArgs event_args);
		void UnknownMessageReceived(object sender, xAPUnknownMessageEventArgs event_args);
		void ListenerError(object sender, xAPListenerErrorEventArgs event_args);
		void InvalidMessage(object sender, xAPInvalidMessageEventArgs event_args);

		#endregion // END -- Listener Callbacks
	}
}
