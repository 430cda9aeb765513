/*
 * Checks the xAP message model by parsing wire text with xAPMessageReader and examining the
 * resulting header, body blocks and values. It covers round-trip rendering, heartbeat headers,
 * validation with a reason, reader errors with line numbers, target wildcards and address rules,
 * indexed block names, comparisons and position values. Most tests start from WIRE and change one
 * line with string.Replace, so each case differs from a valid message in a single field.
 */
using System;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;
using Xunit;

namespace xAPViewer.Tests
{
	public class MessageModelTests
	{
		const string WIRE =
			"xap-header\n{\nv=12\nhop=1\nuid=FF123400\nclass=xAPBSC.event\nsource=acme.lamp.lounge\ntarget=acme.lamp.*:>\n}\n" +
			"output.state\n{\nstate=on\nraw!0A1F\n}\n" +
			"output.level\n{\nlevel=50\n}\n\n";

		internal static xAPMessage Read( string text )
		{
			return new xAPMessageReader( new xAPRawMessage( text ) ).ReadMessage();
		}

		[Fact]
		public void WireTextParsesAndRendersBackUnchanged()
		{
			xAPMessage msg = Read( WIRE );

			Assert.True( msg.IsValid() );
			Assert.False( msg.IsHeartbeat() );
			Assert.Equal( "xAPBSC.event", msg.Header.Class.FullName );
			Assert.Equal( "acme.lamp.lounge", msg.Header.Source.ToString() );
			Assert.Equal( "acme.lamp.*:>", msg.Header.Target.ToString() );
			Assert.Equal( 1, int.Parse( msg.Header.Hop.Value ) );
			Assert.Equal( "on", msg.Body["output.state"]["state"].Value );
			Assert.Equal( 2, msg.Body["output.state"].GetBinary( "raw" ).Length );
			Assert.Equal( "50", msg.Body["output.level"]["level"].Value );
			Assert.Equal( WIRE, msg.ToString( "N" ) );
		}

		[Fact]
		public void HeartbeatTextBecomesHeartbeatHeader()
		{
			xAPMessage msg = Read( "xap-hbeat\r\n{\r\nv=12\r\nhop=1\r\nuid=FF123400\r\nclass=xap-hbeat.alive\r\nsource=acme.lamp.lounge\r\ninterval=60\r\nport=52001\r\n}\r\n" );

			Assert.True( msg.IsHeartbeat() );
			xAPHeartbeat hb = Assert.IsType<xAPHeartbeat>( msg.Header );
			Assert.Equal( 60, hb.Interval );
			Assert.Equal( 52001, hb.Port );
			Assert.True( hb.IsAlive );
			Assert.False( hb.IsStopped );
			Assert.True( msg.IsValid() );
		}

		[Theory]
		[InlineData( "source=acme.lamp.lounge\n", "", "SOURCE" )]
		[InlineData( "source=acme.lamp.lounge", "source=acme.*.lounge", "wildcards" )]
		[InlineData( "hop=1", "hop=0", "hop" )]
		[InlineData( "uid=FF123400", "uid=FF123400\nfrobnicate=1", "frobnicate" )]
		public void InvalidHeaderGivesReason( string field, string replacement, string reason_part )
		{
			// Each row removes or changes one header line, such as dropping the source line or
			// setting hop to 0, and the reason must name the field, compared without regard to
			// case.
			xAPMessage msg = Read( WIRE.Replace( field, replacement ) );
			ReasonForFailureProbe probe = new ReasonForFailureProbe();

			Assert.False( msg.IsValid( probe ) );
			Assert.Contains( reason_part, probe.Reason, StringComparison.OrdinalIgnoreCase );
		}

		/// <summary>
		/// Appends every reason it is given, so the assertion sees all failures joined into one
		/// string.
		/// </summary>
		class ReasonForFailureProbe : PRINOLOR.Utilities.IIsValidFailure
		{
			public string Reason = "";
			public void SetReason( string reason ) { Reason += reason; }
			public void SetReason( Exception ex ) { Reason += ex.Message; }
			public string GetReason() { return Reason; }
			public string GetReason( string context ) { return context + Reason; }
		}

		[Fact]
		public void NonxAPPayloadIsToldApartFromBrokenxAPMessage()
		{
			// IsxAPMessage tells xAP text apart from other payloads. Text that looks like xAP but
			// breaks a rule passes this check and is refused by the reader, which throws.
			Assert.False( xAPMessageReader.IsxAPMessage( "GET / HTTP/1.0\r\n\r\n" ) );
			Assert.True( xAPMessageReader.IsxAPMessage( WIRE ) );

			xAPMessageReaderException missing_pair = Assert.Throws<xAPMessageReaderException>( () => Read( WIRE.Replace( "state=on", "state on" ) ) );
			Assert.Equal( 12, missing_pair.ErrorLineNumber );
			Assert.Equal( "state on", missing_pair.ErrorLine );

			xAPMessageReaderException unclosed = Assert.Throws<xAPMessageReaderException>( () => Read( WIRE.Substring( 0, WIRE.LastIndexOf( '}' ) ) ) );
			Assert.Equal( 17, unclosed.ErrorLineNumber );

			Assert.Throws<xAPMessageReaderException>( () => Read( "output.state\n{\nstate=on\n}\n" ) );
			Assert.Throws<xAPMessageReaderException>( () => Read( WIRE.Replace( "v=12", "v=1x" ) ) );
		}

