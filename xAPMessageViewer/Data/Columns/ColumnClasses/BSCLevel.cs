using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Windows;
using PRINOLOR.xAP.Applications.Viewer;

/// <summary>
/// The level= value of the first body block that has one (xAP BSC).
/// </summary>
[ColumnSelectable, ColumnTitle("BSC Level"), ColumnWidthMeasureString("100% "), ColumnHorizAlignment(HorizontalAlignment.Left)]
public class BSCLevelColumn : IxAPViewerColumnDataProvider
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
			if (block.Contains("level"))
			{
				return block["level"].Value;
			}
		}
		return string.Empty;
	}
}
