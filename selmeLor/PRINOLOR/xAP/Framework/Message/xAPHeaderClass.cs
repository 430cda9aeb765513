using System;
using PRINOLOR.xAP.Framework;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Encapsules the xAP Class of a xAP messages header
	/// See xAP spec v1.2 section 3.2.1
	/// </summary>
	[Serializable]
	public class xAPHeaderClass : xAPMultiComponentValue
	{
		#region Defaults
		public readonly static string DEFAULT_CLASS_CLASS = "Class";
		public readonly static string DEFAULT_CLASS_TYPE = "Type";
		#endregion

		#region Template
		/// <summary>
		/// The base is first built from this template and then Class and Type are set through the
		/// properties below.
		/// </summary>
		private static readonly string TEMPLATE_CLASS_VALUE = "Class.Type";
		#endregion

		#region Constructors
		public xAPHeaderClass()
			: base(xAPHeaderClass.TEMPLATE_CLASS_VALUE, xAPInfo.xAPGrammar.CLASS_TYPE_SEP)
		{
			// Class maps to Primary and Type to SubComponents of the base value.
			Class = xAPHeaderClass.DEFAULT_CLASS_CLASS;
			Type = xAPHeaderClass.DEFAULT_CLASS_TYPE;
			ValidateValue();
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="rhs"></param>
		public xAPHeaderClass( xAPHeaderClass rhs )
			: base( rhs, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
		}

		/// <summary>
		/// Constructor of a xAPClass given the class value
		/// </summary>
		/// <param name="header_class_type">xAP class/type</param>
		public xAPHeaderClass( string header_class_type )
			: base( header_class_type, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
		}

		/// <summary>
		/// Constructor of a xAPClass given the class and type
		/// </summary>
		/// <param name="header_class"></param>
		/// <param name="header_class_type"></param>
		public xAPHeaderClass( string header_class, string header_class_type )
			: base( header_class, header_class_type, xAPInfo.xAPGrammar.CLASS_TYPE_SEP )
		{
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Gets or sets the whole value, Class and Type together, in one string.
		/// </summary>
		public string ClassType
		{
			get
			{
				return FullName;
			}

			set
			{
				FullName = value;
			}
		}

		public string Class
		{
			get
			{
				return Primary;
			}

			set
			{
				Primary = value;
			}
		}

		public string Type
		{
			get
			{
				return SubComponents;
			}

			set
			{
				SubComponents = value;
			}
		}
		#endregion

		#region Abstract Overrides
		/// <summary>
		/// Clone the current instance of the object
		/// </summary>
		public override object Clone()
		{
			// Goes through the copy constructor, so the clone keeps the same class/type separator.
			return new xAPHeaderClass(this);
		}
		#endregion
	}
}
