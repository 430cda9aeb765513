using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using SOLTEVEX.Utilities;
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

			xAPHeader header = new xAPHeader();
			string source = "selmeLor.Viewer." + System.Net.Dns.GetHostName();
			Assert.True( header.IsValid() );
			Assert.Equal( source, header.Source.ToString() );
			Assert.Equal( 0xCBF43926u, CRC.CRC32( "123456789" ) );
			Assert.Equal( CRC.CRC32( source ).ToString( "X8" ).Substring( 4 ), header.UID.DeviceID );

			selmeLor.Properties.Settings store = new selmeLor.Properties.Settings();
			xAPConfigFile config = new xAPConfigFile( store );
			config.HeaderSourceInstance = "lounge";
			config.HeartbeatInterval = 30;
			config.UseExtendedUIDs = true;
			config.UniqueDeviceID = 0x1234ABCD;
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
			Assert.Equal( 0x2Au, config.NetworkDomainID );
			Assert.Equal( 0x1Bu, new xAPConfigFile( store ).SubaddressNode );
		}

		[Fact]
		public void ReloadKeepsTheStoreChangesInTheHeldInstance()
		{
			xAPConfig.SetDefaultConfigSource();
			xAPConfigFile held = xAPConfig.Settings;	// MainForm's m_selmelor_config
			Assert.Equal( 0u, held.SubaddressNode );
			try
			{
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
	}
}
