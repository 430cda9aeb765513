/*
 * Turns an event's arrival time into the text for the Timestamp column, and gives an empty string
 * when the event carries no message.
 */
using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer;

/// <summary>
/// When the message arrived, to the hundredth of a second.
/// </summary>
[ColumnSelectable, ColumnTitle("Timestamp"), ColumnWidthMeasureString("88:88:88.88 "), ColumnHorizAlignment(HorizontalAlignment.Left)]
public class TimestampColumn : IxAPViewerColumnDataProvider
{
	public string GetText(IxAPEventData event_data)
	{
		xAPMessage message = event_data.Message;
		if (message == null)
		{
			return string.Empty;
		}
		// The error rows in the event list format their timestamps with the same helper.
		return selmeLorFormatting.TimeStampToString(message.TimeStamp);
	}
}
