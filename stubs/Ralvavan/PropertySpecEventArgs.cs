// Small replacement of the outside Ralvavan property-bag library, holding only the members this
// project calls.

using System;

namespace Ralvavan.Windows.Forms
{
	/// <summary>
	/// A property and the value being read or written for it.
	/// </summary>
	public class PropertySpecEventArgs : EventArgs
	{
		private PropertySpec m_property;
		private object m_value;

		public PropertySpecEventArgs(PropertySpec property, object value)
		{
			m_property = property;
			m_value = value;
		}

		public PropertySpec Property
		{
			get { return m_property; }
		}

		public object Value
		{
			get { return m_value; }
			set { m_value = value; }
		}
	}
}
