using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// The xAP protocol's fixed values: ports, versions, header kinds, header keywords and the
	/// grammar of the wire text.
	/// </summary>
	public static class xAPInfo
	{
		/// <summary>
		/// The port that IANA assigned to xAP.
		/// </summary>
		public const int XAP_IANA_PORT = 3639;

		/// <summary>
		/// The port a hub listens on.
		/// </summary>
		public const int DEFAULT_XAP_PORT = XAP_IANA_PORT;

		/// <summary>
		/// xAP version 1.2, written "v=12".
		/// </summary>
		public const byte DEFAULT_MAJOR_VERSION = 1;
		public const byte DEFAULT_MINOR_VERSION = 2;

		/// <summary>
		/// The kinds of header. The order is the sort order between header kinds.
		/// </summary>
		public enum HEADER_TYPE
		{
			XAP_HEADER,
			XAP_HEARTBEAT
		}

		/// <summary>
		/// The fields a header may hold. TEST stands for every keyword that starts with "test".
		/// </summary>
		public enum HEADER_KEYWORD_TYPE
		{
			VERSION,
			HOP,
			UID,
			CLASS,
			SOURCE,
			TARGET,
			INTERVAL,
			PORT,
			PID,
			TEST,
			INVALID_HEADER_PAIR_TYPE
		}

		/// <summary>
		/// The characters and names of the xAP message grammar.
		/// </summary>
		public static class xAPGrammar
		{
			public const char ASCII_PAIR_SEP = '=';
			public const char BINARY_PAIR_SEP = '!';
			public const char CLASS_TYPE_SEP = '.';
			public const string BLOCK_START = "{";
			public const string BLOCK_END = "}";

			public const string DATETIME = "DateTime";
			public const string FORMATTED_DATE = "Date";
			public const string FORMATTED_TIME = "Time";
			public const string DURATION = "Duration";

			public const string DATE_FORMAT = "yyyyMMdd";
			public const string TIME_FORMAT = "HHmmss";
			public const string DATETIME_FORMAT = "yyyyMMddHHmmss";
		}

		/// <summary>
		/// A keyword as written on the wire: a header kind's block name, or a header field's name.
		/// </summary>
		public class xAPHeaderKeywordNameInfo
		{
			private readonly string m_keyword;

			public xAPHeaderKeywordNameInfo( string keyword )
			{
				m_keyword = keyword;
			}

			public string Keyword
			{
				get { return m_keyword; }
			}
		}

		/// <summary>
		/// A header field: its keyword, the type its value must convert to, and the header kinds it
		/// may and must appear in.
		/// </summary>
		public class xAPHeaderKeywordInfo : xAPHeaderKeywordNameInfo
		{
			private readonly HEADER_KEYWORD_TYPE m_type;
			private readonly TypeCode m_field_type;
			private readonly HEADER_TYPE[] m_present_in;
			private readonly HEADER_TYPE[] m_mandatory_in;

			public xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE type, string keyword, TypeCode field_type, HEADER_TYPE[] present_in, HEADER_TYPE[] mandatory_in )
				: base( keyword )
			{
				m_type = type;
				m_field_type = field_type;
				m_present_in = present_in;
				m_mandatory_in = mandatory_in;
			}

			public HEADER_KEYWORD_TYPE HeaderKeywordType
			{
				get { return m_type; }
			}

			public TypeCode FieldType
			{
				get { return m_field_type; }
			}

			public bool IsPresentIn( HEADER_TYPE header_type )
			{
				return Array.IndexOf( m_present_in, header_type ) >= 0;
			}

			public bool IsMandatory( HEADER_TYPE header_type )
			{
				return Array.IndexOf( m_mandatory_in, header_type ) >= 0;
			}
		}

		private static readonly HEADER_TYPE[] BOTH = { HEADER_TYPE.XAP_HEADER, HEADER_TYPE.XAP_HEARTBEAT };
		private static readonly HEADER_TYPE[] HEADER_ONLY = { HEADER_TYPE.XAP_HEADER };
		private static readonly HEADER_TYPE[] HEARTBEAT_ONLY = { HEADER_TYPE.XAP_HEARTBEAT };
		private static readonly HEADER_TYPE[] NONE = { };

		/// <summary>
		/// Every header field, in the order the fields are written.
		/// </summary>
		public static readonly xAPHeaderKeywordInfo[] sm_keyword_info =
		{
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.VERSION, "v", TypeCode.Int32, BOTH, BOTH ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.HOP, "hop", TypeCode.Int32, BOTH, BOTH ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.UID, "uid", TypeCode.String, BOTH, BOTH ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.CLASS, "class", TypeCode.String, BOTH, BOTH ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.SOURCE, "source", TypeCode.String, BOTH, BOTH ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.TARGET, "target", TypeCode.String, HEADER_ONLY, NONE ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.INTERVAL, "interval", TypeCode.Int32, HEARTBEAT_ONLY, HEARTBEAT_ONLY ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.PORT, "port", TypeCode.Int32, HEARTBEAT_ONLY, NONE ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.PID, "pid", TypeCode.String, HEARTBEAT_ONLY, NONE ),
			new xAPHeaderKeywordInfo( HEADER_KEYWORD_TYPE.TEST, "test", TypeCode.String, BOTH, NONE )
		};

		private static readonly xAPHeaderKeywordNameInfo[] sm_header_info =
		{
			new xAPHeaderKeywordNameInfo( "xap-header" ),
			new xAPHeaderKeywordNameInfo( "xap-hbeat" )
		};

		/// <summary>
		/// The block name of a header kind: "xap-header" or "xap-hbeat".
		/// </summary>
		public static xAPHeaderKeywordNameInfo GetHeaderInfo( HEADER_TYPE header_type )
		{
			return sm_header_info[(int) header_type];
		}

		/// <summary>
		/// The header kind whose block name this is, ignoring case; null when it is none.
		/// </summary>
		public static HEADER_TYPE? HeaderKeywordToHeaderType( string block_name )
		{
			for ( int i = 0; i < sm_header_info.Length; i++ )
			{
				if ( string.Compare( sm_header_info[i].Keyword, block_name, true ) == 0 )
				{
					return (HEADER_TYPE) i;
				}
			}
			return null;
		}

		public static xAPHeaderKeywordNameInfo GetHeaderKeywordInfo( HEADER_KEYWORD_TYPE keyword_type )
		{
			foreach ( xAPHeaderKeywordInfo info in sm_keyword_info )
			{
				if ( info.HeaderKeywordType == keyword_type )
				{
					return info;
				}
			}
			throw new ArgumentOutOfRangeException( "keyword_type", keyword_type, "not a header field" );
		}

		/// <summary>
		/// The keyword under which a field is stored in a header.
		/// </summary>
		public static string HeaderKeywordTypeToString( HEADER_KEYWORD_TYPE keyword_type )
		{
			return GetHeaderKeywordInfo( keyword_type ).Keyword;
		}

		/// <summary>
		/// The field a keyword names, ignoring case; INVALID_HEADER_PAIR_TYPE for an unknown keyword.
		/// </summary>
		public static HEADER_KEYWORD_TYPE HeaderKeywordToType( string keyword )
		{
			foreach ( xAPHeaderKeywordInfo info in sm_keyword_info )
			{
				if ( string.Compare( info.Keyword, keyword, true ) == 0 )
				{
					return info.HeaderKeywordType;
				}
			}
			if ( keyword != null && keyword.StartsWith( "test", StringComparison.OrdinalIgnoreCase ) )
			{
				return HEADER_KEYWORD_TYPE.TEST;
			}
			return HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE;
		}
	}
}
