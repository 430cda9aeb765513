/*
 * Declares the handler signature that takes a sender and xAPMessageBarEventArgs.
 */
namespace PRINOLOR.xAP.Framework.Windows
{
	public delegate void MessageBarOutputHandler(object sender, xAPMessageBarEventArgs event_args);
}
