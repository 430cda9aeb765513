/*
 * Compiles C# and VB source files from the column data folder at run time and keeps each resulting
 * assembly, together with its source file, as a ColumnEntry in one shared list. LoadColumnDataCode
 * walks the folder and compiles each file through CompileUtils. Files that compile are added to
 * the list, and failures are reported through the optional OutputMessageBarHandler. Lookups then
 * scan the listed assemblies for types marked with ColumnSelectableAttribute and compare their
 * ColumnTitleAttribute text without regard to case. One process-wide instance holds the list and a
 * string-keyed provider dictionary, and Replace empties that dictionary whenever an entry is
 * swapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;

using SOLTEVEX.Utilities;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for ColumnClassManager.
	/// </summary>
	public class ColumnClassManager : System.Collections.IEnumerable
	{

		#region Private Class Variables

		/// <summary>
		/// Entries are kept in load order. Add appends without checking for an existing entry, so
		/// reloading a file without a Remove first leaves two entries for it.
		/// </summary>
		private List<ColumnEntry>	m_cache;
		private static ColumnClassManager sm_instance;
		/// <summary>
		/// Nothing in this class fills this dictionary; Replace only clears it.
		/// </summary>
		private Dictionary<string, IxAPViewerColumnDataProvider> m_data_provider_dictionary;

		#endregion // Private Class Variables

		#region Constructors

		private ColumnClassManager()
		{
			m_cache = new List<ColumnEntry>();

			m_data_provider_dictionary = new Dictionary<string, IxAPViewerColumnDataProvider>();
		}

		#endregion // Constructors

		#region Public Properties

		public static ColumnClassManager Instance
		{
			get
			{
				// The instance is created on first access with no locking, so two threads reaching
				// this at once could each create an instance.
				if (null == sm_instance)
				{
					sm_instance = new ColumnClassManager();
				}

				return sm_instance;
			}
		}


		
		/// <summary>
		/// Callers get the live list itself, so any change made through this property changes the
		/// cache.
		/// </summary>
		public static List<ColumnEntry> AssemblyCache
		{
			get
			{
				return ColumnClassManager.Instance.m_cache;
			}
		}

		public static Dictionary<string, IxAPViewerColumnDataProvider> DataProviderDictionary
		{
			get { return Instance.m_data_provider_dictionary; }
		}

		#endregion // END -- Public Properties

		#region Filters

		/// <summary>
		/// The search filter callback
		/// </summary>
		public static bool ColumnDataProviderInterfaceFilter(Type typeObj,Object param)
		{
			// Matches only the interface type itself, not types that implement it; the param
			// argument is ignored.
			if(typeObj != typeof(IxAPViewerColumnDataProvider))
				return false;

			return true;
		}

		#endregion // Filters

		#region Public Methods

		/// <summary>
		/// Returns the first entry, in list order, whose assembly holds a ColumnSelectable type
		/// with a title equal to name ignoring case. Types without a title never match, and null is
		/// returned when nothing matches.
		/// </summary>
		public ColumnEntry FindCacheEntryWithTypeNamed(string name)
		{
			foreach (ColumnEntry entry in AssemblyCache)
			{
				Assembly assembly = entry.CachedAssembly;

				Type[] types = assembly.GetTypes();

				// Create a new filter delegate
				TypeFilter dataTypeFilter = new TypeFilter(ColumnDataProviderInterfaceFilter);

				foreach (Type type in types)
				{
					// Find the column data provider types in the assembly
					ColumnSelectableAttribute selectable_column_data_provider = 
						(ColumnSelectableAttribute)Attribute.GetCustomAttribute(type, typeof(ColumnSelectableAttribute));
					if (null != selectable_column_data_provider)
					{
						// find the attribute that gives us the name that these data should be referred to as
						ColumnTitleAttribute title_attrib = (ColumnTitleAttribute)Attribute.GetCustomAttribute(type, typeof(ColumnTitleAttribute));
						if ((null != title_attrib) && (0 == string.Compare(name, title_attrib.Title, true)))
						{
							return entry;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Runs the same search as FindCacheEntryWithTypeNamed but returns the matching type rather
		/// than its entry.
		/// </summary>
		public Type FindColumnNamed(string name)
		{
			foreach (ColumnEntry entry in AssemblyCache)
			{
				Assembly assembly = entry.CachedAssembly;

				Type[] types = assembly.GetTypes();

				// Create a new filter delegate
				TypeFilter dataTypeFilter = new TypeFilter(ColumnDataProviderInterfaceFilter);

				foreach (Type type in types)
				{
					// Find the column data provider types in the assembly
					ColumnSelectableAttribute selectable_column_data_provider = 
						(ColumnSelectableAttribute)Attribute.GetCustomAttribute(type, typeof(ColumnSelectableAttribute));
					if (null != selectable_column_data_provider)
					{
						// find the attribute that gives us the name that these data should be referred to as
						ColumnTitleAttribute title_attrib = (ColumnTitleAttribute)Attribute.GetCustomAttribute(type, typeof(ColumnTitleAttribute));
						if ((null != title_attrib) && (0 == string.Compare(name, title_attrib.Title, true)))
						{
							return type;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the first ColumnSelectable type in GetTypes order, without looking at titles, or
		/// null when the assembly has none.
		/// </summary>
		public static Type FindColumnInAssembly(Assembly column_assembly)
		{
			Type[] types = column_assembly.GetTypes();

			// Create a new filter delegate
			TypeFilter dataTypeFilter = new TypeFilter(ColumnDataProviderInterfaceFilter);

			// Now find the column data provider types (just one per assembly) in the assembly
			foreach (Type type in types)
			{
				ColumnSelectableAttribute selectable_column_data_provider = 
					(ColumnSelectableAttribute)Attribute.GetCustomAttribute(type, typeof(ColumnSelectableAttribute));
				if (null != selectable_column_data_provider)
				{
					return type;
				}
			}

			return null;
		}

		/// <summary>
		/// Collects every ColumnSelectable type; an assembly with none gives an empty array, not
		/// null.
		/// </summary>
		public static Type[] FindColumnsInAssembly(Assembly column_assembly)
		{
			ArrayList type_list = new ArrayList(1);

			Type[] types = column_assembly.GetTypes();

			// Create a new filter delegate
			TypeFilter dataTypeFilter = new TypeFilter(ColumnDataProviderInterfaceFilter);

			// Now find the column data provider types in the assembly
			foreach (Type type in types)
			{
				ColumnSelectableAttribute selectable_column_data_provider = 
					(ColumnSelectableAttribute)Attribute.GetCustomAttribute(type, typeof(ColumnSelectableAttribute));
				if (null != selectable_column_data_provider)
				{
					type_list.Add(type);
				}
			}

			Type[] type_array = new Type[type_list.Count];
			type_list.CopyTo(type_array);

			return type_array;
		}

		/// <summary>
		/// Returns true when any file failed to compile, so the flag means error, not success. A
		/// missing folder is only logged and returns false.
		/// </summary>
		public bool LoadColumnDataCode(OutputMessageBarHandler outputter)
		{
			bool error = false;

			DirectoryInfo col_dir = new DirectoryInfo(DATA_PATHS.COLUMN_DATA_DIRECTORY);
			if (col_dir.Exists)
			{
				// Both passes always run, C# files before VB files; a failure in the C# pass does
				// not stop the VB pass.
				if (LoadColumnDataCode(outputter, col_dir, "*.cs"))
				{
					error = true;
				}

				if (LoadColumnDataCode(outputter, col_dir, "*.vb"))
				{
					error = true;
				}
			}
			else
			{
				selmeLorLogger.Log(selmeLorLogger.Level.Error, "Failed to open column class folder: " + col_dir.FullName, "ColumnClassManager.LoadColumnDataCode");
			}

			return error;
		}

		private bool LoadColumnDataCode(OutputMessageBarHandler outputter, DirectoryInfo dir, string file_pattern)
		{
			bool error = false;

			FileInfo[] col_files = dir.GetFiles(file_pattern);
			foreach (FileInfo col_file in col_files)
			{
				// Keeps going after a failing file so that one bad file does not block the rest.
				if (LoadColumnDataCode(outputter, col_file))
				{
					error = true;
				}
			}

			return error;
		}

		/// <summary>
		/// Only CODE_COMPILATION_EXCEPTION is caught and turned into a true result; other
		/// exceptions, such as a failure reading the file, propagate to the caller.
		/// </summary>
		private bool LoadColumnDataCode(OutputMessageBarHandler outputter, FileInfo file)
		{
			bool error = false;

			if (null != outputter)
			{
				outputter(string.Format("Compiling column data '{0}'...", file.Name));
			}

			try
			{
				Load(file);
			}
			catch (CODE_COMPILATION_EXCEPTION ex)
			{
				error = true;

				if (null != outputter)
				{
					// Reports only the first compiler error, and falls back to the exception
					// message when the error list is empty, as when no assembly was produced yet
					// no errors were listed.
					if (ex.Errors.Count > 0)
					{
						outputter(ex.Errors[0].ToString());
					}
					else
					{
						outputter(ex.Message);
					}
				}
			}

			return error;
		}


		/// <summary>
		/// Throws CODE_COMPILATION_EXCEPTION on any compiler error or when no assembly was
		/// produced; warnings alone still lead to the entry being added.
		/// </summary>
		public void Load(FileInfo code_file)
		{
			CompilerResults results = Compile(code_file);

			// Check the results
			if (results.Errors.HasErrors || null == results.CompiledAssembly)
			{
				throw new CODE_COMPILATION_EXCEPTION(results.Errors);
			}
			else
			{
				// assemblies compile fine then add to the list

				Add(code_file, results.CompiledAssembly);
			}
		}


		public ColumnEntry Add(FileInfo code_file, Assembly compiled_assembly)
		{
			ColumnEntry entry = new ColumnEntry(code_file, compiled_assembly);
			m_cache.Add(entry);

			return entry;
		}

		/// <summary>
		/// Removes only the first matching entry and returns false when no loaded column has that
		/// title.
		/// </summary>
		public bool Remove(string data_type_name)
		{
			bool removed = false;

			ColumnEntry entry = FindCacheEntryWithTypeNamed(data_type_name);
			if (null != entry)
			{
				m_cache.Remove(entry);
				removed = true;
			}

			return removed;
		}

		public void Remove(ColumnEntry cache_entry)
		{
			if (null != cache_entry)
			{
				m_cache.Remove(cache_entry);
			}
		}

		public void Remove(FileInfo file_info)
		{
			// Walks backwards so that RemoveAt does not shift items still to be visited. Every
			// entry with the same full path is removed, including duplicates left by repeated Add
			// calls.
			for (int i = m_cache.Count - 1; i >= 0; i--)
			{
				if (m_cache[i].CodeFile.FullName == file_info.FullName)
				{
					m_cache.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// The new entry goes to the end of the list, not to the old entry's position. The whole
		/// provider dictionary is cleared, not just the keys for this column.
		/// </summary>
		public ColumnEntry Replace(ColumnEntry cache_entry, FileInfo code_file, Assembly compiled_assembly)
		{
			AssemblyCache.Remove(cache_entry);

			cache_entry = Add(code_file, compiled_assembly);

			DataProviderDictionary.Clear();

			return cache_entry;
		}

		#endregion // END -- Public Methods

		#region Logical Methods

		/// <summary>
		/// The language and the CodeDomProvider are both derived from code_file, so the parameters
		/// and the compiler are chosen from the same file.
		/// </summary>
		private CompilerResults Compile(FileInfo code_file)
		{
			// Load the source
			string source_code = LoadSource(code_file);

			// Select the language
			CompileUtils.Language lang = CompileUtils.SelectLanguage(code_file);

			// Make a custom compiler settings
			CompilerParameters parameters = CompileUtils.SetupCompilationParams(lang);

			// Create a provider
			// Create a compiler
			CodeDomProvider provider = CompileUtils.CreateCodeDomProviderFromSourceFile(code_file);
			ICodeCompiler compiler = provider.CreateCompiler();

			return compiler.CompileAssemblyFromSource(parameters, source_code);
		}

		public string LoadSource(FileInfo code_file)
		{
			string source_code = string.Empty;
			// Reads the whole file as text; the reader is disposed even if reading throws.
			using (StreamReader stream_reader = new StreamReader(code_file.FullName))
			{
				source_code = stream_reader.ReadToEnd();
			}
			return source_code;
		}

		#endregion // END -- Logical Methods

		#region IEnumerable Interface Methods

		public System.Collections.IEnumerator GetEnumerator()
		{
			return AssemblyCache.GetEnumerator();
		}

		#endregion // END IEnumerable Implementation

	}
}
