using System;
using System.Reflection;
using System.Collections.Specialized;
using System.Configuration;
using System.Windows.Forms;
using System.IO;
using PRINOLOR.xAP.Framework;

namespace SOLTEVEX.Utilities.Configuration
{
    /// <summary>
    /// A settings provider that stores settings in a local file in Application.LocalUserAppDataPath
    /// instead of the default Application.UserAppDataPath (for per user settings).
    /// and Application.CommonAppDataPath (for per machine settings). Note that
    /// application scoped settings are not supported, all the settings are read/write
    /// enabled.
    ///
    /// The settings for each configuration section are stored in a seperate file with the 
    /// name being supplied by the user config on a per-call basis (stored in the 'SettingsKey'
    /// context).  This is arguably a more elegant solution than wading through large single-file
    /// settings systems
    ///
    /// For more info on settings providers, see
    /// "Application Settings Architecture Specification" http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpgenref/html/cpconapplicationsettingsarchitecture.asp
    /// "ms-help://MS.NETFrameworkSDK/cpgenref/html/cpconApplicationSettingsArchitecture.htm"
    ///
    /// More documentation (including a Microsoft provider that stores settings in a database)
    /// is at http://www.gotdotnet.com/team/windowsforms/appsettings.aspx
    ///
    /// </summary>
    public class LocalFileModuleSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        /// <summary>
        /// Both paths are cached on first read and come from Windows Forms for the running
        /// application.
        /// </summary>
        static string sm_localUserConfigDir;
        static string sm_roamingUserConfigDir;

        public static string LocalUserConfigDir
        {
            get
            {
                if (sm_localUserConfigDir == null)
                    sm_localUserConfigDir = Application.LocalUserAppDataPath;
                return sm_localUserConfigDir;
            }
        }

        public static string RoamingUserConfigDir
        {
            get
            {
                if (sm_roamingUserConfigDir == null)
                    sm_roamingUserConfigDir = Application.UserAppDataPath;
                return sm_roamingUserConfigDir;
            }
        }


        protected SettingsPropertyValueCollection myPropertyValues;


        public override void Initialize(string name, NameValueCollection config)
        {
            // The name passed in is ignored, and the provider always registers under its class
            // name.
            base.Initialize("LocalFileModuleSettingsProvider", config);
        }


        /// <summary>
        /// Gets the settings that have been persisted on a per user basis
        /// </summary>
        /// <param name="context">SettingsContext from Settings</param>
        /// <param name="collection">SettingsPropertyCollection from Settings</param>
        /// <returns>The settings that have been persisted</returns>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            string groupName = context["GroupName"] as string;

            string settings_key = context["SettingsKey"] as string;
            if (settings_key == null || settings_key.Length == 0) {
                selmeLorLogger.Log(selmeLorLogger.Level.Info, "SettingsKey for "+groupName+" is empty. Did you forget to specify it in Settings.cs?", "Configuration");
                // This falls back to the path of the running program, so its directory and file
                // name decide which config files are read.
                settings_key = Application.ExecutablePath; // must be the name of main executable
                selmeLorLogger.Log(selmeLorLogger.Level.Info, "Reverting to "+settings_key, "Configuration");
            }

            string exeName = Path.GetFileName(settings_key);
            // A key ending in Plugin.dll gives Plugin.dll.config. That file is looked up in the
            // key's directory and in the local and roaming user directories.
            string configFile = exeName + ".config";    // looks like we have to manually add this, because it's been lost somewhere along the chain in the main-app config stuff


            // use ExeConfigFilename to set these parameters so that App.Exe.Config used at ExecutablePath, not whatever was last valid RVE Executable path
            //> ExeConfigFilename Gets or sets the path to the configuration file that will be placed in the Application directory on installation.


            // Just adding this config FILE to the existing map (since we'er now proceeding to open the complete map manually)
            // (which was built when the application was otherwise configurined). I think this is cool :^)
            ExeConfigurationFileMap tmap = new ExeConfigurationFileMap();
            tmap.ExeConfigFilename = Path.Combine( Path.GetDirectoryName(settings_key) , configFile );


