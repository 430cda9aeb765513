namespace PRINOLOR.xAP.Framework.Message
{
    using System;
    using PRINOLOR.Utilities;

    /// <summary>
    ///     Abstract base class for all xAPDateTime classes
    /// </summary>
    [Serializable()] 
    public abstract class xAPDateTimeBase : xAPASCIIValue
    {
        /// <summary>
        ///     The date format specifier
        /// </summary>
        [Flags()]
        public enum MANDATORY : int
        {
            /// <summary>
            ///     No mandatory data
            /// </summary>
            NONE            = 0,

            /// <summary>
            ///     DateTime is mandatory
            /// </summary>
            DATETIME        = 0x00000001,

            /// <summary>
            ///     Only the date portion of the FormattedDate/Time is 
            ///     mandatory. You can't specify the time data on its own.
            /// </summary>
            FORMATTED_DATE  = 0x00000002,

            /// <summary>
            ///     Only the time portion of the FormattedDate/Time is
            ///     mandatory. You cannot specify the date data on its own.
            /// </summary>
            FORMATTED_TIME  = 0x00000004
        }


        /// <summary>
        ///     Retrieve the format
        /// </summary>
        public abstract string GetFormat () ;

        /// <summary>
        ///     Retrieve a DateTime
        /// </summary>
        public abstract DateTime GetDateTime () ;

        /// <summary>
        ///     Set a DateTime
        /// </summary>
        public abstract void SetDateTime (DateTime dt) ;
       
        /// <summary>
        ///     Base class constructor
        /// </summary>
        public xAPDateTimeBase()
        {
        }

        #region PROPERTIES

        /// <summary>
        ///     Access the formatted date property
        /// </summary>
        public string FormattedDate
        {
            get 
            {
                // Uses the current culture's long date pattern, so the text varies with the thread
                // culture. It is for display, not for the xAP value.
                return GetDateTime().ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern);
            }
        }

        /// <summary>
        ///     Access the formatted time property
        /// </summary>
        public string FormattedTime 
        {
            get 
            {
                // Uses the current culture's long time pattern, so this text is also for display
                // only.
                return GetDateTime().ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern);
            }
        }


        #endregion

        #region STATIC UTILITIES

        /// <summary>
        ///     Takes a formatted string and converts it to an xAPDateTime type
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>An xAPDateTimeBase derived value</returns>
        /// <remarks>
        ///     The type is chosen by the length of the text: 12 or 14 characters give an xAPDateTime,
        ///     8 characters an xAPDate and 6 characters an xAPTime.
        /// </remarks>
        /// <exception cref="FormatException">
        ///     Text is not formatted correctly
        /// </exception>
        /// <exception cref="ArgumentNullException">
        ///     Text is null
        /// </exception>
        public static xAPDateTimeBase Parse(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // Find out which type of formatted date we have using string length
            switch (text.Length)
            {
                // The length alone picks the type, and two lengths both lead to xAPDateTime. The
                // chosen constructor then parses exactly, so text of the right length but the
                // wrong shape still throws FormatException.
                case 12:
                case 14:
                    return new xAPDateTime(text);
                case 8:
                    return new xAPDate(text);
                case 6:
                    return new xAPTime(text);
                default:
                    throw new FormatException(
                        "DateTime value was incorrectly formatted");
            }
        }


        #endregion

        #region	OVERRIDABLES

        /// <summary>
        ///     Is this object valid, and why not?
        /// </summary>
        /// <param name="reason">The variable to set the reason text in</param>
        /// <returns>Boolean; true if valid, false otherwise</returns>
        public override bool IsValid(IIsValidFailure reason)
        {
            try 
            {
                // A value is valid exactly when it parses back into a DateTime.
                GetDateTime() ;
            }
            catch (Exception e)
            {
                if (reason != null)
                {
                    // Only the exception message is kept as the reason.
                    reason.SetReason(e.Message);
                }

                return false;

            }
            return true;
            
        }

        #endregion
    }
}
