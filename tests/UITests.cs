/*
 * Exercises the library's WinForms layer without a network. Headers that MessageModelTests.Read
 * parses from the three wire-text constants feed an xAPAppTreeView, an events list subclass, a
 * MessageView and an xAPMessageRateCalculator, and each test checks what those controls build or
 * raise. The tree tests rely on a source address splitting on dots and a colon into nested nodes,
 * with UID and heartbeat port telling instances apart. Tests that change static
 * xAPEventsGridConfigOptions flags restore them in finally blocks, because every list and every
 * later test reads the same flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using PRINOLOR.xAP.Framework.Windows;
using Xunit;

namespace xAPViewer.Tests
{
	/// <summary>
	/// The UI library's device tree, events list, message window and rate calculator. WinForms
	/// controls are made one test at a time (one collection), under Xvfb.
	/// </summary>
	[Collection( "WinForms" )]
	public class UITests
	{
		/// <summary>
		/// A plain event from a source with no subaddress; the heartbeat below has the same source
		/// and UID, so both must resolve to one tree node.
		/// </summary>
		const string LAMP = "xap-header\n{\nv=12\nhop=1\nuid=FF123400\nclass=xAPBSC.event\nsource=acme.lamp.lounge\n}\noutput.state\n{\nstate=on\n}\n";
		/// <summary>
		/// Carries interval 60 and port 52001, which the tree stores on the device's DeviceTag.
		/// </summary>
		const string LAMP_HB = "xap-hbeat\n{\nv=12\nhop=1\nuid=FF123400\nclass=xap-hbeat.alive\nsource=acme.lamp.lounge\ninterval=60\nport=52001\n}\n";
		/// <summary>
		/// Has a ':temp' subaddress and another UID, so the tree gains a second device branch plus
		/// one subaddress node.
		/// </summary>
		const string TEMP = "xap-header\n{\nv=12\nhop=1\nuid=FF456701\nclass=xAPBSC.info\nsource=acme.sensor.hall:temp\n}\ninput.state\n{\nstate=on\n}\n";
		/// <summary>
		/// Loopback sender recorded in each event; its port is the same number LAMP_HB advertises.
		/// </summary>
		static readonly IPEndPoint FROM = new IPEndPoint( IPAddress.Loopback, 52001 );

		/// <summary>
		/// Returns only the parsed header, which is all the tree and node methods take; a
		/// heartbeat's header comes back as xAPHeartbeat, as a cast further down relies on.
		/// </summary>
		static xAPHeaderBase Header( string text )
		{
			return MessageModelTests.Read( text ).Header;
		}

		[Fact]
		public void DeviceTreeGrowsFromHeadersCountsAndForgets()
		{
			xAPAppTreeView tree = new xAPAppTreeView( "xAP network" );
			int device_events = 0, subaddress_events = 0;
			// The handlers count events rather than read counters, so the test can check that each
			// add, remove and Reset raises one notification per count that changed.
			tree.DevicesCountUpdated += delegate { device_events++; };
			tree.SubaddressCountUpdated += delegate { subaddress_events++; };

			TreeNode lounge = tree.AddxAPplication( Header( LAMP ) );
			// The heartbeat matches the event's source and UID, so the existing node comes back
			// instead of a sibling, and its Port and Interval are filled in.
			Assert.Same( lounge, tree.AddxAPplication( Header( LAMP_HB ) ) );
			TreeNode temp = tree.AddxAPplication( Header( TEMP ) );

			// PathOf walks from the leaf to the root, so the dotted source reads reversed; TEMP's
			// colon subaddress adds one level, 'temp', below 'hall'.
			Assert.Equal( new[] { "lounge", "lamp", "acme", "xAP network" }, PathOf( lounge ) );
			Assert.Equal( new[] { "temp", "hall", "sensor", "acme", "xAP network" }, PathOf( temp ) );
			// Both sources share their first part, so the root holds a single child.
			Assert.Single( tree.RootNode.Nodes );
			Assert.Equal( 52001, ( (DeviceTag) lounge.Tag ).Port );
			Assert.Equal( 60, ( (DeviceTag) lounge.Tag ).Interval );
			Assert.Same( lounge, tree.FindxAPplication( Header( LAMP ) ) );
			Assert.Same( temp, tree.FindxAPplication( Header( TEMP ) ) );
			Assert.Equal( 2, tree.DevicesCount );
			Assert.Equal( 1, tree.SubaddressCount );
			// Two device events, not three: re-adding through the heartbeat added no device.
			Assert.Equal( 2, device_events );
			Assert.Equal( 1, subaddress_events );

			xAPHeaderBase lamp = Header( LAMP );
			// Removal is keyed by source, UID and port, the same triple a heartbeat supplies.
			tree.RemovexAPplication( lamp.Source, lamp.UID, 52001 );
			Assert.Null( tree.FindxAPplication( lamp ) );
			// Only the lamp branch is pruned with its last device; 'sensor' stays under the shared
			// first-level node.
			Assert.Equal( new[] { "sensor" }, tree.RootNode.Nodes[0].Nodes.Cast<TreeNode>().Select( n => n.Text ) );
			Assert.Equal( 1, tree.DevicesCount );
			Assert.Equal( 3, device_events );

			// Reset empties the tree and raises each count event once more: devices go from 3 to 4
			// events, subaddresses from 1 to 2.
			tree.Reset();
			Assert.Empty( tree.RootNode.Nodes );
			Assert.Null( tree.FindxAPplication( Header( TEMP ) ) );
			Assert.Equal( 0, tree.DevicesCount + tree.SubaddressCount );
			Assert.Equal( 4, device_events );
			Assert.Equal( 2, subaddress_events );
		}

		/// <summary>
		/// Collects each node's text and then its Parent's until the parent is null, so index 0 is
		/// the node passed in and the last entry is the root.
		/// </summary>
		static string[] PathOf( TreeNode node )
		{
			List<string> path = new List<string>();
			for ( ; node != null; node = node.Parent )
			{
				path.Add( node.Text );
			}
			return path.ToArray();
		}

		[Fact]
		public void ForgettingSubaddressKeepsItsDeviceAndLastDevicePrunesItsPath()
		{
			xAPAppTreeView tree = new xAPAppTreeView( "xAP network" );
			// Adding a subaddress also creates its device node 'hall' as parent, with its own
			// DeviceTag.
			TreeNode temp = tree.AddxAPplication( Header( TEMP ) );
			TreeNode hall = temp.Parent;
			DeviceTag temp_tag = (DeviceTag) temp.Tag;

			// Forgetting the subaddress leaves hall attached three levels below the root, still
			// counted as a device.
			tree.RemovexAPplication( temp_tag.Address, temp_tag.UID, temp_tag.Port );
			Assert.Same( tree.RootNode, hall.Parent.Parent.Parent );
			Assert.Equal( 1, tree.DevicesCount );
			Assert.Equal( 0, tree.SubaddressCount );

			DeviceTag hall_tag = (DeviceTag) hall.Tag;
			// Removing the last device prunes every ancestor left empty, up to the root.
			tree.RemovexAPplication( hall_tag.Address, hall_tag.UID, hall_tag.Port );
			Assert.Empty( tree.RootNode.Nodes );
		}

		[Fact]
		public void SecondPortOfOneSourceIsASecondInstance()
		{
			xAPAppTreeView tree = new xAPAppTreeView( "xAP network" );
			TreeNode first = tree.AddxAPplication( Header( LAMP_HB ) );
			// Same source and UID but port 52002: a separate instance node under the same parent,
			// counted as a second device.
			TreeNode second = tree.AddxAPplication( Header( LAMP_HB.Replace( "52001", "52002" ) ) );

			Assert.NotSame( first, second );
			Assert.Same( first.Parent, second.Parent );
			Assert.Equal( 2, tree.DevicesCount );
		}

		[Fact]
		public void TargetMatchesFollowWildcardsAndAreNeverNull()
		{
			xAPAppTreeView tree = new xAPAppTreeView( "xAP network" );
			TreeNode lounge = tree.AddxAPplication( Header( LAMP ) );
			TreeNode temp = tree.AddxAPplication( Header( TEMP ) );

			// '*' matches one level, ':>' any subaddress of the hall device, and a pattern
			// matching nothing gives an empty sequence rather than null.
			Assert.Equal( new[] { lounge }, tree.FindTargetMatches( new xAPTargetAddress( "acme.*.lounge" ) ) );
			Assert.Equal( new[] { temp }, tree.FindTargetMatches( new xAPTargetAddress( "acme.sensor.hall:>" ) ) );
			Assert.Empty( tree.FindTargetMatches( new xAPTargetAddress( "other.>" ) ) );
		}

		[Fact]
		public void FilterDescriptionsListOnlyNodesWithFilters()
		{
			xAPAppTreeView tree = new xAPAppTreeView( "xAP network" );
			TreeNode lounge = tree.AddxAPplication( Header( LAMP ) );
			tree.AddxAPplication( Header( TEMP ) );
			( (DeviceTag) lounge.Tag ).ShowMessages = DeviceTag.SHOW_STATUS.HIDE;

			// Only the lounge tag carries a filter, so temp is left out; the HIDE state's text
			// comes wrapped in <r> markers.
			Assert.Equal( new[] { "acme.lamp.lounge - <r>no messages</r>" }, tree.GetFilterDescriptions() );

			DeviceTag tag = (DeviceTag) lounge.Tag;
			tag.ShowTargetMessages = DeviceTag.SHOW_STATUS.SHOW;
			// The DeviceTag copy constructor must carry both show states, checked by comparing the
			// filter text of the original and the copy.
			Assert.Equal( tag.FilterText(), new DeviceTag( tag ).FilterText() );
		}

		[Fact]
		public void MessageNodesDescribeThemselvesAndMatchTheirDevice()
		{
			xAPListenerErrorEventArgs error = new xAPListenerErrorEventArgs( new Exception( "closed" ) );
			// A listener error has no message, so its one-line description is only the sender
			// prefix with nothing after it.
			Assert.Equal( "Data received from: ", new xAPMessageNode( error, error.From ).DescribeInOneLine() );

			xAPHeaderBase lamp = Header( LAMP );
			// A heartbeat with another UID and a ':bulb' subaddress under the lounge source.
			xAPHeartbeat bulb = (xAPHeartbeat) Header( LAMP_HB.Replace( "FF123400", "FF123401" ).Replace( "lounge", "lounge:bulb" ) );
			// It compares true against the device's own source, UID and port, so a subaddress node
			// matches the device it belongs to.
			Assert.True( new xAPMessageNode( bulb ).CompareLogicalAddressWith( lamp.Source, lamp.UID, 52001 ) );
		}

		/// <summary>
		/// Plays the viewer's part: each received message becomes a row.
		/// </summary>
		class EventsList : xAPEventsListView
		{
			/// <summary>
			/// Only received messages do anything: each becomes a row whose Tag is its node, which
			/// the tests read back; every other event is ignored.
			/// </summary>
			protected override void OnMessageReceived( xAPMessageNode tag ) { AddNewItemToList( new ListViewItem( tag.DescribeInOneLine() ) { Tag = tag } ); }
			protected override void OnUnknownMessageReceived( xAPUnknownMessageEventArgs event_args ) { }
			protected override void OnListenerError( xAPListenerErrorEventArgs event_args ) { }
			protected override void OnInvalidMessage( xAPInvalidMessageEventArgs event_args ) { }
			protected override void OnHubClientConnection( xAPHubConnectionEventArgs event_args ) { }
			protected override void OnHubClientRenewed( xAPHubConnectionEventArgs event_args ) { }
			protected override void OnHubClientDisconnected( xAPHubDisconnectionEventArgs event_args ) { }
			protected override void OnHubClientNotResponding( xAPHubClientNotRespondingEventArgs event_args ) { }
			protected override void OnHubHeartbeatReceived( xAPMessageEventArgs event_args ) { }
			/// <summary>
			/// Exposes the protected add, which returns the row pushed out by the history limit, or
			/// null.
			/// </summary>
			public ListViewItem Add( ListViewItem item ) { return AddToListAndMaintainMaxSize( item ); }
		}

		[Fact]
		public void EventsListShowsReceivedMessagesThroughTheShowFilters()
		{
			// Saved here because the test overwrites both static flags and must put them back.
			bool show_messages = xAPEventsGridConfigOptions.FilterShowxAPMessages;
			bool show_heartbeats = xAPEventsGridConfigOptions.FilterShowxAPHeartbeats;
			try
			{
				EventsList list = new EventsList();
				// The list loads its image list when constructed; the heartbeat icon must sit at
				// index 7.
				Assert.Equal( 7, list.SmallImageList.Images.IndexOfKey( "xap-hb.png" ) );
				xAPMessage lamp = MessageModelTests.Read( LAMP );
				xAPEventsGridConfigOptions.FilterShowxAPMessages = true;
				xAPEventsGridConfigOptions.FilterShowxAPHeartbeats = false;

				// With heartbeats filtered out only the event becomes a row, and its node holds
				// the very message instance passed in.
				list.MessageReceivedDelg( this, new xAPMessageEventArgs( lamp, FROM ) );
				list.MessageReceivedDelg( this, new xAPMessageEventArgs( MessageModelTests.Read( LAMP_HB ), FROM ) );
				Assert.Same( lamp, ( (xAPMessageNode) list.Items.Cast<ListViewItem>().Single().Tag ).Message );

				xAPEventsGridConfigOptions.FilterShowxAPHeartbeats = true;
				// With the heartbeat flag on, the same heartbeat now adds a second row.
				list.MessageReceivedDelg( this, new xAPMessageEventArgs( MessageModelTests.Read( LAMP_HB ), FROM ) );
				Assert.Equal( 2, list.Items.Count );
			}
			finally
			{
				xAPEventsGridConfigOptions.FilterShowxAPMessages = show_messages;
				xAPEventsGridConfigOptions.FilterShowxAPHeartbeats = show_heartbeats;
			}
		}

		/// <summary>
		/// The history itself (trimming to MaxMessagesToKeep) is the viewer's EventsListView; the
		/// library's part is handing back the oldest row once the limit is reached.
		/// </summary>
		[Fact]
		public void AtTheHistoryLimitTheOldestRowIsHandedBack()
		{
			int max = xAPEventsGridConfigOptions.MaximumMessagesToKeep;
			bool unlimited = xAPEventsGridConfigOptions.UnlimitedMessagesToKeep;
			try
			{
				EventsList list = new EventsList();
				xAPEventsGridConfigOptions.MaximumMessagesToKeep = 2;
				xAPEventsGridConfigOptions.UnlimitedMessagesToKeep = false;
				ListViewItem oldest = new ListViewItem( "1" );

				// Limit 2: the first two adds return null, and the third hands back the oldest
				// row, the first one added.
				Assert.Null( list.Add( oldest ) );
				Assert.Null( list.Add( new ListViewItem( "2" ) ) );
				Assert.Same( oldest, list.Add( new ListViewItem( "3" ) ) );

				// With Unlimited on, the maximum is ignored and nothing is handed back.
				xAPEventsGridConfigOptions.UnlimitedMessagesToKeep = true;
				Assert.Null( list.Add( new ListViewItem( "4" ) ) );
			}
			finally
			{
				xAPEventsGridConfigOptions.MaximumMessagesToKeep = max;
				xAPEventsGridConfigOptions.UnlimitedMessagesToKeep = unlimited;
			}
		}

		[Fact]
		public void MessageViewShowsWireTextAndPinnedViewFollowsSelection()
		{
			EventsList list = new EventsList();
			// Mono's ListView keeps a selection only once it has a window (made before the rows:
			// making it builds the columns and clears the rows).
			IntPtr window = list.Handle;
			xAPMessage lamp = MessageModelTests.Read( LAMP ), temp = MessageModelTests.Read( TEMP );
			list.Items.Add( new ListViewItem( "lamp" ) { Tag = new xAPMessageNode( lamp, FROM ) } );
			list.Items.Add( new ListViewItem( "temp" ) { Tag = new xAPMessageNode( temp, FROM ) } );
			// Selects the temp row only, so the view opened next must show TEMP.
			list.Items[1].Selected = true;

			// Item activation opens a MessageView for the selected row, found afterwards among the
			// open forms.
			list.HandleItemActivate( list, EventArgs.Empty );
			MessageView view = Application.OpenForms.OfType<MessageView>().Single();
			try
			{
				TextBox text = view.Controls.OfType<TextBox>().Single();
				// The box shows the message's wire text; its line breaks come back as \r\n and are
				// normalised before comparing.
				Assert.Equal( TEMP, text.Text.Replace( "\r\n", "\n" ) );

				// Checking the view's box pins it to the list's selection; after SelectAll it
				// shows LAMP, the first selected row.
				view.Controls.OfType<CheckBox>().Single().Checked = true;
				list.SelectAll();
				Assert.Equal( LAMP, text.Text.Replace( "\r\n", "\n" ) );
			}
			finally
			{
				// Closed even on failure, so later lookups of a single MessageView don't find this
				// one.
				view.Close();
			}
		}

		[Fact]
		public void RateCalculatorReportsTotalAndRate()
		{
			using ( xAPMessageRateCalculator calculator = new xAPMessageRateCalculator() )
			{
				int total = 0;
				xAPMessageRateEventArgs rate = null;
				calculator.MessageTotalUpdate += delegate( object sender, xAPMessageTotalEventArgs e ) { total = e.Count; };
				calculator.MessageRateUpdate += delegate( object sender, xAPMessageRateEventArgs e ) { rate = e; };
				xAPMessageEventArgs received = new xAPMessageEventArgs( MessageModelTests.Read( LAMP ), FROM );

				// After one message the rate is not computed yet and reads 'Rate: waiting'.
				calculator.MessageReceived( this, received );
				calculator.UpdateMessageRate();
				Assert.Equal( "Rate: waiting", rate.Text );

				// A second message gives a total of 2 and a positive per-minute rate, formatted
				// with up to two decimals.
				calculator.MessageReceived( this, received );
				calculator.UpdateMessageRate();
				Assert.Equal( 2, total );
				Assert.Equal( 2, rate.Count );
				Assert.True( rate.RatePerMinute > 0 );
				Assert.Equal( string.Format( "Rate: {0:#####.##}/min", rate.RatePerMinute ), rate.Text );
			}
		}
	}
}
