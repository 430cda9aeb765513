// Small replacement of the outside WRM property-tree control, holding only the members this
// project calls.

namespace WRM.Windows.Forms
{
	/// <summary>
	/// Base of the option panes that are built in their own classes.
	/// </summary>
	public class UserPropertyPane : PropertyPane
	{
	}
}
