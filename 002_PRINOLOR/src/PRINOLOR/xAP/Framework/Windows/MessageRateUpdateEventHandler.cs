namespace PRINOLOR.xAP.Framework.Windows
{
	// this delegate is (object sender, xAPMessageRateEventArgs e)
	public delegate void MessageRateUpdateHandler(object sender, xAPMessageRateEventArgs event_args);
}
