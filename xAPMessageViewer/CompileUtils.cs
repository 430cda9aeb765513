/*
 * Maps the two supported languages to and from source-file extensions and builds the matching
 * CodeDOM provider and in-memory compiler settings. SelectLanguage picks a language from a file's
 * extension, and CreateCodeDomProviderFromSourceFile feeds that choice into CreateCodeDomProvider.
 * SetupCompilationParams gives settings for an in-memory library that can reference this running
 * assembly. FindInterface then instantiates, from a loaded assembly, the first type that
 * implements a named interface. Any unsupported language or extension ends in an ArgumentException
 * rather than a null result.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;

namespace PRINOLOR.xAP.Applications.Viewer
{
    class CompileUtils
    {
        public enum Language
        {
            VB,
            CSharp,
        };

        public static readonly string CSHARP_EXTENSION = ".cs";
        public static readonly string VB_EXTENSION = ".vb";

        /// <summary>
        /// Always throws, so callers can use it as the default branch of a switch.
        /// </summary>
        static public void UnrecognisedLanguage /* throws */(CompileUtils.Language language)
        {
            throw new ArgumentException(String.Format("The language '{0}' was not recognised when creating a CodeDOM Provider.", language.ToString()), "language");
        }

        /// <summary>
        /// Returns the extension with its leading dot, for example ".cs" for CSharp; the default
        /// branch throws before the null is returned.
        /// </summary>
        static public string SelectExtension(CompileUtils.Language language)
        {
            string extension = null;

            switch (language)
            {
                case Language.CSharp: extension = CSHARP_EXTENSION; break;
                case Language.VB: extension = VB_EXTENSION; break;
                default: UnrecognisedLanguage(language); break;
            }

            return extension;
        }

        /// <summary>
        /// The match ignores case, so "Script.CS" gives CSharp and "a.Vb" gives VB; a file with no
        /// extension or with ".txt" throws.
        /// </summary>
        static public CompileUtils.Language SelectLanguage /* throws */(FileInfo file)
        {
            CompileUtils.Language language = Language.CSharp;
            
            if (string.Compare(file.Extension, CSHARP_EXTENSION, true) == 0)
            {
                language = Language.CSharp;
            }
            else if (string.Compare(file.Extension, VB_EXTENSION, true) == 0 )
            {
                language = Language.VB;
            }
            else
            {
                throw new ArgumentException(String.Format("The filename '{0}' has an unrecognised extension.", file.FullName), "file");
            }

            return language;
        }

        public static System.CodeDom.Compiler.CodeDomProvider CreateCodeDomProviderFromSourceFile(FileInfo src)
        {
            // An unrecognised extension throws inside SelectLanguage, before any provider is
            // created.
            CodeDomProvider provider = CreateCodeDomProvider(SelectLanguage(src));
            return provider;
        }

        public static System.CodeDom.Compiler.CodeDomProvider CreateCodeDomProvider(CompileUtils.Language language)
        {
            CodeDomProvider provider = null;

            switch (language)
            {
                case Language.VB:
                {
                    provider = new Microsoft.VisualBasic.VBCodeProvider();
                    break;
                }
                case Language.CSharp:
                {
                    provider = new Microsoft.CSharp.CSharpCodeProvider();
                    break;
                }
                default:
                {
                    throw new ArgumentException(String.Format("The language '{0}' was not recognised when creating a CodeDOM Provider.", language.ToString()), "language");
                }
            }
            return provider;
        }
        
        /// <summary>
        /// The interface name is matched ignoring case, and types are tried in the order GetTypes
        /// returns them. Only the first match is created, through its public parameterless
        /// constructor. Null means no type implements the interface.
        /// </summary>
        public static object FindInterface(Assembly DLL, string InterfaceName)
        {
            foreach (Type type in DLL.GetTypes())
            {
                if (type.GetInterface(InterfaceName, true) != null)
                    return DLL.CreateInstance(type.FullName);
            }
            return null;
        }

        public static CompilerParameters SetupCompilationParams(Language language)
        {
            CompilerParameters compilerParams = new CompilerParameters();

            compilerParams.GenerateExecutable = false;
            // The output is kept in memory rather than written as a file.
            compilerParams.GenerateInMemory = true;
            compilerParams.IncludeDebugInformation = false;

            //
            // Include the .NET Framework assemblies that we will
            // be making use of:
            //
            compilerParams.ReferencedAssemblies.Add("System.dll");
            compilerParams.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            compilerParams.ReferencedAssemblies.Add("selmeLor.dll");
            compilerParams.ReferencedAssemblies.Add("xAPUI.dll");
            // Referencing this running assembly by its path lets the compiled code use the
            // viewer's own types.
            compilerParams.ReferencedAssemblies.Add(System.Reflection.Assembly.GetExecutingAssembly().Location);

            return compilerParams;
        }

    }
}
