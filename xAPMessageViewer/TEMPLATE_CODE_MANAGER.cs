/*
 * Builds source code for a new column data provider. It reads the template file chosen for the
 * language, then substitutes the %-prefixed placeholders with the column's title, alignment,
 * description and class name.
 */
using System;
using System.IO;
using static PRINOLOR.xAP.Applications.Viewer.CompileUtils;

namespace PRINOLOR.xAP.Applications.Viewer
{
	internal class TEMPLATE_CODE_MANAGER
	{
		private static readonly string NAME_YOUR_COLUMN = "%NAME_YOUR_COLUMN";
		private static readonly string HORIZONTAL_ALIGNMENT = "%HORIZONTAL_ALIGNMENT";
		private static readonly string DESCRIPTION = "%DESCRIPTION";
		private static readonly string CLASS_NAME = "%COLUMN_DATA_PROVIDER_CLASS_NAME";

		public static string LoadNewTemplate(TEMPLATE_CODE_COLUMN_DATA column_data)
		{
			string code = LoadTemplate(column_data.Language);
			// Each Replace swaps every occurrence and also scans text inserted by earlier steps,
			// so a title containing "%DESCRIPTION" would itself be rewritten.
			code = code.Replace(NAME_YOUR_COLUMN, column_data.Title);
			code = code.Replace(HORIZONTAL_ALIGNMENT, column_data.HAlign.ToString()); 
			code = code.Replace(DESCRIPTION, column_data.Description);
			code = code.Replace(CLASS_NAME, column_data.ClassName);

			return code;
		}

		public static string LoadTemplate(Language language)
		{
			string code = string.Empty;
			FileInfo file = DATA_PATHS.ChooseTemplateFile(language);

			// The using block closes the file even if reading throws; the whole file is read as
			// one string.
			using (StreamReader stream = new StreamReader(file.FullName))
			{ code = stream.ReadToEnd(); }

			return code;
		}
	}
}
