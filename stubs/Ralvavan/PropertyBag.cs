// Small replacement of the outside Ralvavan property-bag library, holding only the members this
// project calls (PropertyTable derives from it).

namespace Ralvavan.Windows.Forms
{
	/// <summary>
	/// A bag of properties whose values are read and written through OnGetValue and OnSetValue;
	/// a derived class such as PropertyTable keeps the values.
	/// </summary>
	public class PropertyBag
	{
		public PropertyBag()
		{
		}

		/// <summary>
		/// Called to read the value of e.Property into e.Value.
		/// </summary>
		protected virtual void OnGetValue(PropertySpecEventArgs e)
		{
		}

		/// <summary>
		/// Called to store e.Value as the value of e.Property.
		/// </summary>
		protected virtual void OnSetValue(PropertySpecEventArgs e)
		{
		}
	}
}
