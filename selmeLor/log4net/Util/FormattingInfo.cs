using System;

namespace log4net.Util
{
	/// <summary>
	/// Contain the formatting modifiers components of a conversion pattern specifier
	/// </summary>
	/// <remarks>
	/// <para>
	/// Contains the individual modifiers for the format component of a pattern
	/// specifier.  These are the appending verb (<see cref="LeftAlign"/>), the
	/// minimum field width (<see cref="Min"/>) and maximum field with
	/// (<see cref="Max"/>).
	/// </para>
	/// <para>
	/// This class is immutable and is constructed by PatternParser.
	/// </para>
	/// </remarks>
	public class FormattingInfo
	{
		/// <summary>
		/// Construct a new instance of the <see cref="FormattingInfo"/> class with the 
		/// specified parameters.
		/// </summary>
		/// <param name="min">The minimum field width</param>
		/// <param name="max">The maximum field width</param>
		/// <param name="leftAlign">The alignment of the formatted value</param>
		/// <remarks>
		/// <para>
		/// Construct a new instance of the <see cref="FormattingInfo"/> class with the 
		/// specified parameters.
		/// </para>
		/// </remarks>
		public FormattingInfo(int min, int max, bool leftAlign)
		{
			// Values are stored as given, with no range or ordering checks.
			m_min = min;
			m_max = max;
			m_leftAlign = leftAlign;
		}

		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <remarks>
		/// <para>
		/// Initialize all fields with default values.
		/// </para>
		/// </remarks>
		public FormattingInfo()
		{}

		/// <summary>
		/// The parameterless constructor leaves these defaults: min -1, max Int32.MaxValue, and
		/// right alignment.
		/// </summary>
		private int m_min = -1;
		private int m_max = Int32.MaxValue;
		private bool m_leftAlign; // = false;

		/// <summary>
		/// Gets or sets the mimimum value
		/// </summary>
		/// <remarks>
		/// <para>
		/// Gets or sets the mimimum value.
		/// </para>
		/// </remarks>
		public int Min
		{ 
			get { return m_min; }
			set { m_min = value; }
		}

		/// <summary>
		/// Gets or sets the maximum value
		/// </summary>
		/// <remarks>
		/// <para>
		/// Gets or sets the maximum value.
		/// </para>
		/// </remarks>
		public int Max
		{ 
			get { return m_max; }
			set { m_max = value; }
		}

		/// <summary>
		/// Gets or sets the alignment
		/// </summary>
		/// <remarks>
		/// <para>
		/// Gets or sets the alignment.
		/// If set to <c>true</c> then the field is left aligned, if set to
		/// <c>false</c> then the field is right aligned.
		/// </para>
		/// </remarks>
		public bool LeftAlign
		{
			get { return m_leftAlign; }
			// True means left aligned and false means right aligned.
			set { m_leftAlign = value; }
		}

	}
}
