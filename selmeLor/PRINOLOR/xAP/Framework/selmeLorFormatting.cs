using System;
using System.Globalization;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// Text forms of values shown in the UI.
    /// </summary>
    public static class selmeLorFormatting
    {
        /// <summary>
        /// Time of day to the hundredth of a second, e.g. "13:05:09.47" (as wide as the grid's
        /// sample "88:88:88.88").
        /// </summary>
        public static string TimeStampToString(DateTime time_stamp)
        {
            return time_stamp.ToString("HH:mm:ss.ff", CultureInfo.InvariantCulture);
        }
    }
}
