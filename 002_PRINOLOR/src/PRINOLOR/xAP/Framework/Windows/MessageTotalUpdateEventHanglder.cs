namespace PRINOLOR.xAP.Framework.Windows
{
	// this delegate is (object sender, xAPMessageTotalEventArgs e)
	public delegate void MessageTotalUpdateHandler(object sender, xAPMessageTotalEventArgs event_args);
}
