using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// How a message is written out. Built from a format string whose letters are:
	/// "G" general display (the default), "N" network wire text (LF line ends, last line
	/// terminated), "l" one line for logs, "X" add a hex dump where one is offered.
	/// </summary>
	public class xAPMessageFormatInfo : IFormatProvider
	{
		private string m_end_of_line = Environment.NewLine;
		private bool m_terminate_last_line = false;
		private bool m_hex_output = false;

		public string EndOfLine
		{
			get { return m_end_of_line; }
			set { m_end_of_line = value; }
		}

		/// <summary>
		/// Pairs are not indented.
		/// </summary>
		public string Indent
		{
			get { return string.Empty; }
		}

		public bool TerminateLastLine
		{
			get { return m_terminate_last_line; }
			set { m_terminate_last_line = value; }
		}

		public bool HexOutput
		{
			get { return m_hex_output; }
			set { m_hex_output = value; }
		}

		public object GetFormat( Type formatType )
		{
			return ( formatType == typeof( xAPMessageFormatInfo ) ) ? this : null;
		}

		/// <summary>
		/// A provider that already is (or gives) format info is used as it is when no format is
		/// given; otherwise the format letters are applied to a copy of it, or to the defaults.
		/// </summary>
		public static xAPMessageFormatInfo ConstructFormatInfoFromFormatString( string format, IFormatProvider formatProvider )
		{
			xAPMessageFormatInfo given = ( formatProvider == null ) ? null
				: formatProvider.GetFormat( typeof( xAPMessageFormatInfo ) ) as xAPMessageFormatInfo;

			if ( given != null && string.IsNullOrEmpty( format ) )
			{
				return given;
			}

			xAPMessageFormatInfo info = ( given == null ) ? new xAPMessageFormatInfo() : (xAPMessageFormatInfo) given.MemberwiseClone();

			foreach ( char letter in ( string.IsNullOrEmpty( format ) ? "G" : format ) )
			{
				switch ( letter )
				{
					case 'G':
						info.EndOfLine = Environment.NewLine;
						info.TerminateLastLine = false;
						break;
					case 'N':
						info.EndOfLine = "\n";
						info.TerminateLastLine = true;
						break;
					case 'l':
						info.EndOfLine = " ";
						info.TerminateLastLine = false;
						break;
					case 'X':
						info.HexOutput = true;
						break;
					default:
						throw new FormatException( string.Format( "Unknown xAP message format letter '{0}'", letter ) );
				}
			}
			return info;
		}
	}
}