            // PLUGIN SHOULD OVERWRITE THE VALUE THAT'S JUST BEEN SET BY Configuration.ExecutablePath, because PlugIns were ignored until now
            tmap.LocalUserConfigFilename = Path.Combine( LocalUserConfigDir, configFile );
            tmap.RoamingUserConfigFilename = Path.Combine( RoamingUserConfigDir, configFile );


            selmeLorLogger.LogTrace("exe config   "+tmap.ExeConfigFilename, exeName+" configuration");
            selmeLorLogger.LogTrace("local config "+tmap.LocalUserConfigFilename, exeName+" configuration");
            selmeLorLogger.LogTrace("roam config  "+tmap.RoamingUserConfigFilename, exeName+" configuration");


            // PerUserRoamingAndLocal merges the exe, roaming and local files, with the local user
            // file taking precedence for user settings.
            System.Configuration.Configuration settings_cfg = ConfigurationManager.OpenMappedExeConfiguration( tmap, ConfigurationUserLevel.PerUserRoamingAndLocal);
            // for application settings, use ORIGINAL.exe.config  (.ExeConfigFilename here)
            // for user settings, use RoamingUserConfigDir



            SettingsPropertyValueCollection propvals = new SettingsPropertyValueCollection();
            // Either group may be missing, and its settings then stay unread.
            UserSettingsGroup g = settings_cfg.GetSectionGroup("userSettings") as UserSettingsGroup;
            // Read from the exe file alone: Mono's merged user-level view loses each inherited value.
            ApplicationSettingsGroup a = ConfigurationManager.OpenMappedExeConfiguration(tmap, ConfigurationUserLevel.None).GetSectionGroup("applicationSettings") as ApplicationSettingsGroup;

            ClientSettingsSection ccs = null;
            ClientSettingsSection user_settings = null;

            // find a config file that contains Settings for our setting system?
            if (a != null)
                ccs = a.Sections[groupName] as ClientSettingsSection;

            if (g != null)
               user_settings = g.Sections[groupName] as ClientSettingsSection;




            foreach (SettingsProperty setting in collection)
            {

                // Every requested property gets an entry, whether or not a matching element is
                // found.
                SettingsPropertyValue value = new SettingsPropertyValue(setting);
                // User-scoped settings are read from userSettings and all others from
                // applicationSettings. A section matches by the group name and an element matches
                // by the property name.
                if (IsUserSetting(setting))     // then it's user setting
                {
                    if (user_settings != null)
                        foreach (SettingElement element in user_settings.Settings)
                             // A blank saved value (an unset string is saved as whitespace) stays unset.
                             if (element.Name == setting.Name && element.Value.ValueXml.InnerText.Trim().Length > 0)
                            {
                                    // do I have to do this...?
                                    value.SerializedValue = (element.SerializeAs == SettingsSerializeAs.Xml) ? element.Value.ValueXml.InnerXml : element.Value.ValueXml.InnerText;  // horay for serialized values
                                    // Clearing Deserialized and then reading PropertyValue makes
                                    // the value deserialize from this string now. The read is kept
                                    // for that side effect.
                                    value.Deserialized = false;
                                    {   object tempvar = value.PropertyValue;  }
                                    // The first element with a matching name wins.
                                    break;
                            }
                }
                else
                {
                    if (ccs != null)
                        foreach (SettingElement element in ccs.Settings)
                            if (element.Name == setting.Name)
                            {
                                // do I have to do this...?
                                value.SerializedValue = (element.SerializeAs == SettingsSerializeAs.Xml) ? element.Value.ValueXml.InnerXml : element.Value.ValueXml.InnerText;  // horay for serialized values
                                value.Deserialized = false;
                                {
                                    ; object tempvar2 = value.PropertyValue;
                                }
                                break;
                            }
                }

                // This actually just ADDS a Property/Value to the container
                propvals.Add(value);

            }