		[Theory]
		[InlineData( "acme.lamp.*", "acme.lamp.lounge", true )]
		[InlineData( "acme.lamp.*", "acme.lamp.lounge.spare", false )]
		[InlineData( "acme.lamp.*", "acme.lamp.lounge:dimmer", false )]
		[InlineData( "acme.>", "acme.lamp.lounge:dimmer", true )]
		[InlineData( "acme.lamp.lounge:>", "acme.lamp.lounge:dimmer.1", true )]
		[InlineData( "acme.lamp.lounge:>", "acme.lamp.lounge", false )]
		[InlineData( "acme.*.lounge:*", "ACME.Lamp.Lounge:dimmer", true )]
		[InlineData( "other.>", "acme.lamp.lounge", false )]
		public void TargetWildcardsMatchTheRightAddresses( string target, string address, bool matches )
		{
			// In these rows, * stands for one whole part, and a target without a subaddress does
			// not match an address that has one. > matches everything that follows, :> needs a
			// subaddress to be present, and case is ignored. Matching is checked from both sides.
			xAPTargetAddress pattern = new xAPTargetAddress( target );
			xAPHeaderSource source = new xAPHeaderSource( address );

			Assert.Equal( matches, pattern.CompareAddressTo( source ) );
			Assert.Equal( matches, source.CompareAddressTo( pattern ) );
		}

		[Theory]
		[InlineData( "acme.lamp", false )]
		[InlineData( "acme.>", true )]
		[InlineData( "acme.>.lounge", false )]
		[InlineData( "acme..lounge", false )]
		[InlineData( "acme.lamp.lounge:a:b", false )]
		[InlineData( "acme.lamp.lo unge", false )]
		public void TargetAddressRules( string target, bool valid )
		{
			// A null probe is accepted. A target needs three parts unless it ends in >, and > may
			// only come last.
			Assert.Equal( valid, new xAPTargetAddress( target ).IsValid( null ) );
		}

		[Fact]
		public void RepeatedBlockNamesAreIndexedWhenUnique()
		{
			xAPMessageBody body = new xAPMessageBody();
			body.UniqueBlockNames = true;
			body.AddMessageBlock( new xAPMessageBlock( "output.state" ) );
			body.AddMessageBlock( new xAPMessageBlock( "output.state" ) );

			Assert.Equal( "output.state.1\n{\n}\noutput.state.2\n{\n}\n\n", body.ToString( "N" ) );
			// Parsing takes the trailing number as Index, the part before it as Type, and the rest
			// as NameExcludingIndex.
			xAPBlockName name = new xAPBlockName( "output.state.2" );
			Assert.Equal( 2, name.Index );
			Assert.Equal( "state", name.Type );
			Assert.Equal( "output.state", name.NameExcludingIndex.FullName );
		}

		[Fact]
		public void MessagesThatDifferDoNotCompareEqual()
		{
			xAPMessage msg = Read( WIRE );

			Assert.True( msg.Header.CompareTo( Read( WIRE.Replace( "target=acme.lamp.*:>\n", "" ) ).Header ) > 0 );
			Assert.NotEqual( 0, msg.Body.CompareTo( Read( WIRE.Replace( "state=on", "state=off" ) ).Body ) );
		}

		[Fact]
		public void FailedValueChecksStayFailed()
		{
			// Three hex digits cannot form whole bytes. The second IsValid call, without a probe,
			// shows that the failure is not forgotten after the first check.
			xAPBinaryValue odd = Read( WIRE.Replace( "raw!0A1F", "raw!0A1" ) ).Body["output.state"].GetBinary( "raw" );
			Assert.False( odd.IsValid( null ) );
			Assert.False( odd.IsValid() );

			xAPSeekPosition seek = new xAPSeekPosition();
			seek.Value = "5x:00";
			Assert.False( seek.IsValid( new ReasonForFailureProbe() ) );
			Assert.False( seek.IsValid() );

			xAPIndexPosition index = new xAPIndexPosition();
			index.Value = "+x";
			Assert.False( index.IsValid( new ReasonForFailureProbe() ) );
			Assert.False( index.IsValid() );
		}

		[Fact]
		public void PositionsReadBackTheirParts()
		{
			// Index reads back as the size of the position, 3 for -3, while Value keeps the sign.
			xAPIndexPosition back = new xAPIndexPosition( -3 );
			Assert.Equal( "-3", back.Value );
			Assert.Equal( 3, back.Index );
			Assert.True( back.IsValid() );

			// 90 seconds splits into 1 minute and 30 seconds. Setting Minutes to 2 renders Value
			// again with its sign and two-digit fields: +02:30.
			xAPSeekPosition seek = new xAPSeekPosition( "+90" );
			Assert.Equal( 1, seek.Minutes );
			Assert.Equal( 30, seek.Seconds );
			seek.Minutes = 2;
			Assert.Equal( "+02:30", seek.Value );
		}

		[Fact]
		public void MessageBuiltInCodeRendersItsOwnWireText()
		{
			xAPMessage msg = new xAPMessage();
			msg.Header = new xAPHeartbeat();

			// Raw renders the message built in code as wire text, which the reader must parse back
			// into an equal heartbeat header.
			xAPMessage back = new xAPMessageReader( msg.Raw ).ReadMessage();

			Assert.True( back.IsHeartbeat() );
			Assert.Equal( 0, back.Header.CompareTo( msg.Header ) );
			Assert.Contains( "xap-hbeat.alive", msg.ToString( "l" ) );
		}
	}
}
