namespace PRINOLOR.xAP.Framework.Message
{
    using System;

	/// <summary>
	///		Typed value for xAP date-time value
	/// </summary>
	/// <remarks>
    ///		The value is held as text in the xAP date-time format (xAPInfo.xAPGrammar.DATETIME_FORMAT).
	/// </remarks>
    public class xAPDateTime : xAPDateTimeBase
    {
		/// <summary>
		///		Construct a date-time structure with the current date
		/// </summary>
		public xAPDateTime()
        {
            // Uses local time, not UTC.
            this.DateTimeValue = System.DateTime.Now;
		}

		/// <summary>
		///		Construct the date time with the specified date and time
		/// </summary>
		/// <param name="dt">
		///		The data and time of the event to use
		///	</param>
		public xAPDateTime(System.DateTime dt)
        {
		    this.DateTimeValue = dt;
        }

        /// <summary>
		///		Construct the date time with the specified date and time text
        /// </summary>
        /// <param name="dt">The DateTime string</param>
        /// <exception cref="System.ArgumentNullException">If the parameter is null</exception>
        public xAPDateTime(string dt)
        {
            if (dt == null)
            {
                throw new ArgumentNullException("dt");
            }

            // Parsing with the invariant culture reads the text the same way on every machine.
            // Text that does not match the format throws FormatException.
            this.DateTimeValue = System.DateTime.ParseExact(dt,
                xAPInfo.xAPGrammar.DATETIME_FORMAT,
                System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        ///    Copy-constructor
        /// </summary>
        /// <param name="rhs">The xAPDateTime object</param>
        /// <exception cref="System.ArgumentNullException">
        ///     The rhs cannot be null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        ///     The parameter value (rhs) ust be valid
        /// </exception>
        public xAPDateTime(xAPDateTime rhs)
        {
            if(rhs == null)
            {
                throw new ArgumentNullException("rhs") ;
            }

            // An invalid source is refused rather than copied, because reading its DateTimeValue
            // would throw anyway.
            if(!rhs.IsValid())
            {
                throw new ArgumentException("xAPDateTime is invalid", "rhs") ;
            }
            
            this.DateTimeValue = rhs.DateTimeValue ;
        }
        
		/// <summary>
		///		Access the value of the DateTime structure in this xAP message
        /// </summary>
        public DateTime DateTimeValue 
        {
            get 
            {
                // Value is text, so every read re-parses it. If Value has been set to text outside
                // the format, this throws FormatException.
                return System.DateTime.ParseExact(this.Value,
                    xAPInfo.xAPGrammar.DATETIME_FORMAT,
                    System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
			
			set
			{
                // Only the fields DATETIME_FORMAT holds are kept. Anything it lacks is lost on the
                // round trip through Value.
                this.Value = value.ToString(xAPInfo.xAPGrammar.DATETIME_FORMAT,
                    System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
		}

        /// <summary>
        ///    Access the format
        /// </summary>
        public string Format
        {
            get
            {
                return xAPInfo.xAPGrammar.DATETIME_FORMAT;
            }
        }

        
        /// <summary>
        ///     The format
        /// </summary>
        public override string GetFormat()
        {
            return Format;
        }

        /// <summary>
        ///     Retrieve a DateTime
        /// </summary>
        public override DateTime GetDateTime()
        {
            return DateTimeValue;
        }

        /// <summary>
        ///     Set a DateTime
        /// </summary>
        public override void SetDateTime (DateTime dt)
        {
            this.DateTimeValue = dt;
        }

        /// <summary>
        ///     Get a copy of this xAPDateTime object
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        ///     Necessary because of memberwise clone operation
        /// </remarks>
        public override object Clone()
        {
            // Builds a new object through the copy constructor rather than a memberwise copy. An
            // invalid value makes this throw ArgumentException.
            return new xAPDateTime(this);
        }

    }
}
