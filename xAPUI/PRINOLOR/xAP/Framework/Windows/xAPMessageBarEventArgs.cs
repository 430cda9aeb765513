using System;

namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// Carries the text for the message status bar; an empty string clears the bar.
    /// </summary>
    public class xAPMessageBarEventArgs : EventArgs
    {
        private string m_text;

        public xAPMessageBarEventArgs(string text)
        {
            m_text = text;
        }

        public string Text { get { return m_text; } }
    }
}
