using System;
using System.Collections.Generic;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Reads the wire text of an xAP message into an xAPMessage. Each block is a name line, a "{"
	/// line, "key=value" (or "key!HEX") lines and a "}" line; the first block is the header.
	/// Faults are reported as xAPMessageReaderException with the line and its number. The message
	/// read is not validated: the caller checks IsValid.
	/// </summary>
	public class xAPMessageReader
	{
		private readonly xAPRawMessage m_raw;
		private readonly DateTime m_received;
		private string[] m_lines;
		private int m_line_index;
		private int m_last_line;

		public xAPMessageReader( xAPRawMessage raw )
			: this( raw, DateTime.Now )
		{
		}

		public xAPMessageReader( xAPRawMessage raw, DateTime received )
		{
			if ( raw == null ) { throw new ArgumentNullException( "raw" ); }
			m_raw = raw;
			m_received = received;
		}

		/// <summary>
		/// True when the text's first block is an xAP header or heartbeat, i.e. it is meant as an
		/// xAP message, however broken; false for any other payload.
		/// </summary>
		public static bool IsxAPMessage( string text )
		{
			foreach ( string line in SplitLines( text ) )
			{
				string name = line.Trim();
				if ( name.Length > 0 )
				{
					return xAPInfo.HeaderKeywordToHeaderType( name ) != null;
				}
			}
			return false;
		}

		private static string[] SplitLines( string text )
		{
			return text.Replace( "\r\n", "\n" ).Replace( '\r', '\n' ).Split( '\n' );
		}

		public xAPMessage ReadMessage()
		{
			m_lines = SplitLines( m_raw.Text );
			m_line_index = 0;
			m_last_line = 1;

			string name;
			List<KeyValuePair<string, string>> pairs;
			List<char> separators;

			if ( !ReadBlock( out name, out pairs, out separators ) )
			{
				throw new xAPMessageReaderException( "The message is empty" );
			}
			xAPInfo.HEADER_TYPE? header_type = xAPInfo.HeaderKeywordToHeaderType( name );
			if ( header_type == null )
			{
				throw Fault( "The first block is not an xAP header", m_name_line, null );
			}
			xAPHeaderBase header = ( header_type == xAPInfo.HEADER_TYPE.XAP_HEARTBEAT ) ? (xAPHeaderBase) new xAPHeartbeat( true ) : new xAPHeader( true );
			for ( int i = 0; i < pairs.Count; i++ )
			{
				try
				{
					AddHeaderPair( header, pairs[i].Key, pairs[i].Value );
				}
				catch ( Exception ex )
				{
					throw Fault( ex.Message, m_pair_lines[i], ex );
				}
			}

			xAPMessageBody body = new xAPMessageBody();
			while ( ReadBlock( out name, out pairs, out separators ) )
			{
				int line_number = m_name_line;
				try
				{
					xAPMessageBlock block = new xAPMessageBlock( name );
					for ( int i = 0; i < pairs.Count; i++ )
					{
						line_number = m_pair_lines[i];
						if ( separators[i] == xAPInfo.xAPGrammar.BINARY_PAIR_SEP )
						{
							block.AddBinary( pairs[i].Key, pairs[i].Value );
						}
						else
						{
							block.Add( pairs[i].Key, pairs[i].Value );
						}
					}
					body.AddMessageBlock( block );
				}
				catch ( Exception ex )
				{
					throw Fault( ex.Message, line_number, ex );
				}
			}
			return new xAPMessage( header, body, m_raw, m_received );
		}

		/// <summary>
		/// Header fields are stored as the typed values that the header's getters expect; an
		/// unknown keyword is kept as it is, so that IsValid reports it.
		/// </summary>
		private static void AddHeaderPair( xAPHeaderBase header, string key, string value )
		{
			xAPInfo.HEADER_KEYWORD_TYPE type = xAPInfo.HeaderKeywordToType( key );
			switch ( type )
			{
				case xAPInfo.HEADER_KEYWORD_TYPE.VERSION:
					header.Add( type, new xAPHeaderVersion( value ) );
					break;
				case xAPInfo.HEADER_KEYWORD_TYPE.HOP:
					header.Add( type, new xAPHeaderHop( value ) );
					break;
				case xAPInfo.HEADER_KEYWORD_TYPE.UID:
					header.Add( type, new xAPHeaderUID( value ) );
					break;
				case xAPInfo.HEADER_KEYWORD_TYPE.CLASS:
					header.Add( type, new xAPHeaderClass( value ) );
					break;
				case xAPInfo.HEADER_KEYWORD_TYPE.SOURCE:
					header.Add( type, new xAPHeaderSource( value ) );
					break;
				case xAPInfo.HEADER_KEYWORD_TYPE.TARGET:
					header.Add( type, new xAPTargetAddress( value ) );
					break;
				case xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL:
				case xAPInfo.HEADER_KEYWORD_TYPE.PORT:
				case xAPInfo.HEADER_KEYWORD_TYPE.PID:
					header.Add( type, new xAPASCIIValue( value ) );
					break;
				default:
					header.Add( type, key, new xAPASCIIValue( value ) );
					break;
			}
		}

		/// <summary>
		/// The line numbers (from 1) of the name and of the pairs of the block last read.
		/// </summary>
		private int m_name_line;
		private List<int> m_pair_lines;

		private static readonly char[] PAIR_SEPS = { xAPInfo.xAPGrammar.ASCII_PAIR_SEP, xAPInfo.xAPGrammar.BINARY_PAIR_SEP };

		/// <summary>
		/// Reads the next block; false when only blank lines are left.
		/// </summary>
		private bool ReadBlock( out string name, out List<KeyValuePair<string, string>> pairs, out List<char> separators )
		{
			pairs = new List<KeyValuePair<string, string>>();
			separators = new List<char>();
			m_pair_lines = new List<int>();

			string line = NextLine();
			if ( line == null )
			{
				name = null;
				return false;
			}
			name = line.Trim();
			m_name_line = m_line_index;
			if ( name == xAPInfo.xAPGrammar.BLOCK_START || name == xAPInfo.xAPGrammar.BLOCK_END || name.IndexOfAny( PAIR_SEPS ) >= 0 )
			{
				throw Fault( "A block name was expected", m_line_index, null );
			}
			line = NextLine();
			if ( line == null || line.Trim() != xAPInfo.xAPGrammar.BLOCK_START )
			{
				throw Fault( string.Format( "'{0}' was expected after the block name", xAPInfo.xAPGrammar.BLOCK_START ), m_line_index, null );
			}
			while ( ( line = NextLine() ) == null || line.Trim() != xAPInfo.xAPGrammar.BLOCK_END )
			{
				if ( line == null )
				{
					throw Fault( string.Format( "The block '{0}' has no closing '{1}'", name, xAPInfo.xAPGrammar.BLOCK_END ), m_last_line, null );
				}
				int sep = line.IndexOfAny( PAIR_SEPS );
				if ( sep < 0 || line.Substring( 0, sep ).Trim().Length == 0 )
				{
					throw Fault( "A 'key=value' line was expected", m_line_index, null );
				}
				pairs.Add( new KeyValuePair<string, string>( line.Substring( 0, sep ).Trim(), line.Substring( sep + 1 ) ) );
				separators.Add( line[sep] );
				m_pair_lines.Add( m_line_index );
			}
			return true;
		}

		/// <summary>
		/// The next line that is not blank, without the NULs at its end; null at the end of the
		/// text. m_line_index and m_last_line are then its number (from 1).
		/// </summary>
		private string NextLine()
		{
			while ( m_line_index < m_lines.Length )
			{
				string line = m_lines[m_line_index++].TrimEnd( '\0' );
				if ( line.Trim().Length > 0 )
				{
					m_last_line = m_line_index;
					return line;
				}
			}
			return null;
		}

		private xAPMessageReaderException Fault( string message, int line_number, Exception inner )
		{
			int index = Math.Max( 1, Math.Min( line_number, m_lines.Length ) );
			return new xAPMessageReaderException( message, m_lines[index - 1], index, inner );
		}
	}
}