            myPropertyValues = propvals;
            return propvals;
        }




        /// <summary>
        /// Writes the settings that changed for this application on a per user basis
        /// </summary>
        /// <param name="context">SettingsContext from Settings</param>
        /// <param name="collection">SettingsPropertyValueCollection from Settings</param>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // We're writing the config into a LocalUserConfigFilename -- so there's no need to write "user" settings back
            // since they're merge-lipped behind the scenes correctly, and since they were READ out of the user ones, 
            // they are magically in the right place.


            string groupName = context["GroupName"] as string;
            // If NOT USER -- then just don't write hardly anything, because THEY'RE READ-ONLY (WE DON'T WRITE THEM).
            // And we should even be ignoring those that we do. Only write user back, since we can from the User config.


            string settings_key = context["SettingsKey"] as string;
            // An empty key falls back to the running program, as in GetPropertyValues.
            if (settings_key == null || settings_key.Length == 0)
                settings_key = Application.ExecutablePath;

            string new_config_filename = settings_key + ".config";


            // when building the config to write back, &c
            ExeConfigurationFileMap tmap = new ExeConfigurationFileMap();
            tmap.ExeConfigFilename = new_config_filename;
            tmap.LocalUserConfigFilename = System.IO.Path.Combine(LocalUserConfigDir, Path.GetFileName(new_config_filename));
            tmap.RoamingUserConfigFilename = System.IO.Path.Combine(RoamingUserConfigDir, Path.GetFileName(new_config_filename));


            // when building the config to write back, &c
            System.Configuration.Configuration settings_cfg =
                ConfigurationManager.OpenMappedExeConfiguration( tmap, ConfigurationUserLevel.PerUserRoamingAndLocal);


            if (settings_cfg != null)
            {
                // Only write back the configuration that this object is supposed to: SAME AS BEFORE -- THIS IS NOT AN APPLICATION SETTING - so don't write it
                UserSettingsGroup userGroup = settings_cfg.GetSectionGroup("userSettings") as UserSettingsGroup;

                if (userGroup != null)
                {

                    ClientSettingsSection user_settings = userGroup.Sections[groupName] as ClientSettingsSection;
                    // A file that has no section for this group gets one.
                    if (user_settings == null)
                    {
                        user_settings = new ClientSettingsSection();
                        userGroup.Sections.Add(groupName, user_settings);
                    }

                    // Only dirty user-scoped values are written. Each is added whole (replacing
                    // an element of the same name), so a setting the file lacks is written too.
                    foreach (SettingsPropertyValue value in collection)
                        if (value.IsDirty && IsUserSetting(value))
                        {
                            SettingElement element = new SettingElement(value.Name, SettingsSerializeAs.String);
                            element.Value.ValueXml = new System.Xml.XmlDocument().CreateElement("value");
                            element.Value.ValueXml.InnerText = value.SerializedValue.ToString(); // :)
                            user_settings.Settings.Add(element);
                        }

                    // This lets the section live in the local user file, and forces the section
                    // and its declaration to be written even when unmodified.
                    user_settings.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
                    user_settings.SectionInformation.ForceSave = true;
                    user_settings.SectionInformation.ForceDeclaration();

                    // SAVE!
                    settings_cfg.Save( ConfigurationSaveMode.Full );

                }

            }
        }

        public override string ApplicationName
        {
            get
            {
                // This reports the running application's product name, and assignments are
                // ignored.
                return Application.ProductName;
            }
            set
            {
               // Do nothing: read/only
            }
        }

        private bool IsUserSetting(SettingsPropertyValue propVal)
        {
            return IsUserSetting(propVal.Property);
        }
        /// <summary>
        /// Returns true only when the property carries UserScopedSettingAttribute itself. The type
        /// equality means a derived attribute does not count, and any other property is treated as
        /// application-scoped.
        /// </summary>
        private bool IsUserSetting(SettingsProperty prop)
        {
            foreach (System.Collections.DictionaryEntry d in prop.Attributes)
            {
                Attribute a = d.Value as Attribute;
                string s = d.Key as String;

                if (a.GetType() == typeof(System.Configuration.UserScopedSettingAttribute))
                    return true;
            }
            // else
            return false;
        }

        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public void Reset(SettingsContext context)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
