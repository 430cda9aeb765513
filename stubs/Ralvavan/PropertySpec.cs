// Small replacement of the outside Ralvavan property-bag library, holding only the members this
// project calls.

namespace Ralvavan.Windows.Forms
{
	/// <summary>
	/// Describes one property of a PropertyBag; its name is the key of the property's value.
	/// </summary>
	public class PropertySpec
	{
		private string m_name;

		public PropertySpec(string name)
		{
			m_name = name;
		}

		public string Name
		{
			get { return m_name; }
		}
	}
}
