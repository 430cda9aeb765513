/*
 * Holds the data passed to plugin-loading event handlers: a candidate file, a loaded plugin entry,
 * or a failed load with its file, exported type and exception. Each class stores its constructor
 * arguments in private fields and exposes them through read-only properties. The failure arguments
 * also compute a display title, which starts as the file name and, when an assembly is supplied,
 * is replaced by the assembly's title attribute or its simple name.
 */
using System;
using System.IO;
using System.Reflection;
using log4net;

namespace PRINOLOR.xAP.Framework.Plugins {
    public class xAPPotentialPluginEventArgs : EventArgs {
        private FileInfo m_potential_plugin;
        public xAPPotentialPluginEventArgs(FileInfo potential_plugin) {
            m_potential_plugin = potential_plugin;
        }
        public FileInfo FileName {
            get { return m_potential_plugin; }
        }
    }
    public class xAPPluginLoadEventArgs : EventArgs {
        private xAPPluginEntry m_plugin_entry;
        public xAPPluginLoadEventArgs(xAPPluginEntry plugin_entry) {
            m_plugin_entry = plugin_entry;
        }
        public xAPPluginEntry Plugin {
            get { return m_plugin_entry; }
        }
    }
    public class xAPPluginLoadErrorEventArgs : EventArgs {
        private string m_title;
        private FileInfo m_plugin_file;
        private Type m_exported_type;
        private Exception m_exception;
        public xAPPluginLoadErrorEventArgs(FileInfo plugin_file, Type exported_type, Exception exc) {
            // The default title comes from the file name, so plugin_file must not be null here.
            m_title = plugin_file.Name;
            m_plugin_file = plugin_file;
            m_exported_type = exported_type;
            m_exception = exc;
        }
        /// <summary>
        /// The chained constructor runs first, so with a null assembly the title stays the file
        /// name.
        /// </summary>
        public xAPPluginLoadErrorEventArgs(Assembly assembly, FileInfo plugin_file, Type exported_type, Exception exc) : this(plugin_file, exported_type, exc) {
            if (assembly != null) {
                object[] atts = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // An assembly with no AssemblyTitleAttribute falls back to its simple name.
                if (atts.Length < 1) {
                    m_title = assembly.GetName().Name;
                } else {
                    m_title = ((AssemblyTitleAttribute)atts[0]).Title;
                    // A title attribute that is present but null or empty also falls back to the
                    // simple name.
                    if (m_title == null || m_title.Length == 0)
                        m_title = assembly.GetName().Name;
                }
            }
        }
        public string Title {
            get { return m_title; }
        }
        public FileInfo CandidatePlugin {
            get { return m_plugin_file; }
        }
        public Type CandidatePluginType {
            get { return m_exported_type; }
        }
        public Exception LoadError {
            get { return m_exception; }
        }
    }
}
