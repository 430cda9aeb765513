namespace PRINOLOR.xAP.Framework.Message
{
    using System;

	/// <summary>
	///		Typed xAP Time value
	/// </summary>
    public class xAPTime : xAPDateTimeBase
    {
		/// <summary>
		///		Construct a date-time structure with the current date
		/// </summary>
		public xAPTime()
        {
            // Only the fields TIME_FORMAT holds are kept from the current local time.
            TimeValue = DateTime.Now;
		}

        /// <summary>
        ///     Construct the date time with the specified date and time
        /// </summary>
        /// <param name="dt">
        ///     The data and time of the event to use
        ///	</param>
        public xAPTime(DateTime dt)
        {
            TimeValue = dt;
        }

        /// <summary>
        ///     Construct the date time with the specified date and time text
        /// </summary>
        /// <param name="dt">The DateTime string</param>
        public xAPTime(string dt)
        {
            // A null text makes ParseExact throw ArgumentNullException. A mismatch throws
            // FormatException.
            TimeValue = DateTime.ParseExact(dt,
                xAPInfo.xAPGrammar.TIME_FORMAT,
                System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }
        
        /// <summary>
        ///    Copy-constructor
        /// </summary>
        /// <param name="rhs">The xAPTime object</param>
        /// <exception cref="System.ArgumentNullException">
        ///     The rhs cannot be null
        /// </exception>
        /// <exception cref="System.ArgumentException">
        ///     The parameter value (rhs) ust be valid
        /// </exception>
        public xAPTime(xAPTime rhs)
        {
            if(rhs == null)
            {
                throw new ArgumentNullException("rhs") ;
            }

            if(!rhs.IsValid())
            {
                throw new ArgumentException("xAPTime is invalid", "rhs") ;
            }
            
            // Copies through the formatted text, so any date the source was built from does not
            // carry over beyond what TIME_FORMAT holds.
            TimeValue	= rhs.TimeValue ;
        }
        
		/// <summary>
		///		Access the value of the DateTime structure in this xAP message
        /// </summary>
        public DateTime TimeValue 
        {
            get 
            {
                // If TIME_FORMAT holds no date fields, ParseExact fills in the current date. Reads
                // made on different days then differ in their date part.
                return System.DateTime.ParseExact(this.Value,
                    xAPInfo.xAPGrammar.TIME_FORMAT,
                    System.Globalization.DateTimeFormatInfo.InvariantInfo);
			}
			
			set
			{
                this.Value = value.ToString(xAPInfo.xAPGrammar.TIME_FORMAT,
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
                return xAPInfo.xAPGrammar.TIME_FORMAT;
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
            return TimeValue;
        }

        /// <summary>
        ///     Set a DateTime
        /// </summary>
        public override void SetDateTime (DateTime dt)
        {
            TimeValue = dt;
        }

        /// <summary>
        ///     Get a copy of this xAPTime object
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        ///     Necessary because of memberwise clone operation
        /// </remarks>
        public override object Clone()
        {
            // Goes through the copy constructor, which throws ArgumentException for an invalid
            // value.
            return new xAPTime(this);
        }
    }
}
