// Small replacement of the outside AMS library, holding only the members that this project calls.
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace AMS.Profile
{
    /// <summary>
    /// A profile kept in an XML file, values as text:
    /// &lt;profile&gt;&lt;section name="..."&gt;&lt;entry name="..."&gt;value&lt;/entry&gt;&lt;/section&gt;&lt;/profile&gt;.
    /// Every call reads the file, and every write saves it, so instances on one file agree.
    /// </summary>
    public class XmlFileProfile : Profile
    {
        private readonly string m_file_name;

        public XmlFileProfile(string file_name)
        {
            m_file_name = file_name;
        }

        public override object GetValue(string section, string entry)
        {
            XmlElement s = Child(Load().DocumentElement, "section", section, false);
            XmlElement e = (s == null) ? null : Child(s, "entry", entry, false);
            return (e == null) ? null : e.InnerText;
        }

        public override void SetValue(string section, string entry, object value)
        {
            XmlDocument doc = Load();
            XmlElement s = Child(doc.DocumentElement, "section", section, true);
            Child(s, "entry", entry, true).InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
            doc.Save(m_file_name);
        }

        private XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(m_file_name))
            {
                doc.Load(m_file_name);
            }
            else
            {
                doc.AppendChild(doc.CreateElement("profile"));
            }
            return doc;
        }

        /// <summary>
        /// The child element of that tag and name attribute; made when missing and create is set.
        /// </summary>
        private static XmlElement Child(XmlElement parent, string tag, string name, bool create)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == tag && element.GetAttribute("name") == name)
                {
                    return element;
                }
            }

            if (!create)
            {
                return null;
            }

            XmlElement child = parent.OwnerDocument.CreateElement(tag);
            child.SetAttribute("name", name);
            parent.AppendChild(child);
            return child;
        }
    }
}
