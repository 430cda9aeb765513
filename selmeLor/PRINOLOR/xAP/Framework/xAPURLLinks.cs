using System;
using System.Diagnostics;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// Web links of xAP; programs derive from it to add their own.
    /// </summary>
    public class xAPURLLinks
    {
        public static readonly string XAP_FRAMEWORK_NET = "http://www.xapframework.example/";
        public static readonly string XAP_AUTOMATION_ORG = "http://www.xapautomation.example/";
        public static readonly string XAP_PRESENTATION = "http://www.xapautomation.example/presentation/";
        public static readonly string XAP_MAILING_LIST = "http://groups.xapautomation.example/";

        /// <summary>
        /// Opens the link in the user's browser.
        /// </summary>
        public static void OnLinkClicked(string url)
        {
            Process.Start(url);
        }
    }
}
