using System.Collections;

namespace Ralvavan.Windows.Forms
{
	public class PropertyTable : PropertyBag
	{
		// Create a private Hashtable that maps a property name to its value
		private Hashtable propValues; 

		public PropertyTable() : base()
		{
			// Init local variables
			propValues = new Hashtable();       
		}

		// Create indexer to get property values using strings
		public object this[string key]
		{
			get
			{
				// A missing key returns null, as Hashtable does; setting through the indexer
				// stores the value directly and does not go through OnSetValue.
				return propValues[key];
			}
			set
			{
				propValues[key] = value;
			}
		}

		// Override GetValue to look up values in the Hashtable
		protected override void OnGetValue(PropertySpecEventArgs e)
		{
			// Get the property value from the Hashtable
			e.Value = propValues[e.Property.Name];
			// Continue the get
			base.OnGetValue(e);             
		}
     
		// Override SetValue to store values in the Hashtable
		protected override void OnSetValue(PropertySpecEventArgs e)
		{
			// Values are keyed by property name, so the indexer can read what the grid writes.
			propValues[e.Property.Name] = e.Value;
			// Continue the set
			base.OnSetValue(e);            
		}
	}
}
