// Small replacement of the outside AMS library, holding only the members that this project calls.
using System;
using System.Configuration;
using System.Globalization;

namespace AMS.Profile
{
    /// <summary>
    /// The application's own .config file. With no group (the only use here) the entries are
    /// those of its appSettings section.
    /// </summary>
    public class Config : Profile
    {
        /// <summary>
        /// Only the null group is used: entries straight in appSettings.
        /// </summary>
        public string GroupName
        {
            set
            {
            }
        }

        public override object GetValue(string section, string entry)
        {
            KeyValueConfigurationElement element = Open().AppSettings.Settings[entry];
            return (element == null) ? null : element.Value;
        }

        public override void SetValue(string section, string entry, object value)
        {
            System.Configuration.Configuration config = Open();
            config.AppSettings.Settings.Remove(entry);
            config.AppSettings.Settings.Add(entry, Convert.ToString(value, CultureInfo.InvariantCulture));
            config.Save();
        }

        private static System.Configuration.Configuration Open()
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }
    }
}
