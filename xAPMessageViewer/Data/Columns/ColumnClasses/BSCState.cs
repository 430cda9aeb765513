using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer;

/// <summary>
/// The state= value of the first body block that has one (xAP BSC).
/// </summary>
[ColumnSelectable, ColumnTitle("BSC State"), ColumnWidthMeasureString("toggle "), ColumnHorizAlignment(HorizontalAlignment.Left)]
public class BSCStateColumn : IxAPViewerColumnDataProvider
{
	public string GetText(IxAPEventData event_data)
	{
		xAPMessage message = event_data.Message;
		if (message == null)
		{
			return string.Empty;
		}
		foreach (xAPMessageBlock block in message.Body)
		{
			if (block.Contains("state"))
			{
				return block["state"].Value;
			}
		}
		return string.Empty;
	}
}
