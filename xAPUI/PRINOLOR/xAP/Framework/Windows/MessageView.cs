using System;
using System.Drawing;
using System.Windows.Forms;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Windows
{
    /// <summary>
    /// A window showing the full text of one event: the wire text for a message, otherwise the
    /// text of the event's data. While pinned, the events list passes it each new selection.
    /// </summary>
    public class MessageView : Form
    {
        private TextBox m_text;
        private CheckBox m_pin;

        public MessageView(xAPMessageNode node)
        {
            m_text = new TextBox();
            m_text.Multiline = true;
            m_text.ReadOnly = true;
            m_text.WordWrap = false;
            m_text.ScrollBars = ScrollBars.Both;
            m_text.Font = new Font(FontFamily.GenericMonospace, 9F);
            m_text.Dock = DockStyle.Fill;

            m_pin = new CheckBox();
            m_pin.Text = "Pin: follow the selected message";
            m_pin.Dock = DockStyle.Bottom;

            Text = "xAP Message";
            ClientSize = new Size(420, 360);
            Controls.Add(m_text);
            Controls.Add(m_pin);

            ShowMessage(node);
        }

        public bool IsPinned
        {
            get { return m_pin.Checked; }
        }

        /// <summary>
        /// A null node (an event that is not a message node) clears the text.
        /// </summary>
        public void ShowMessage(xAPMessageNode node)
        {
            string text = string.Empty;
            if (node != null)
            {
                xAPMessage msg = node.Data as xAPMessage;
                text = (msg != null) ? msg.Raw.Text : node.Data.ToString();
            }
            // The wire text uses LF line ends; a multiline TextBox breaks lines at CR LF.
            m_text.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
