namespace PRINOLOR.xAP.Applications.Viewer
{
    using IO = System.IO;
    using System.Reflection;

    using SYS = System;
    using System.Text;
    using System.Windows.Forms;

    using PRINOLOR.xAP.Framework;

    class DATA_PATHS
    {
        static string _approot;

        public static string AppRoot()
        {
            // The directory is worked out once and cached for every later call.
            if (_approot == null)
            {
                SYS.IO.FileInfo fi = new SYS.IO.FileInfo(Assembly.GetExecutingAssembly().Location);
                _approot = fi.DirectoryName;
            }
            return _approot;
        }

        /// <summary>
        /// The path includes the product version, so each version of the application reads and
        /// writes its own views file. For example, the result has the form
        /// LocalAppData\selmeLor\&lt;product&gt;\&lt;version&gt;\EventsView.dat.
        /// </summary>
        public static string VIEWS_CONFIG_FILE
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(SYS.Environment.GetFolderPath(SYS.Environment.SpecialFolder.LocalApplicationData));
                sb.Append(IO.Path.DirectorySeparatorChar);
                sb.Append("selmeLor");
                sb.Append(IO.Path.DirectorySeparatorChar);
                sb.Append(Application.ProductName);
                sb.Append(IO.Path.DirectorySeparatorChar);
                sb.Append(Application.ProductVersion);
                sb.Append(IO.Path.DirectorySeparatorChar);
                sb.Append("EventsView.dat");
                return sb.ToString();
            }
        }

        public static string COLUMN_DATA_TEMPLATE_FILE
        {
            get
            {
                // Relative to the executable's folder, not the working directory.
                // ChooseTemplateFile swaps the .xx extension for the language's own.
                return IO.Path.Combine(AppRoot(), @"Data\Columns\Templates\NewColumnDataProvider.xx");
            }
        }


        public static string COLUMN_DATA_DIRECTORY
        {
            get
            {
                return IO.Path.Combine(AppRoot(), @"Data\Columns\ColumnClasses");
            }
        }

        public static string COLUMN_DATA_CACHE_DIRECTORY
        {
            get
            {
                return IO.Path.Combine(AppRoot(), @"Data\Columns\ColumnDataCache");
            }
        }

        public static IO.FileInfo BuildColumnDataFilename(CompileUtils.Language language, Assembly assembly)
        {
            // assembly was loaded from cache (or recompiled) based on the source-code file written to in the
            // ColumnClasses path. The exact location is irrelevant as long as it can be located, loaded and used to 
            // render the content of a specific column. The title of the column tells us what code-file name to create.
            // If we save the file to the ColumnClasses folder and the columns were configured to be cached, the change would be reflected when the user
            //  either clicks 'OK' on the My Columns dialog or the app is restarted.

            SYS.Type column_type = ColumnClassManager.FindColumnInAssembly(assembly);
            // The column type must carry ColumnTitleAttribute, because title_att is used without a
            // null check.
            ColumnTitleAttribute title_att = (ColumnTitleAttribute)System.Attribute.GetCustomAttribute(column_type, typeof(ColumnTitleAttribute));

            // Use the column title, found from one of the custom attributes on the code within the selected file, to determine
            // the filename to save the updated source code to.
            string filename = IO.Path.Combine(COLUMN_DATA_DIRECTORY, title_att.Title);
            // ChangeExtension replaces anything after the last dot in the title. For example, a
            // title of "Temp.Out" becomes Temp plus the language extension, not Temp.Out plus the
            // extension.
            filename = IO.Path.ChangeExtension(filename, CompileUtils.SelectExtension(language));

            IO.FileInfo file = new IO.FileInfo(filename);

            return file;

        }

        /// <summary>
        /// Determines the most appropraite filename to create for the new source-code file, for the specified language,
        /// and copies example content from the selected sample.
        /// </summary>
        /// <returns></returns>
        public static IO.FileInfo ChooseTemplateFile(CompileUtils.Language language)
        {
            string extension = CompileUtils.SelectExtension(language);
            IO.FileInfo result = new IO.FileInfo(IO.Path.ChangeExtension(COLUMN_DATA_TEMPLATE_FILE, extension));
            // Fails early with the full expected path, so a missing template for one language is
            // reported clearly.
            if (result.Exists == false)
                throw new IO.FileNotFoundException("The code template file could not be found.", result.FullName);
            return result;
        }

        public static string FileFilter(CompileUtils.Language language)
        {
            // The language-specific filter is placed first, so FilterIndex 1 in the save dialog
            // selects it. For example, C# gives "C# files (*.cs)|*.cs|All files (*.*)|*.*".
            string result = "All files (*.*)|*.*";
            switch (language)
            {
                case CompileUtils.Language.CSharp:
                    result = "C# files (*.cs)|*.cs|" + result;
                    break;
                case CompileUtils.Language.VB:
                    result = "VB.NET files (*.vb)|*.vb|" + result;
                    break;
                default:
                    // If UnrecognisedLanguage returns instead of throwing, only the all-files
                    // filter is offered.
                    CompileUtils.UnrecognisedLanguage(language);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns false only when the preferred file exists, the user declines to overwrite it,
        /// and then cancels the save dialog. In that case nothing is written and code_file still
        /// names the preferred path.
        /// </summary>
        public static bool CreateNewCodeFile(IWin32Window owner, CompileUtils.Language language, string code, Assembly compiled_assembly, out IO.FileInfo code_file)
        {
            bool create_file = false;

            code_file = DATA_PATHS.BuildColumnDataFilename(language, compiled_assembly);
            if (code_file.Exists)
            {
                // The preferred code file already exists. Does the user want to overwrite it? (A constant edit and compile process)
                if (DialogResult.Yes == MessageBox.Show(owner, string.Format("A code file named {0} already exists. Do you want to overwrite this file?", code_file.FullName), xAPSettings.AppAssemblyTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // User said go - overwrite this one.
                    create_file = true;
                }
                else
                {
                    // User doesnt want to overwrite the file, so prompt for a new location to save to.
                    // Indeed, use the save-as dialog
                    SaveFileDialog save = new SaveFileDialog();
                    save.Filter = FileFilter(language);
                    save.FilterIndex = 1;
                    save.RestoreDirectory = true;
                    save.CheckFileExists = false;
                    save.CheckPathExists = true;
                    // SelectExtension is assumed to return the extension with a leading dot, which
                    // is removed here because DefaultExt takes it without the dot.
                    save.DefaultExt = CompileUtils.SelectExtension(language).Substring(1);
                    save.InitialDirectory = code_file.DirectoryName;
                    // The dialog asks again before replacing any file the user picks, since the
                    // earlier question covered only the preferred file.
                    save.OverwritePrompt = true;
                    save.ShowHelp = false;
                    save.Title = "Save the column data source code";
                    if (save.ShowDialog(owner) == DialogResult.OK)
                    {
                        create_file = true;
                        code_file = new System.IO.FileInfo(save.FileName);
                    }
                    save.Dispose();
                }
            }
            else
            {
                create_file = true;
            }

            if (create_file)
            {
                SaveCodeFile(code_file, code);
            }

            return create_file;
        }

        public static void SaveCodeFile(IO.FileInfo code_file, string code)
        {
            // Passing false for append replaces any existing file content instead of adding to it.
            using(IO.StreamWriter writer = new IO.StreamWriter(code_file.FullName, false))
            {
                writer.Write(code);
            }
        }
    }

    /// <summary>
    /// Carries the compiler's error list, so callers can report each compile error.
    /// </summary>
    class CODE_COMPILATION_EXCEPTION : SYS.ApplicationException
    {
        System.CodeDom.Compiler.CompilerErrorCollection m_errors;

        public CODE_COMPILATION_EXCEPTION(System.CodeDom.Compiler.CompilerErrorCollection errors)
        {
            m_errors = errors;
        }

        public System.CodeDom.Compiler.CompilerErrorCollection Errors { get { return m_errors; } }
    }

    /// <summary>
    /// Holds the location, source-code and assembly of an assembly created by the <see cref="ColumnClassManager"/> class.
    /// </summary>
    /// <remarks>
    /// If the user chooses to edit the source-code, then choose to save the edit, the compilation manager will
    /// update this file location, save the entry to the disk, then recompile the source and keep hold of that
    /// new assembly.
    /// </remarks>
    public class ColumnEntry
    {
        System.Reflection.Assembly m_assembly;
        System.IO.FileInfo m_code_file;
        string m_source_code;

        public ColumnEntry(System.IO.FileInfo code_file, System.Reflection.Assembly assembly)
        {
            m_assembly = assembly;
            m_code_file = code_file;
        }

        /// <summary>
        /// Gets the assembly containing the compiled code, prior to its latest edit.
        /// </summary>
        /// <value>The assembly.</value>
        public System.Reflection.Assembly CachedAssembly { get { return m_assembly; } }

        /// <summary>
        /// Gets the underlying <see cref="System.IO.FileInfo"/> that describes the source-code file that holds the code for the <see cref="AssemblyFile"/> object.
        /// It may be the case that the <see cref="AssemblyFile"/> holds a compiled assembly that is yet to be saved to disk. The file info returned by this property
        /// describes the file to which the <see cref="AssemblyFile.Source"/> is to be writte.n
        /// </summary>
        /// <value>An object that describes the location of the source-code file.</value>
        public System.IO.FileInfo CodeFile { get { return m_code_file; } }

        /// <summary>
        /// Gets or sets the source code for the cached or soon-to-be-compiled assembly.
        /// </summary>
        /// <value>The source.</value>
        public string SourceCode
        {
            get
            {
                return m_source_code;
            }
            set
            {
                m_source_code = value;
            }
        }

        /// <summary>
        /// Any non-null source counts as an edit, even an empty string or text identical to the
        /// saved file.
        /// </summary>
        public bool IsDirty { get { return (this.SourceCode != null); } }
    }

}
