using System;
using System.IO;

using log4net.Core;
using log4net.Util;

namespace log4net.Util.PatternStringConverters
{
	/// <summary>
	/// Write an event property to the output.
	/// </summary>
	internal sealed class PropertyPatternConverter : PatternConverter
	{
		/// <summary>
		/// Write the property value to the output
		/// </summary>
		/// <param name="writer">the writer to write to</param>
		/// <param name="state">The event being logged</param>
		protected override void Convert(TextWriter writer, object state)
		{
			// Sequence the properties incrementally to preserve behavior from prior to the introduction of
			// LogicalThreadContext and GlobalContext into log4net.

			CompositeProperties properties = new CompositeProperties();

            // Logging Thread Specific Property 
            PropertiesDictionary logicalThreadContext = LogicalThreadContext.Properties.GetProperties(false);
            // Properties added first take precedence in lookup, so logical-thread values override
            // thread values, which override global ones. GetProperties(false) returns null when
            // none were set, rather than creating a dictionary.
            if (logicalThreadContext != null) 
			{
                properties.Add(logicalThreadContext);
			}

			// Thread Specific Properties
			PropertiesDictionary threadProperties = ThreadContext.Properties.GetProperties(false);
			if (threadProperties != null) 
			{
				properties.Add(threadProperties);
			}

			// GlobalProperties
			properties.Add(GlobalContext.Properties.GetReadOnlyProperties());

			// An Option names one property; without it, every property is written flattened.
			if (Option != null)
			{
				WriteObject(writer, null, properties[Option]);
			}
			else
			{
				WriteDictionary(writer, null, properties.Flatten());
			}
		}
	}
}
