using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// Handles a message whose header matches a table entry.
    /// </summary>
    public delegate void MessageHandlerDelegate(xAPMessage message);

    /// <summary>
    /// Handles one block of a message whose header matches a table entry.
    /// </summary>
    public delegate void MessageBlockHandlerDelegate(xAPMessage message, xAPMessageBlock block);

    /// <summary>
    /// Class used in the MessageHandlerTable
    /// </summary>
    public class MessageHandlerTableEntry
    {
        /// <summary>
        /// Part of the key. The body of the header must be empty.
        /// </summary>
        public xAPHeaderBase m_header;

        /// <summary>
        /// Handler to call if the header above is an exact match for the xAP message.
        /// </summary>
        public MessageHandlerDelegate m_handler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="header">Header part of the key. Body must be empty.</param>
        /// <param name="handler">Handler to call if the header above is a least subset of the xAP message</param>
        public MessageHandlerTableEntry(xAPHeaderBase header, MessageHandlerDelegate handler)
        {
            // The header and handler are stored exactly as given. Nothing here checks for null or
            // that the header body is empty, so callers must keep those rules themselves.
            m_header = header;
            m_handler = handler;
        }
    }

    /// <summary>
    /// Class used in the MessageBlockHandlerTable
    /// </summary>
    public class MessageBlockHandlerTableEntry
    {
        /// <summary>
        /// Part of the key. The body of the header must be empty.
        /// </summary>
        public xAPHeaderBase m_header;

        /// <summary>
        /// Handler to call if the header above is an exact match for the xAP message.
        /// </summary>
        public MessageBlockHandlerDelegate m_handler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="header">Header part of the key. Body must be empty.</param>
        /// <param name="handler">Handler to call if the header above is a least subset of the xAP message</param>
        public MessageBlockHandlerTableEntry(xAPHeaderBase header, MessageBlockHandlerDelegate handler)
        {
            // Same as MessageHandlerTableEntry: the arguments are kept unchecked, so an empty
            // header body and non-null handler are up to the caller.
            m_header = header;
            m_handler = handler;
        }
    }
}
