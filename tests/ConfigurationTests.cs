/*
 * Checks the chain from stored settings to the values the framework uses. It covers xAPConfig's
 * default source over the library's Settings, and xAPConfigFile writing through to a Settings
 * store or an AMS XmlFileProfile and being read back through a second instance. It also covers
 * xAPConfig.Reload refreshing the instance already held, and LocalFileModuleSettingsProvider
 * reading and saving files with and without a SettingsKey. The reload test and the file tests undo
 * their changes when they finish, because the store and LocalUserConfigDir are shared.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using SOLTEVEX.Utilities;
using SOLTEVEX.Utilities.Configuration;
using Xunit;

namespace xAPViewer.Tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void DefaultHeaderValidatesAndSettingsKeepValues()
		{
			// As the viewer: Main names vendor and device, MainForm picks the settings file.
			xAPConfig.HeaderSourceVendor = "selmeLor";
			xAPConfig.HeaderSourceDevice = "Viewer";
			xAPConfig.SetDefaultConfigSource();
			Assert.Equal( "127.0.0.1", selmeLor.Properties.Settings.Default.BroadcastIP );
			Assert.Equal( "127.0.0.1", selmeLor.Properties.Settings.Default.ListeningIP );

			// The header takes vendor and device from xAPConfig and adds the host name as the
			// instance, giving selmeLor.Viewer.<host>.
			xAPHeader header = new xAPHeader();
			string source = "selmeLor.Viewer." + System.Net.Dns.GetHostName();
			Assert.True( header.IsValid() );
			Assert.Equal( source, header.Source.ToString() );
			// Pins the CRC-32 variant by its result for the digits 1 to 9, so the UID comparison
			// below tests the right checksum.
			Assert.Equal( 0xCBF43926u, CRC.CRC32( "123456789" ) );
			// The v1.2 device ID is the last four of the eight hex digits: a CRC formatted as
			// ABCD1234 gives Substring(4) = 1234.
			Assert.Equal( CRC.CRC32( source ).ToString( "X8" ).Substring( 4 ), header.UID.DeviceID );

			selmeLor.Properties.Settings store = new selmeLor.Properties.Settings();
			xAPConfigFile config = new xAPConfigFile( store );
			config.HeaderSourceInstance = "lounge";
			config.HeartbeatInterval = 30;
			config.UseExtendedUIDs = true;
			config.UniqueDeviceID = 0x1234ABCD;
			// A second xAPConfigFile over the same store sees these values only if the first wrote
			// them into the store and not just into its own cache. The instance part comes from
			// the store, while vendor and device still fall back to xAPConfig.
			xAPConfigFile again = new xAPConfigFile( store );
			Assert.Equal( "selmeLor.Viewer.lounge", again.HeaderSource );
			Assert.Equal( 30, again.HeartbeatInterval );
			Assert.True( again.UseExtendedUIDs );
			Assert.Equal( 0x1234ABCDu, again.UniqueDeviceID );
		}

		[Fact]
		public void IdsSetReadBackFromTheCacheAndTheStore()
		{
			selmeLor.Properties.Settings store = new selmeLor.Properties.Settings();
			xAPConfigFile config = new xAPConfigFile( store );
			Assert.Equal( 0xFFu, config.NetworkDomainID );
			config.NetworkDomainID = 0x2A;
			config.SubaddressNode = 0x1B;
			// Read back from the instance that was just set, so this value can come from its
			// cache; the fresh instance on the next line shows the setter also wrote through to
			// the store.
			Assert.Equal( 0x2Au, config.NetworkDomainID );
			Assert.Equal( 0x1Bu, new xAPConfigFile( store ).SubaddressNode );

			// The same through a profile that holds the entry.
			string file = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) + ".xml" );
			AMS.Profile.XmlFileProfile profile = new AMS.Profile.XmlFileProfile( file );
			// The entry is made first, under the section and key that xAPConfigFile uses, so the
			// test covers overwriting an existing profile value with 0x1B.
			profile.SetValue( xAPConfigFile.PRIVATE_CONFIG_XAP_SETTINGS_SECTION, xAPConfig.SUBADDRESS_NODE, 0 );
			new xAPConfigFile( profile ).SubaddressNode = 0x1B;
			Assert.Equal( 0x1Bu, new xAPConfigFile( profile ).SubaddressNode );
			File.Delete( file );
		}

		[Fact]
		public void ReloadKeepsTheStoreChangesInTheHeldInstance()
		{
			xAPConfig.SetDefaultConfigSource();
			xAPConfigFile held = xAPConfig.Settings;	// MainForm's m_selmelor_config
			Assert.Equal( 0u, held.SubaddressNode );
			try
			{
				// Writes hex text straight into the underlying store, bypassing xAPConfigFile, so
				// only Reload can bring 0x1A into the held instance. Assert.Same then shows that
				// Reload updates that instance instead of replacing it.
				held.Settings[xAPConfig.SUBADDRESS_NODE] = "1A";
				xAPConfig.Reload();
				Assert.Same( held, xAPConfig.Settings );
				Assert.Equal( 0x1Au, held.SubaddressNode );
			}
			finally
			{
				// Back to the default in the user's copy of the settings.
				held.Settings[xAPConfig.SUBADDRESS_NODE] = "0";
				xAPConfig.Reload();
			}
		}

		/// <summary>
		/// Templates for the config files the tests write. SECTION declares one settings section
		/// named by {0}, and USER_GROUP and APP_GROUP wrap declarations in the user and application
		/// groups. STRINGS is the XML form of a StringCollection holding the two items {0} and {1}.
		/// </summary>
		const string SECTION = "<section name=\"{0}\" type=\"System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\" allowExeDefinition=\"MachineToLocalUser\" requirePermission=\"false\" />";
		const string USER_GROUP = "<sectionGroup name=\"userSettings\" type=\"System.Configuration.UserSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">{0}</sectionGroup>";
		const string STRINGS = "<value><ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><string>{0}</string><string>{1}</string></ArrayOfString></value>";
		const string APP_GROUP = "<sectionGroup name=\"applicationSettings\" type=\"System.Configuration.ApplicationSettingsGroup, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089\">{0}</sectionGroup>";

		[Fact]
		public void SettingsWithoutAKeyAreReadAndSavedInTheProgramsFile()
		{
			// A settings class that names no SettingsKey: its user file is named after the program.
			string user_file = Path.Combine( LocalFileModuleSettingsProvider.LocalUserConfigDir, Path.GetFileName( Application.ExecutablePath ) + ".config" );
			// With no key, the provider names the user file after the executable, so the test
			// writes that file by hand, with Note as a string and Lamps as a collection in XML
			// form.
			string group = typeof( PluginSettings ).FullName;
			File.WriteAllText( user_file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" + string.Format( USER_GROUP, string.Format( SECTION, group ) ) + "</configSections>"
				+ "<userSettings><" + group + "><setting name=\"Note\" serializeAs=\"String\"><value>kitchen</value></setting><setting name=\"Lamps\" serializeAs=\"Xml\">" + string.Format( STRINGS, "desk", "floor" )
				+ "</setting></" + group + "></userSettings></configuration>" );
			try
			{
				PluginSettings settings = new PluginSettings( null );
				Assert.Equal( "kitchen", settings.Note );
				Assert.Equal( new[] { "desk", "floor" }, settings.Lamps.Cast<string>() );
				settings.Note = "hall";
				settings.Save();
				Assert.Equal( "hall", new PluginSettings( null ).Note );
			}
			finally
			{
				File.Delete( user_file );
			}
		}

		[Fact]
		public void PluginSettingsReadXmlValuesAndSaveToAFileWithoutTheirSection()
		{
			// A plug-in's settings file as the designer writes it: collections in their XML form, and
			// no user section for this class.
			string name = "Plugin" + Guid.NewGuid().ToString( "N" ) + ".dll";
			string folder = Path.Combine( Path.GetTempPath(), name );
			// The key is a file path inside a folder of the same name. The provider reads
			// key.config beside it, while Save writes user values to a file of that name in
			// LocalUserConfigDir.
			string key = Path.Combine( folder, name );
			string user_file = Path.Combine( LocalFileModuleSettingsProvider.LocalUserConfigDir, name + ".config" );
			string group = typeof( PluginSettings ).FullName;
			Directory.CreateDirectory( folder );
			// Only Other.Settings is declared as a user section, so saving Note has to add a
			// section for PluginSettings.
			File.WriteAllText( key + ".config", "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" + string.Format( USER_GROUP, string.Format( SECTION, "Other.Settings" ) ) + string.Format( APP_GROUP, string.Format( SECTION, group ) ) + "</configSections>"
				+ "<applicationSettings><" + group + "><setting name=\"Rooms\" serializeAs=\"Xml\">" + string.Format( STRINGS, "lounge", "hall" ) + "</setting></" + group + "></applicationSettings></configuration>" );
			try
			{
				PluginSettings settings = new PluginSettings( key );
				Assert.Equal( new[] { "lounge", "hall" }, settings.Rooms.Cast<string>() );
				settings.Note = "porch";
				settings.Save();
				Assert.Equal( "porch", new PluginSettings( key ).Note );
			}
			finally
			{
				File.Delete( user_file );
				Directory.Delete( folder, true );
			}
		}
	}

	/// <summary>
	/// A plug-in's settings, kept by the framework's settings provider.
	/// </summary>
	[SettingsProvider( typeof( LocalFileModuleSettingsProvider ) )]
	public sealed class PluginSettings : ApplicationSettingsBase
	{
		/// <summary>
		/// A null key leaves SettingsKey as the base class sets it, which the program-file test
		/// relies on; a given key is also copied into Context for the provider.
		/// </summary>
		public PluginSettings( string key )
		{
			if (key != null)
			{
				SettingsKey = key;
				Context["SettingsKey"] = key;	// as selmeLor's Settings, for Mono
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue( "" )]
		public string Note
		{
			get { return (string)this["Note"]; }
			set { this["Note"] = value; }
		}

		[UserScopedSetting]
		public StringCollection Lamps
		{
			get { return (StringCollection)this["Lamps"]; }
		}

		[ApplicationScopedSetting]
		public StringCollection Rooms
		{
			get { return (StringCollection)this["Rooms"]; }
		}
	}
}
