namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for ViewerState.
	/// </summary>
	internal enum ViewerState
	{
		/// <summary>
		/// Starting is zero, so it is the default value of this enum.
		/// </summary>
		Starting = 0,
		Started,
		Paused
	}
}
