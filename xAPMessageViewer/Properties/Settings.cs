/*
 * The viewer's user-scoped settings, each stored per Windows user and read or written through the
 * shared Default instance by its string key. Changes are held in memory until Save() writes them.
 */
namespace PRINOLOR.xAP.Applications.Viewer.Properties
{
	using System.Configuration;

	/// <summary>
	/// The viewer's own user settings; each is changed from the Options dialog or a menu and kept
	/// by Save().
	/// </summary>
	internal sealed partial class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the one shared instance so that UI and worker threads can read and
		/// write it without clashing.
		/// </summary>
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		/// <summary>
		/// The key string in the getter and setter must match the property name, because
		/// ApplicationSettingsBase finds the setting's metadata by that name.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool MinimizeToSystemTray
		{
			get { return (bool)this["MinimizeToSystemTray"]; }
			set { this["MinimizeToSystemTray"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool MessageTagging
		{
			get { return (bool)this["MessageTagging"]; }
			set { this["MessageTagging"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool ShowMessageTooltips
		{
			get { return (bool)this["ShowMessageTooltips"]; }
			set { this["ShowMessageTooltips"] = value; }
		}

		/// <summary>
		/// This is the only viewer flag that is on (True) for a new user.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool PersistDeviceWhileMessagesInHistory
		{
			get { return (bool)this["PersistDeviceWhileMessagesInHistory"]; }
			set { this["PersistDeviceWhileMessagesInHistory"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool ExpandDevicesBranches
		{
			get { return (bool)this["ExpandDevicesBranches"]; }
			set { this["ExpandDevicesBranches"] = value; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool ExpandHardwareSubs
		{
			get { return (bool)this["ExpandHardwareSubs"]; }
			set { this["ExpandHardwareSubs"] = value; }
		}
	}
}
