/*
 * Carries a dragged checked-list item's data and its positions before and after the drag, as
 * read-only values fixed at construction, for handlers of the drag event.
 */
using System;

namespace PRINOLOR.xAP.Applications.Viewer
{
    class CheckedListItemDraggedEventArgs : EventArgs
    {
        private int m_old_position;
        private int m_new_position;
        private Object m_data;

        /// <summary>
        /// Both positions are stored as given, with no range check, and data may be null.
        /// </summary>
        public CheckedListItemDraggedEventArgs(Object data, int old, int pos)
        {
            m_data = data;
            m_old_position = old;
            m_new_position = pos;
        }

        public int OldPosition
        {
            get
            {
                return m_old_position;
            }
        }

        public int NewPosition
        {
            get
            {
                return m_new_position;
            }
        }

        public Object ItemData
        {
            get
            {
                return m_data;
            }
        }

    }
}
