/*
 * Holds one template code column's display settings together with the language and class name that
 * CompileUtils works with.
 */
namespace PRINOLOR.xAP.Applications.Viewer
{
	using System.Windows.Forms;

	/// <summary>
	/// Settings of one template code column shown in the message table: title, description,
	/// alignment, language and class.
	/// </summary>
	internal struct TEMPLATE_CODE_COLUMN_DATA
	{
		private string m_title;			/* title of column shown */
		private string m_description;	/* description of column */
		private HorizontalAlignment m_halign;	/* alignment of column */
		private CompileUtils.Language m_language;
		private string m_class_name;

		/// <summary>
		/// Every field must be assigned in a struct constructor. Values are stored exactly as
		/// given, with no checks, so a null title or class name is kept.
		/// </summary>
		public TEMPLATE_CODE_COLUMN_DATA (string title, string desc, HorizontalAlignment halign, CompileUtils.Language lang, string class_name)
		{
			m_title = title;
			m_description = desc;
			m_halign = halign;
			m_language = lang;
			m_class_name = class_name;
		}

		public string Title
		{
			get {return m_title; }
			set {m_title = value; }
		}
		public string Description
		{
			get {return m_description; }
			set {m_description = value; }
		}
		public HorizontalAlignment HAlign
		{
			get {return m_halign; }
			set {m_halign = value; }
		}
		public CompileUtils.Language Language
		{
			get { return m_language; }
			set { m_language = value; }
		}
		public string ClassName
		{
			get { return m_class_name; }
			set { m_class_name = value; }
		}
	}
}
