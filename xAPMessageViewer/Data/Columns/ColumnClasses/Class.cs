/*
 * Supplies the text of the selectable Class column: the full class name read from each event's
 * message header.
 */
using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer;

/// <summary>
/// The full message class, e.g. xAPBSC.event.
/// </summary>
[ColumnSelectable, ColumnTitle("Class"), ColumnWidthMeasureString("Class.Type.SubType "), ColumnHorizAlignment(HorizontalAlignment.Left)]
public class ClassColumn : IxAPViewerColumnDataProvider
{
	public string GetText(IxAPEventData event_data)
	{
		xAPMessage message = event_data.Message;
		// An event that carries no message gets an empty cell instead of a null dereference.
		if (message == null)
		{
			return string.Empty;
		}
		return message.Header.Class.FullName;
	}
}
