/*
 * Drives the configuration panes as a user would, through their named controls, each over a fresh
 * Settings store. Accept writes good input into xAPConfigFile and throws xAPException on bad
 * input. A second xAPConfigFile over the same store then shows what was really saved. The last
 * test checks that PropertyTable keeps values by spec name.
 */
using System.Windows.Forms;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Windows;
using Ralvavan.Windows.Forms;
using SOLTEVEX.Utilities;
using Xunit;

namespace xAPViewer.Tests
{
	public class PaneTests
	{
		/// <summary>
		/// Looks only among the pane's direct controls, and the cast fails if the named control is
		/// not a TextBox.
		/// </summary>
		static TextBox Box( Control pane, string name )
		{
			return (TextBox)pane.Controls[name];
		}

		[Fact]
		public void HeartbeatPaneWritesAGoodIntervalAndRefusesBadOnes()
		{
			selmeLor.Properties.Settings store = new selmeLor.Properties.Settings();
			PaneHeartbeat pane = new PaneHeartbeat();
			pane.Initialise( new xAPConfigFile( store ) );

			Box( pane, "textInterval" ).Text = "45";
			pane.Accept();
			Assert.Equal( 45, new xAPConfigFile( store ).HeartbeatInterval );

			// Zero and a fraction are both refused, and the value saved earlier must survive both
			// failures.
			foreach ( string bad in new string[] { "0", "1.5" } )
			{
				Box( pane, "textInterval" ).Text = bad;
				Assert.Throws<xAPException>( () => pane.Accept() );
			}
			Assert.Equal( 45, new xAPConfigFile( store ).HeartbeatInterval );
		}

		[Fact]
		public void SourcePaneWritesTheAddressAndRefusesBadParts()
		{
			selmeLor.Properties.Settings store = new selmeLor.Properties.Settings();
			PaneSourceAddress pane = new PaneSourceAddress();
			pane.Initialise( new xAPConfigFile( store ) );

			Box( pane, "textVendor" ).Text = "acme";
			Box( pane, "textDevice" ).Text = "lamp";
			Box( pane, "textInstance" ).Text = "lounge";
			Box( pane, "textSubinstance" ).Text = "";
			Box( pane, "textSubaddress" ).Text = "dimmer";
			pane.Accept();
			Assert.Equal( "acme.lamp.lounge:dimmer", new xAPConfigFile( store ).HeaderSource );

			// A separator inside a part, a space, a wildcard, an empty required part.
			foreach ( string[] bad in new string[][] { new[] { "textInstance", "lou.nge" }, new[] { "textDevice", "la mp" },
				new[] { "textSubaddress", "*" }, new[] { "textVendor", "" } } )
			{
				// The good text goes back after each case, so every Accept sees exactly one bad
				// part.
				string good = Box( pane, bad[0] ).Text;
				Box( pane, bad[0] ).Text = bad[1];
				Assert.Throws<xAPException>( () => pane.Accept() );
				Box( pane, bad[0] ).Text = good;
			}
			Assert.Equal( "acme.lamp.lounge:dimmer", new xAPConfigFile( store ).HeaderSource );
		}

		[Fact]
		public void UIDPaneSwitchesBetweenV12AndExtendedFormats()
		{
			xAPConfigFile config = new xAPConfigFile( new selmeLor.Properties.Settings() );
			config.HeaderSourceVendor = "acme";
			config.UniqueDeviceID = 0x1234;
			PaneUID pane = new PaneUID();
			pane.Initialise( config );
			ComboBox format = (ComboBox)pane.Controls["comboBoxUIDFormat"];
			Assert.Equal( "1234", Box( pane, "textUniqueDeviceID" ).Text );

			// To extended: a device ID from the CRC-32 of the source address.
			format.SelectedIndex = 1;
			string extended = CRC.CRC32( config.HeaderSource ).ToString( "X8" );
			Assert.Equal( extended, Box( pane, "textUniqueDeviceID" ).Text );
			Assert.Equal( "0000", Box( pane, "textSubaddress" ).Text );
			pane.Accept();
			Assert.True( config.UseExtendedUIDs );
			Assert.Equal( CRC.CRC32( config.HeaderSource ), config.UniqueDeviceID );

			// Back to v1.2: the first four digits of the extended ID.
			format.SelectedIndex = 0;
			// Switching back keeps the first four digits, so ABCD1234 becomes ABCD, and the
			// subaddress shrinks to two digits.
			Assert.Equal( extended.Substring( 0, 4 ), Box( pane, "textUniqueDeviceID" ).Text );
			Assert.Equal( "00", Box( pane, "textSubaddress" ).Text );
			pane.Accept();
			Assert.False( config.UseExtendedUIDs );
		}

		class Table : PropertyTable
		{
			/// <summary>
			/// Calls the protected set and get handlers directly; the get handler fills in Value on
			/// the arguments it is given.
			/// </summary>
			public object SetThenGet( PropertySpec spec, object value )
			{
				OnSetValue( new PropertySpecEventArgs( spec, value ) );
				PropertySpecEventArgs e = new PropertySpecEventArgs( spec, null );
				OnGetValue( e );
				return e.Value;
			}
		}

		[Fact]
		public void PropertyTableKeepsValuesByTheSpecName()
		{
			Table table = new Table();
			Assert.Equal( 7, table.SetThenGet( new PropertySpec( "Size" ), 7 ) );
			Assert.Equal( 7, table["Size"] );
			Assert.Null( table["Colour"] );
		}
	}
}
