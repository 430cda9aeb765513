namespace log4net.Util.TypeConverters
{
	using System;

	/// <summary>
	/// Boolean type converter.
	/// </summary>
	/// <remarks>
	/// <para>Conver a <see cref="System.String"/> to a <see cref="System.Boolean"/>.</para>
	/// </remarks>
	internal class BooleanConverter : IConvertFrom
	{
		#region IConvertFrom Members

		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, 
		/// </summary>
		/// <param name="sourceType">A <see cref="System.Type"/> that represents the type you want to convert from.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		/// <remarks>
		/// <para>
		/// Test if the <paramref name="sourceType"/> is the <see cref="System.String"/> 
		/// type, the only type this converter supports.
		/// </para>
		/// </remarks>
		public bool CanConvertFrom(Type sourceType)
		{
			// Only an exact string type matches. Types derived from or convertible to string are
			// not accepted.
			return (sourceType == typeof(string));
		}

		/// <summary>
		/// Converts the given value to a <see cref="System.Boolean"/> value.
		/// </summary>
		/// <param name="source">the value to convert</param>
		/// <returns>the converted value.</returns>
		/// <remarks>
		/// <para>
		/// Uses the <see cref="System.Boolean.Parse"/> to convert
		/// the <see cref="System.String"/> argument to a <see cref="System.Boolean"/>.
		/// </para>
		/// </remarks>
		/// <exception cref="ConversionNotSupportedException">
		/// The <paramref name="source"/> object cannot be converted to the
		/// target type. To check for this condition use the <see cref="CanConvertFrom"/> method.
		/// </exception>
		public object ConvertFrom(object source)
		{
			string sourceAsString = source as string;
			if (sourceAsString != null)
			{
				// Boolean.Parse accepts "true" or "false" in any case, with surrounding white
				// space. Any other text throws FormatException, not
				// ConversionNotSupportedException.
				return Boolean.Parse(sourceAsString);
			}
			// Reached for null and for any non-string source.
			throw ConversionNotSupportedException.Create(typeof(bool), source);
		}

		#endregion
	}
}
