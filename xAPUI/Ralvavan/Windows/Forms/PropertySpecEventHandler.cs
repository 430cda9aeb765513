/*
 * Declares the handler signature that takes a sender and PropertySpecEventArgs.
 */
namespace Ralvavan.Windows.Forms
{
	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);
}
