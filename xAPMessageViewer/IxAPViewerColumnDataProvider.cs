using PRINOLOR.xAP.Framework.Windows;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for IxAPViewerColumnDataProvider.
	/// </summary>
	public interface IxAPViewerColumnDataProvider
	{
		/// <summary>
		/// When a data provider makes a display object, a function is needed to retrieve the text to render 
		/// </summary>
		/// <param name="event_data"></param>
		string GetText(IxAPEventData event_data);
	}
}
