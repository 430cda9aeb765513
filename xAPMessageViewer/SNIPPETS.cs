using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for SNIPPETS.
	/// </summary>
	internal class SNIPPETS
	{
		/// <summary>
		/// Holds no members and is not instantiated anywhere in this code.
		/// </summary>
		public SNIPPETS()
		{
		}
	}
}
