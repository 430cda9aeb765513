/*
 * Supplies the text of the selectable Body Types column: each event's message body block names,
 * joined into one string by ConcatenateMessageBlockNames.
 */
using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer;

/// <summary>
/// The names of the body blocks, comma separated.
/// </summary>
[ColumnSelectable, ColumnTitle("Body Types"), ColumnWidthMeasureString("block.name, block.name, block.name "), ColumnHorizAlignment(HorizontalAlignment.Left)]
public class BodyTypesColumn : IxAPViewerColumnDataProvider
{
	public string GetText(IxAPEventData event_data)
	{
		xAPMessage message = event_data.Message;
		// An event that carries no message gets an empty cell instead of a null dereference.
		if (message == null)
		{
			return string.Empty;
		}
		return message.Body.ConcatenateMessageBlockNames();
	}
}
