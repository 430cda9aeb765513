using System;

namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// How a display column's text is aligned.
	/// </summary>
	public enum HORIZONTAL_ALIGNMENT
	{
		LEFT,
		CENTRE,
		RIGHT
	}

	/// <summary>
	/// A column of a plug-in's display output: its title, the type of its values, alignment and
	/// width in pixels.
	/// </summary>
	public class xAPPluginDisplayColumn
	{
		/// <summary>
		/// A width that asks for the column to fit its longest item.
		/// </summary>
		public const int WIDTH_LONGEST_ITEM_IN_COLUMN = -1;

		private string m_title;
		private TypeCode m_type;
		private HORIZONTAL_ALIGNMENT m_alignment;
		private int m_width;

		public xAPPluginDisplayColumn(string title, TypeCode type, HORIZONTAL_ALIGNMENT alignment, int width)
		{
			m_title = title;
			m_type = type;
			m_alignment = alignment;
			m_width = width;
		}
	}
}
