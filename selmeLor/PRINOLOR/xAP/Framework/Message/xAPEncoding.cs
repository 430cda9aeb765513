using System;
using System.Text;
using System.Globalization;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Summary description for xAPEncoding.
	/// </summary>
	public class xAPEncoding
	{
		public static string Encode(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			StringBuilder buf = new StringBuilder();

			// For all bytes in the input, build a
			// StringBuilder out of the input, zero padding each byte
			//
			foreach (byte b in data)
			    buf.AppendFormat("{0:X2}", b);

		    return buf.ToString();
		}

		public static byte[] Decode(string data) 
		{
			if (data == null)
				throw new ArgumentNullException("data");

            // Validating the whole string first means the parse loop below cannot fail partway.
            // Odd lengths and non-hex pairs are rejected here.
            if (IsValidBinaryEncodedString(data) == false)
				throw new FormatException(string.Format("{0} is not properly formatted as a string of hexadecimal characters", data));
			
            // Decode the binary stream, 1 byte at a time
			//
			byte[] bytes = null;

			// An empty string passes validation and returns null rather than an array.
			if (data.Length > 0)
			{
				bytes = new byte[ data.Length / 2 ];
			}

			// Assumes the string is encoing byte values (e.g. 2 hex characters per bytes)
			//
			for (int ci = 0, cil = data.Length, bi = 0; ci < cil; ci += 2)
				bytes[bi++] = byte.Parse(data.Substring(ci, 2), NumberStyles.AllowHexSpecifier);

			return bytes;
		}


		/// <summary>
		/// Retrieves a two hex-character string representing the byte at the given
		/// binary index
		/// </summary>
		/// <param name="binary_index">index</param>
		/// <returns></returns>
		public static string GetBinaryCodeAtIndex(string data, int binary_index)
		{
			if (data == null)
				throw new ArgumentNullException("data");


			if ((binary_index < 0) || (binary_index >= (data.Length/2)))
				throw new IndexOutOfRangeException("Invalid index for this data");


			// Validate the data is correct
			//
			if (IsValidBinaryEncodedString(data) == false)
				throw new FormatException(data);


			// Extract the two characters at the given index
			//
			int index = binary_index * 2;
			string value = data.Substring(index, 2);


			// Validate the contents of this extracted data
			//
			if (IsValidBinaryEncodedString(value) == false)
				throw new FormatException(data);

			return value;
		}


		/// <summary>
		/// Validates whether the given value is a properly formatted 
		/// binary encoded string
		/// </summary>
		/// <remarks>
		/// This property method is completely self-contained and does not require any support
		/// from any external/internal methods
		/// </remarks>
		public static bool IsValidBinaryEncodedString(string data)
		{
			if (data == null)
				throw new ArgumentNullException("data");


			// Confirms the string length is even -- each byte is represented by two 
			// hex characters, so if it is not properly aligned, then the last character has been truncated
			// and is invalid
			//
			if (data.Length % 2 != 0)
				return false;

			// This flag indicates whether the incoing string is a valid binary encoded string
			//
			bool result = true;

			// AllowHexSpecifier on its own admits no sign, whitespace or 0x prefix, so each pair
			// must be exactly two hex digits in either case. An empty string counts as valid.
			try
			{
				// For each two character pair, attempt to parse it
				//
				for (int ci = 0, cil = data.Length; ci < cil; ci += 2)
					byte.Parse(data.Substring(ci, 2), NumberStyles.AllowHexSpecifier);
			}
			catch
			{
				return false; // error parsing .. invalid string -- set error and break!
			}

			return result;
		}
	}
}
