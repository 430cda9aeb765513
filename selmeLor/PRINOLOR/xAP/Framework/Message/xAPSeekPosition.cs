using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
	using xAPValue = xAPASCIIValue;

	/// <summary>
	/// The seek position in the media stream. The text shall be formatted as MM:SS. The prefixes +
	/// (for positive) and - (for negative) shall be used to indicate relative values and the
	/// absence of any prefix shall indicate an absolute value.
	/// </summary>
	public class xAPSeekPosition : xAPValue
	{
		/// <summary>
		/// ABSOLUTE is written with no prefix, POSITIVE with '+' and NEGATIVE with '-'.
		/// </summary>
		public enum RELATIVE_POSITION
		{
			ABSOLUTE,
			POSITIVE,
			NEGATIVE
		}
		/// <summary>
		/// The start position in minutes
		/// </summary>
		public static readonly string START_POSITION = "00:00";

		/// <summary>
		/// Constructor
		/// </summary>
		public xAPSeekPosition()
		{
			// The default is absolute zero, with no prefix.
			Value = START_POSITION;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="formatted_seek">The position as formatted stirng</param>
		public xAPSeekPosition(string formatted_seek)
		{
			if (formatted_seek == null)
			{
				throw new ArgumentNullException("formatted_seek");
			}

			// Value must be set before IsValid, because validation works by parsing Value itself.
			Value = formatted_seek;

			// The reason text is read back from the shared failure object and appended to the
			// exception message.
			if (!IsValid(xAPSettings.sm_validity_failure))
			{
				throw new FormatException("xAPSeekPosition is incorrectly formatted: "
					+ xAPSettings.sm_validity_failure.GetReason());
			}
		}

		/// <summary>
		/// Construct the position as an absolute value in minutes and seconds
		/// </summary>
		/// <param name="minutes">In range 0-59</param>
		/// <param name="seconds">In range 0-59</param>
		public xAPSeekPosition(int minutes, int seconds)
		{
			// Both fields are limited to 0-59, so each one formats as exactly two digits, e.g. 5
			// and 7 give "05:07".
			if ((minutes < 0) || (minutes > 59))
			{
				throw new ArgumentOutOfRangeException("minutes", minutes, "Minutes must be in the range 0-59");
			}
			if ((seconds < 0) || (seconds > 59))
			{
				throw new ArgumentOutOfRangeException("seconds", seconds, "Seconds must be in the range 0-59");
			}
			Format(RELATIVE_POSITION.ABSOLUTE, minutes, seconds);
		}

		/// <summary>
		/// Construct the position as an absolute value in minutes and seconds, or a relative
		/// value
		/// </summary>
		/// <param name="relative">Absolute, or relative</param>
		/// <param name="minutes">In range 0-59</param>
		/// <param name="seconds">In range 0-59</param>
		public xAPSeekPosition(RELATIVE_POSITION relative, int minutes, int seconds)
		{
			if ((minutes < 0) || (minutes > 59))
			{
				throw new ArgumentOutOfRangeException("minutes", minutes, "Minutes must be in the range 0-59");
			}
			if ((seconds < 0) || (seconds > 59))
			{
				throw new ArgumentOutOfRangeException("seconds", seconds, "Seconds must be in the range 0-59");
			}
			Format(relative, minutes, seconds);

		}


		/// <summary>
		/// <value>Absolute, relative positive or relative negative</value>
		/// </summary>
		public RELATIVE_POSITION Relative
		{
			get
			{
				// An empty Value throws here. IsValid catches that and reports it as a failure.
				if (Value[0] == '+')
				{
					return RELATIVE_POSITION.POSITIVE;
				}
				else if (Value[0] == '-')
				{
					return RELATIVE_POSITION.NEGATIVE;
				}
				else if (char.IsDigit(Value[0]))
				{
					return RELATIVE_POSITION.ABSOLUTE;
				}
				else
				{
					throw new FormatException("Seek position time is incorrectly formatted");
				}
			}
			set
			{
				// Keeps the current minutes and seconds and only changes the prefix, e.g. "05:07"
				// set to NEGATIVE becomes "-05:07".
				Format(value, Minutes, Seconds);
			}
		}

		/// <summary>
		/// The seek position as a number of seconds
		/// </summary>
		public int RawSeconds
		{
			get
			{
				// Two forms are read. MM:SS gives minutes*60+seconds, e.g. "12:34" is 754. Text
				// with no colon is taken whole after the optional sign, e.g. "+90" is 90. The sign
				// is never applied.
				int seconds = 0;
				// Minutes only - no seconds field
				if (Value.IndexOf(':', 0) < 2)
				{
					int index = 0;
					if (this.IsRelative)
					{
						index++;
					}
					string minutes = Value.Substring(index);
					seconds = Convert.ToInt32(minutes);
				}
				else
				{
					// The minutes and seconds field
					seconds = (this.Minutes * 60) + this.Seconds;
				}
				return seconds;
			}
		}

		/// <summary>
		/// <value>The number of minutes 0-59</value>
		/// </summary>
		public int Minutes
		{
			get
			{
				int minutes = 0;
				// Minutes only - no seconds field
				if (Value.IndexOf(':', 0) < 2)
				{
					// In the colon-less form, minutes come from the total, e.g. "+90" gives 1.
					minutes = RawSeconds / 60;
				}
				else
				{
					// The minutes and seconds field
					int index = 0;
					// Length 6 means a one-character sign before MM:SS, e.g. "+05:07", so the
					// minute digits start at index 1.
					if (Value.Length == 6)
					{
						index++;
					}
					string min = Value.Substring(index, 2);
					minutes = Convert.ToInt32(min);
				}
				return minutes;
			}
			set
			{
				if ((value < 0) || (value > 59))
				{
					throw new ArgumentOutOfRangeException("Minutes", value, "Minutes must be in the range 0-59");
				}
				// Keeps the current prefix and seconds when only the minutes change.
				Format(Relative, value, Seconds);
			}
		}

		/// <summary>
		/// <value>The number of seconds 0-59</value>
		/// </summary>
		public int Seconds
		{
			get
			{
				int seconds = 0;
				int index = Value.IndexOf(':', 0);
				// Minutes only - no seconds field
				if (index < 2)
				{
					seconds = RawSeconds % 60;
				}
				else
				{
					// The minutes and seconds field
					string sec = Value.Substring(index + 1, 2);
					// Seconds above 59 throw here, which makes IsValid reject text such as
					// "05:75".
					seconds = Convert.ToInt32(sec);
					if ((seconds < 0) || (seconds > 59))
					{
						throw new ArgumentOutOfRangeException("Seconds", seconds, "Seconds must be in the range 0-59");
					}
				}
				return seconds;
			}
			set
			{
				if ((value < 0) || (value > 59))
				{
					throw new ArgumentOutOfRangeException("Seconds", value, "Seconds must be in the range 0-59");
				}
				// Keeps the current prefix and minutes when only the seconds change.
				Format(Relative, Minutes, value);
			}
		}

		/// <summary>
		/// The character representing a relative position
		/// </summary>
		public string RelativePositionText
		{
			get
			{
				if (this.Relative != RELATIVE_POSITION.ABSOLUTE)
				{
					return RelativePositionCharacter(this.Relative).ToString();
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// True if the position value is relative
		/// </summary>
		public bool IsRelative
		{
			get
			{
				return this.Relative != RELATIVE_POSITION.ABSOLUTE;
			}
		}

		/// <summary>
		/// True if the position value is absolute
		/// </summary>
		public bool IsAbsolute
		{
			get { return this.Relative == RELATIVE_POSITION.ABSOLUTE; }
		}

		/// <summary>
		/// Convert the value to an absolute number of seconds
		/// </summary>
		public int ToSeconds()
		{
			// For relative values this is only the magnitude, e.g. "-01:30" gives 90. Read
			// Relative for the direction.
			return RawSeconds;
		}

		/// <summary>
		/// ABSOLUTE has no character, so callers must test for it first, as RelativePositionText
		/// does.
		/// </summary>
		private char RelativePositionCharacter(RELATIVE_POSITION posn)
		{
			switch (posn)
			{
				case RELATIVE_POSITION.NEGATIVE:
					return '-';
				case RELATIVE_POSITION.POSITIVE:
					return '+';
				default:
					throw new FormatException("Cannot convert RELATIVE_POSITION.ABSOLUTE to a unique character");
			}
		}

		private void Format(RELATIVE_POSITION relative, int minutes, int seconds)
		{
			if (relative != RELATIVE_POSITION.ABSOLUTE)
			{
				// PadLeft makes each field at least two digits, e.g. (POSITIVE, 5, 7) gives
				// "+05:07".
				Value = string.Format(
					"{0}{1}:{2}",
					RelativePositionCharacter(relative),
					minutes.ToString().PadLeft(2, '0'),
					seconds.ToString().PadLeft(2, '0'));
			}
			else
			{
				Value = string.Format(
					"{0}:{1}",
					minutes.ToString().PadLeft(2, '0'),
					seconds.ToString().PadLeft(2, '0'));
			}
		}

		public override bool IsValid(IIsValidFailure reason)
		{
			// The base check runs first, so the parsing below only sees values the base type
			// accepts.
			bool is_valid = base.IsValid(reason);
			if (!is_valid)
			{
				return false;
			}

			// Reading these properties parses Value. Any exception they throw becomes the
			// validation failure, and its reason is recorded when a sink is given.
			try
			{
				// Check if the relative position and minutes/seconds are correctly
				// formatted.
				RELATIVE_POSITION rel = Relative;
				int min = Minutes;
				int sec = Seconds;
			}
			catch (Exception ex)
			{
				if (reason != null)
				{
					reason.SetReason(ex);
				}
				IsValidated = false;
				return false;
			}
			return true;
		}
	}
}
