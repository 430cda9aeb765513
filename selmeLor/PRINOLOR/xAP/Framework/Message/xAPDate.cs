namespace PRINOLOR.xAP.Framework.Message
{
    using System;

	/// <summary>
	///		Typed xAP date value
	/// </summary>
    public class xAPDate : xAPDateTimeBase
    {
		/// <summary>
		///		Construct a date-time structure with the current date
		/// </summary>
		public xAPDate()
        {
            // Only the fields DATE_FORMAT holds survive storage; the rest of the current time is
            // dropped.
            DateValue = DateTime.Now;
		}

		/// <summary>
		///		Construct the date time with the specified date and time
		/// </summary>
		/// <param name="dt">
		///		The data and time of the event to use
		///	</param>
		public xAPDate(DateTime dt)
        {
		    DateValue = dt;
        }

        /// <summary>
        ///     Construct the date time with the specified date and time text
        /// </summary>
        /// <param name="dt">The DateTime string</param>
        public xAPDate(string dt)
        {
            // A null text reaches ParseExact, which throws ArgumentNullException. Text that does
            // not match throws FormatException.
            DateValue = DateTime.ParseExact(dt,
                xAPInfo.xAPGrammar.DATE_FORMAT,
                System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }
        
        /// <summary>
        ///    Copy-constructor
        /// </summary>
        /// <param name="rhs">The xAPDate object</param>
        /// <exception cref="System.ArgumentNullException">
        ///     The rhs cannot be null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        ///     The parameter value (rhs) must be valid
        /// </exception>
        public xAPDate(xAPDate rhs)
        {
            if(rhs == null)
            {
                throw new ArgumentNullException("rhs") ;
            }

            if(!rhs.IsValid())
            {
                throw new ArgumentException("xAPDate is invalid", "rhs") ;
            }
            
            // Copies through the formatted text, so the copy holds exactly what the source could
            // format.
            DateValue	= rhs.DateValue ;
        }
        
		/// <summary>
		///		Access the value of the DateTime structure in this xAP message
        /// </summary>
        public DateTime DateValue 
        {
            get 
            {
                // Every read re-parses Value, so text outside DATE_FORMAT throws FormatException.
                return System.DateTime.ParseExact(this.Value,
                    xAPInfo.xAPGrammar.DATE_FORMAT,
                    System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
			
			set
			{
                this.Value = value.ToString(xAPInfo.xAPGrammar.DATE_FORMAT,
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
                return xAPInfo.xAPGrammar.DATE_FORMAT;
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
            return DateValue;
        }

        /// <summary>
        ///     Set a DateTime
        /// </summary>
        public override void SetDateTime (DateTime dt)
        {
            DateValue = dt;
        }

        /// <summary>
        ///     Get a copy of this xAPDate object
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        ///     Necessary because of memberwise clone operation
        /// </remarks>
        public override object Clone()
        {
            // Goes through the copy constructor, which throws ArgumentException for an invalid
            // value.
            return new xAPDate(this);
        }
    }
}
