#region Using directives

using System;
using System.Text;

#endregion // Using directives

namespace PRINOLOR.xAP.Framework.Message
{
	[System.Serializable]
	public class xAPHeaderVersion : xAPASCIIValue
	{
		#region Private Constants

		/// <summary>
		/// Seeds the base value so the setters, which read the other digit through BuildString,
		/// always find two digits.
		/// </summary>
		static readonly string TEMPLATE_VALUE = @"12";

		#endregion
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="xAPHeaderVersion"/> class
		/// using the default values as defined in xAPConfig.
		/// </summary>
		public xAPHeaderVersion() : base(TEMPLATE_VALUE)
		{
			// The defaults come from xAPConfig and are checked, so a bad config value throws here
			// rather than yielding a broken header.
			byte major = MajorVersionSupported;
			byte minor = MinorVersionSupported;

			if(!IsValidVersionNumber(major))
				throw new ArgumentOutOfRangeException("major", major, "Major version number is invalid");
			if(!IsValidVersionNumber(minor))
				throw new ArgumentOutOfRangeException("minor", minor, "Minor version number is invalid");

			MajorVersion = major;
			MinorVersion = minor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="xAPHeaderVersion"/> class
		/// using the supplied version.
		/// </summary>
		/// <param name="major">Major version number</param>
		/// <param name="minor">Minor version number</param>
		public xAPHeaderVersion(byte major, byte minor) : base(TEMPLATE_VALUE)
		{
			if(!IsValidVersionNumber(major))
				throw new ArgumentOutOfRangeException("major", major, "Major version number is invalid");
			if(!IsValidVersionNumber(minor))
				throw new ArgumentOutOfRangeException("minor", minor, "Minor version number is invalid");

			MajorVersion = major;
			MinorVersion = minor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="xAPHeaderVersion"/> class
		/// using the supplied string.
		/// </summary>
		/// <param name="version">Version string eg "12"</param>
		public xAPHeaderVersion(string version) : base(TEMPLATE_VALUE)
		{
			if(version == null)
				throw new ArgumentNullException("version");

			if(version.Length != 2)
				throw new FormatException("Invalid version string. It must be exactly 2 characters in length e.g. \"12\".");

			// Convert the characters to integers
			byte major = System.Convert.ToByte(System.Convert.ToInt32(version[0] - 48));
			byte minor = System.Convert.ToByte(System.Convert.ToInt32(version[1] - 48));

			if(!IsValidVersionNumber(major))
				throw new FormatException("Major version number is invalid");
			if(!IsValidVersionNumber(minor))
				throw new FormatException("Minor version number is invalid");

			MajorVersion = major;
			MinorVersion = minor;
		}

		public xAPHeaderVersion(xAPHeaderVersion rhs)
		{
			if(rhs == null)
				throw new ArgumentNullException("rhs");
			if(!rhs.IsValid())
				throw new ArgumentException("Supplied xAPHeaderVersion is invalid", "rhs");

			Value = rhs.Value;
		}
	
		#endregion	
		#region Accessors

		/// <summary>
		/// The major version number, must be 1 -> 9
		/// </summary>
		public byte MajorVersion
		{
			// Each digit is read back from the stored text, so Value must hold two single digits.
			get { return(System.Convert.ToByte(Value.Substring(0, 1))); }
			set
			{
				if(!IsValidVersionNumber(value))
					throw new ArgumentOutOfRangeException("MajorVersion", value, "Major version number is invalid");
	
				// Both digits are 1 to 9, so the built string is always two characters, e.g. 1 and
				// 3 give "13".
				Value = BuildString(value, MinorVersion);
			}
		}

		/// <summary>
		/// The minor version number, must be 1 -> 9
		/// </summary>
		public byte MinorVersion
		{
			get { return(System.Convert.ToByte(Value.Substring(1, 1))); }
			set
			{
				if(!IsValidVersionNumber(value))
					throw new ArgumentOutOfRangeException("MinorVersion", value, "Minor version number is invalid");

				Value = BuildString(MajorVersion, value);
			}
		}

		/// <summary>
		/// Packs both digits into one number, e.g. major 1 and minor 2 give 12; used for ordering
		/// in CompareTo.
		/// </summary>
		public byte Version  { get { return((byte) ((MajorVersion * 10) + MinorVersion)); } }

		public static byte MajorVersionSupported { get { return(xAPConfig.MajorVersionSupported); } }
		public static byte MinorVersionSupported { get { return(xAPConfig.MinorVersionSupported); } }

		#endregion
		#region Public Static Methods

		/// <summary>
		/// Validates that the supplied string is a valid Message Header Version.
		/// This is a static equivalent of isValid.
		/// </summary>
		/// <param name="version">Version string to check</param>
		public static void ValidateString(string version)
		{
			if(version == null)
				throw new ArgumentNullException("version");

			if(version.Length != 2)
				throw new ArgumentException("Invalid version string", "version");
	
			// Convert the characters to integers
			byte major = System.Convert.ToByte(System.Convert.ToInt32(version[0] - 48));
			byte minor = System.Convert.ToByte(System.Convert.ToInt32(version[1] - 48));

			if(!IsValidVersionNumber(major))
				throw new ArgumentOutOfRangeException("major", major, "Major version number is invalid");
			if(!IsValidVersionNumber(minor))
				throw new ArgumentOutOfRangeException("minor", minor, "Minor version number is invalid");
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Convenience method for converting the data to a string.
		/// </summary>
		/// <returns></returns>
		private string BuildString(byte major, byte minor)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}{1}", major, minor);

			string out_string = sb.ToString();
			ValidateString(out_string);
			
			return(out_string);
		}

		/// <summary>
		/// If we don't have a valid version number to begin with
		/// set it with the version of the current framework
		/// </summary>
		public void AutoCorrect()
		{
			// If the stored text cannot be parsed, the setters throw; the catch resets to the
			// template and tries once more, which then parses.
			try
			{
				if(!IsValid())
				{
					MajorVersion = MajorVersionSupported;
					MinorVersion = MinorVersionSupported;
				}
			}
			catch
			{
				// Set with the known good value
				Value = TEMPLATE_VALUE;
				
				// And re-try with our supported versions
				AutoCorrect();
			}
		}

		#endregion
		#region Private Methods

		/// <summary>
		/// Convenience method for checking that the version number is valid
		/// </summary>
		/// <param name="version">Version number</param>
		/// <returns>boolean</returns>
		private static bool IsValidVersionNumber(byte version)
		{
			// Zero is rejected, so versions like "10" are invalid; the range is 1 to 9 for each
			// digit.
			return(((version < 10) && (version > 0)));
		}

		#endregion

		#region CompareTo methods

		/// <summary>
		/// Default object comparison method.
		/// We can compare against string and other xAPHeaderVersions.
		/// If obj is neither then we throw an exception.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override int CompareTo(object obj)
		{
			if(obj is xAPHeaderVersion)
			{
				xAPHeaderVersion rhs = (xAPHeaderVersion) obj;
				if(!(rhs.IsValid()))
					throw new ArgumentException("Invalid HeaderVersion being compared to", "obj");
				// Positive, zero or negative as this version is newer, the same or older, e.g. 13
				// vs 12 gives 1.
				return(this.Version - rhs.Version);
			}
			else if(obj is string)
			{
				// Strings are compared as text only, with no check that they are valid versions.
				return(this.Value.CompareTo(obj as string));
			}
			else
				throw new ArgumentException("object is not a xAPHeaderVersion");

		}

		#endregion // CompareTo methods

		#region IsValid methods

		public override bool IsValid(PRINOLOR.Utilities.IIsValidFailure reason)
		{
			bool status = true;

			// Reading MajorVersion parses Value and can throw on malformed text; this turns that
			// into an invalid result.
			try
			{
				if(!IsValidVersionNumber(MajorVersion))
				{
					if(reason != null) reason.SetReason("The Major version number is incorrect");
					return(false);
				}
				if(!IsValidVersionNumber(MinorVersion))
				{
					if(reason != null) reason.SetReason("The Minor version number is incorrect");
					return(false);
				}
			}
			catch(Exception ex)
			{
				if(reason != null) reason.SetReason(ex);
				status = false;
			}

			return(status); 
		}

		#endregion // IsValid methods

		#region ICloneable methods

		public override object Clone()
		{
			return(new xAPHeaderVersion(this));
		}

		#endregion // ICloneable methods
	}
}
