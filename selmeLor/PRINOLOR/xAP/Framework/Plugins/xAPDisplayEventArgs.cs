using System;

namespace PRINOLOR.xAP.Framework.Plugins
{
	/// <summary>
	/// Handles a row of display output from a plug-in.
	/// </summary>
	public delegate void DisplayOutputHandler(object sender, xAPDisplayEventArgs event_args);

	/// <summary>
	/// A row of display output: one value per display column, an icon and an optional tag.
	/// </summary>
	public class xAPDisplayEventArgs : EventArgs
	{
		/// <summary>
		/// The icon shown beside the row.
		/// </summary>
		public enum EVENT_ICON
		{
			NONE,
			INFORMATION,
			WARNING,
			ERROR
		}

		private object[] m_columns;
		private EVENT_ICON m_icon = EVENT_ICON.NONE;
		private xAPDisplayEventTag m_tag;

		public xAPDisplayEventArgs(object[] columns)
		{
			m_columns = columns;
		}

		public xAPDisplayEventArgs(object[] columns, xAPDisplayEventTag tag)
			: this(columns)
		{
			m_tag = tag;
		}

		public object[] Columns
		{
			get { return m_columns; }
		}

		public EVENT_ICON Icon
		{
			get { return m_icon; }
			set { m_icon = value; }
		}

		public xAPDisplayEventTag Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}
	}
}
