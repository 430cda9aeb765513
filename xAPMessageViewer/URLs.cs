/*
 * Adds the viewer's own updates link to the links that xAPURLLinks holds.
 */
using PRINOLOR.xAP.Framework;

namespace PRINOLOR.xAP.Applications.Viewer
{
    internal class URLs : xAPURLLinks
    {
        public static readonly string APP_UPDATES = "http://www.updates.example/modules.php?name=Downloads&d_op=viewdownload&cid=4";
    }
}
