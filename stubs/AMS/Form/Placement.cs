// Small replacement of the outside AMS library, holding only the members that this project calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AMS.Form
{
    /// <summary>
    /// Keeps a form's bounds and window state in a profile section: restored when the form
    /// loads, saved when it closes. It lives on through its handlers on the form's events.
    /// </summary>
    public class Placement
    {
        private readonly System.Windows.Forms.Form m_form;
        private AMS.Profile.Profile m_profile;
        private string m_section;

        public Placement(System.Windows.Forms.Form form)
        {
            m_form = form;
            form.Load += new EventHandler(OnLoad);
            form.FormClosing += new FormClosingEventHandler(OnClosing);
        }

        public AMS.Profile.Profile Profile
        {
            set
            {
                m_profile = value;
            }
        }

        public string Section
        {
            set
            {
                m_section = value;
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Nothing is saved before the first close.
            if (!m_profile.HasEntry(m_section, "Width"))
            {
                return;
            }

            m_form.StartPosition = FormStartPosition.Manual;
            m_form.Bounds = new Rectangle(
                m_profile.GetValue(m_section, "Left", m_form.Left),
                m_profile.GetValue(m_section, "Top", m_form.Top),
                m_profile.GetValue(m_section, "Width", m_form.Width),
                m_profile.GetValue(m_section, "Height", m_form.Height));
            m_form.WindowState = (FormWindowState)m_profile.GetValue(m_section, "WindowState", (int)FormWindowState.Normal);
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            // A maximised or minimised form keeps its normal bounds in RestoreBounds; it comes
            // back maximised or normal, never minimised.
            Rectangle bounds = (m_form.WindowState == FormWindowState.Normal) ? m_form.Bounds : m_form.RestoreBounds;
            FormWindowState state = (m_form.WindowState == FormWindowState.Maximized) ? FormWindowState.Maximized : FormWindowState.Normal;
            m_profile.SetValue(m_section, "Left", bounds.Left);
            m_profile.SetValue(m_section, "Top", bounds.Top);
            m_profile.SetValue(m_section, "Width", bounds.Width);
            m_profile.SetValue(m_section, "Height", bounds.Height);
            m_profile.SetValue(m_section, "WindowState", (int)state);
        }
    }
}
