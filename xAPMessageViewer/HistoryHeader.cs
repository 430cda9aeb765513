/*
 * Serializable header holding a file-type marker, the viewer's packed version and an item count,
 * with the count starting at zero.
 */
using System;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for HistoryHeader.
	/// </summary>
	[Serializable]
	internal class HistoryHeader
	{
		/// <summary>
		/// Every header is stamped with this marker, and FileTypeID exposes it.
		/// </summary>
		private const uint FILE_TYPE_ID			= 0xDEADBEEF;

		private uint m_file_type_id;
		private int m_viewer_version;

		private int m_count;

		public HistoryHeader()
		{
			m_file_type_id = FILE_TYPE_ID;

			System.Version version = null;
			System.Reflection.Assembly exe_assembly = System.Reflection.Assembly.GetEntryAssembly();
			if (null != exe_assembly)
			{
				System.Reflection.AssemblyName exe_assembly_name = exe_assembly.GetName();
				version = exe_assembly_name.Version;
			}

			if (version != null)
			{
				// One byte each, so a part above 255 cannot spill into the part above it.
				m_viewer_version = version.Major << 24;
				m_viewer_version |= (version.Minor & 0xFF) << 16;
				m_viewer_version |= (version.Build & 0xFF) << 8;
				m_viewer_version |= version.Revision & 0xFF;
			}
			else
			{
				// -1 is used when no entry assembly is available.
				m_viewer_version = -1;
			}

			m_count = 0;
		}

		public UInt32 FileTypeID
		{
			get { return m_file_type_id; }
		}

		public int Count
		{
			get { return m_count; }
			set { m_count = value; }
		}

		/// <summary>
		/// Always returns true; neither the marker nor the version is checked.
		/// </summary>
		public bool IsCompatible()
		{
			return true;
		}
	}
}
