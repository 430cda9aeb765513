/*
 * Supplies the text of the selectable Source column: the header source address of each event's
 * message, formatted by its ToString.
 */
using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer;

/// <summary>
/// The source address, vendor.device.instance(:subaddress).
/// </summary>
[ColumnSelectable, ColumnTitle("Source"), ColumnWidthMeasureString("vendor.device.instance:subaddress "), ColumnHorizAlignment(HorizontalAlignment.Left)]
public class SourceColumn : IxAPViewerColumnDataProvider
{
	public string GetText(IxAPEventData event_data)
	{
		xAPMessage message = event_data.Message;
		// An event that carries no message gets an empty cell instead of a null dereference.
		if (message == null)
		{
			return string.Empty;
		}
		return message.Header.Source.ToString();
	}
}
