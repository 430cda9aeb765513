// Small replacement of the outside AMS library, holding only the members that this project calls.
using System;
using System.Globalization;

namespace AMS.Profile
{
    /// <summary>
    /// A store of values by section and entry; a missing entry reads null.
    /// </summary>
    public abstract class Profile : IProfile
    {
        public abstract object GetValue(string section, string entry);

        public abstract void SetValue(string section, string entry, object value);

        public bool HasEntry(string section, string entry)
        {
            return GetValue(section, entry) != null;
        }

        /// <summary>
        /// The entry as an int, or default_value when it is missing.
        /// </summary>
        public int GetValue(string section, string entry, int default_value)
        {
            object value = GetValue(section, entry);
            return value == null ? default_value : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The entry as a bool, or default_value when it is missing.
        /// </summary>
        public bool GetValue(string section, string entry, bool default_value)
        {
            object value = GetValue(section, entry);
            return value == null ? default_value : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }
}
