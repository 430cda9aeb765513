using System;
using System.IO;

using log4net.Layout.Pattern;

namespace log4net.Util.TypeConverters
{
	/// <summary>
	/// Type converter for Pattern layouts.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Supports building a PatternLayout from a string.
	/// </para>
	/// </remarks>
	internal class PatternLayoutConverter : IConvertFrom
	{
		#region IConvertFrom Members

		/// <summary>
		/// Can the source type be converted to the type supported by this object
		/// </summary>
		/// <param name="sourceType">the type to convert</param>
		/// <returns>true if the conversion is possible</returns>
		/// <remarks>
		/// <para>
		/// Returns true if the source type is the <see cref="System.String"/> type.
		/// </para>
		/// </remarks>
		public bool CanConvertFrom(Type sourceType) 
		{
			// Only strings can be turned into a pattern layout.
			return (sourceType == typeof(string));
		}

		/// <summary>
		/// Overrides the ConvertFrom method of IConvertFrom.
		/// </summary>
		/// <param name="source">the object to convert to a pattern layout</param>
		/// <returns>the PatternLayout</returns>
		public object ConvertFrom(object source) 
		{
			string patternString = source as string;
			// Null or non-string input reaches the throw below.
			if (patternString != null)
			{
				return new log4net.Layout.PatternLayout(patternString);
			}
			throw ConversionNotSupportedException.Create(typeof(log4net.Layout.PatternLayout), source);
		}

		#endregion 
	}
}
