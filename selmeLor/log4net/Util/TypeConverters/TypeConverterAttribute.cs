using System;
using System.ComponentModel;

namespace log4net.Util.TypeConverters
{
	/// <summary>
	/// Custom attribute used to associate a type converter with an object
	/// </summary>
	/// <remarks>
	/// <para>
	/// Custom attribute used to associate a type converter with an object
	/// so that the <see cref="ConverterRegistry"/> can lookup the converter
	/// to use when converting objects to strings.
	/// </para>
	/// </remarks>
	[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Interface)]
	public sealed class TypeConverterAttribute : Attribute
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <remarks>
		/// <para>
		/// Default constructor
		/// </para>
		/// </remarks>
		public TypeConverterAttribute()
		{
		}

		/// <summary>
		/// Create an instance of the attribute
		/// </summary>
		/// <param name="typeName">The string name of the type to use as the converter</param>
		/// <remarks>
		/// <para>
		/// The type specified must implement the <see cref="System.ComponentModel.TypeConverter"/>
		/// interface and must have a public default constructor. The type and its
		/// type signature
		/// </para>
		/// </remarks>
		public TypeConverterAttribute(string typeName)
		{
			// The name is stored without checks and is only resolved when a converter is looked
			// up.
			m_typeName = typeName;
		}

		/// <summary>
		/// Create an instance of the attribute
		/// </summary>
		/// <param name="converterType">The type to use as the converter</param>
		/// <remarks>
		/// <para>
		/// The type specified must implement the <see cref="System.ComponentModel.TypeConverter"/>
		/// interface and must have a public default constructor.
		/// </para>
		/// </remarks>
		public TypeConverterAttribute(Type converterType)
		{
			// The assembly-qualified name lets the converter type be resolved from another
			// assembly.
			m_typeName = SystemInfo.AssemblyQualifiedName( converterType );
		}

		/// <summary>
		/// The string name of the type to use as the converter
		/// </summary>
		/// <value>
		/// The string name of the type to use as the converter
		/// </value>
		/// <remarks>
		/// <para>
		/// The type specified must implement the <see cref="System.ComponentModel.TypeConverter"/>
		/// interface and must have a public default constructor. 
		/// </para>
		/// </remarks>
		public string ConverterTypeName
		{
			get { return m_typeName; }
			// A public setter lets the default constructor be used with a named argument, as in
			// [TypeConverter(ConverterTypeName = "...")].
			set { m_typeName = value; }
		}

		/// <summary>
		/// The string name of the type to use as the converter
		/// </summary>
		private string m_typeName;
	}
}
