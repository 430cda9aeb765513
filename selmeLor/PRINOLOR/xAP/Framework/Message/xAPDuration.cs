/*
 * Holds a time span as the text Value of an ASCII value. The Duration property writes
 * TimeSpan.ToString() into Value and reads it back with TimeSpan.Parse, and every constructor
 * stores its input through it.
 */
#region Using directives

using System;

using PRINOLOR.Utilities;

#endregion // Using directives

namespace PRINOLOR.xAP.Framework.Message
{

	[System.Serializable]
	public class xAPDuration : xAPASCIIValue
	{
		#region Constructors

		public xAPDuration() : base()
		{
			Duration = System.TimeSpan.Zero;
		}

		public xAPDuration(System.TimeSpan span) : base()
		{
			Duration = span;
		}

		public xAPDuration(string span) : base()
		{
			// TimeSpan.Parse throws on text it can't read, so no instance is built from such a
			// string.
			Duration = System.TimeSpan.Parse(span);
		}

		public xAPDuration(xAPDuration rhs)
		{
			if(rhs == null)
				throw new System.ArgumentNullException("rhs");
			if(!rhs.IsValid())
				throw new System.ArgumentException("xAPDuration is invalid", "rhs");

			Duration = rhs.Duration;
		}

		#endregion // Constructors

		#region Accessors

		public System.TimeSpan Duration
		{
			// Value is parsed again on every read, so if Value holds text TimeSpan can't read,
			// this getter throws.
			get { return(System.TimeSpan.Parse(this.Value)); }
			set { this.Value = value.ToString(); }
		}

		#endregion // Accessors

		#region ICloneable methods

		public override object Clone()
		{
			return(new xAPDuration(this));
		}

		#endregion // ICloneable methods
	}
}
