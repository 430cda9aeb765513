/*
 * Supplies the text of the selectable Message column: the header keyword that Keyword() returns
 * for each event's message.
 */
using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer;

/// <summary>
/// The header kind: xap-hbeat for heartbeats, else xap-header.
/// </summary>
[ColumnSelectable, ColumnTitle("Message"), ColumnWidthMeasureString("xap-header "), ColumnHorizAlignment(HorizontalAlignment.Left)]
public class MessageColumn : IxAPViewerColumnDataProvider
{
	public string GetText(IxAPEventData event_data)
	{
		xAPMessage message = event_data.Message;
		// An event that carries no message gets an empty cell instead of a null dereference.
		if (message == null)
		{
			return string.Empty;
		}
		return message.Header.Keyword();
	}
}
