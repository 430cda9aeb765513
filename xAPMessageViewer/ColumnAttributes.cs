/*
 * Orders grid view column settings and declares the attributes that tag event classes with column
 * metadata. COLUMN_DATA_COMPARER ranks two ColumnSettings by where they sit in the Columns list of
 * an EventsListSettings, so shown columns keep their list order. Columns absent from that list
 * fall back to ordering by title. The four attribute classes are plain holders for a flag, title,
 * measure string or alignment, each allowed once per class.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PRINOLOR.xAP.Applications.Viewer
{
    /// <summary>
    /// Internal memory-only comparer to sort grid view columns in expected display order as opposed to default alphabetical order.
    /// </summary>
    internal class COLUMN_DATA_COMPARER : IComparer
    {
        // A pointer back to main list view settings so that we can check columns shown in current list view type.
        private EventsListSettings m_view;

        /// <summary>
        /// The view may be null, in which case every column counts as unlisted and the comparison
        /// falls back to titles.
        /// </summary>
        public COLUMN_DATA_COMPARER(EventsListSettings view)
        {
            m_view = view;
        }

        private EventsListSettings GridViewData
        {
            get { return m_view; }
        }

        public int Compare(object x, object y)
        {
            // Both casts throw InvalidCastException unless the items being sorted are
            // ColumnSettings.
            ColumnSettings col_x = (ColumnSettings)x;
            ColumnSettings col_y = (ColumnSettings)y;

            int index_x = -1;
            int index_y = -1;

            if (GridViewData != null)
            {
                // IndexOf gives -1 for a column missing from the list, which the branches below
                // treat as unlisted.
                index_x = GridViewData.Columns.IndexOf(col_x);
                index_y = GridViewData.Columns.IndexOf(col_y);
            }

            // Both listed: list position decides, e.g. indexes 2 and 5 give -1, so the column at 2
            // sorts first.
            if ((index_x >= 0) && (index_y >= 0))
            {
                if (index_x < index_y) return -1;
                else if (index_x == index_y) return 0;
                else return 1;
            }
            else if ((index_x < 0) && (index_y < 0))
            {
                // Neither listed: a case-sensitive title comparison, so titles differing only in
                // case still get a fixed order.
                return String.Compare(col_x.Title, col_y.Title, false);
            }
            else if ((index_x < 0) && (index_y >= 0))
            {
                // Listed columns always sort ahead of unlisted ones, whichever side the unlisted
                // one is on.
                return 1;
            }
            else if ((index_x >= 0) && (index_y < 0))
            {
                return -1;
            }
            return 0;
        }
    }

    /// <summary>
    /// This attribute labels an event class as one that can be selected as a grid view column. If this
    /// attribute is not present the class is presumed to be unselectable and will be not added to the
    /// available columns list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class ColumnSelectableAttribute : Attribute
    {
        /// <summary>
        /// Having the attribute is enough to mark a class, and since Inherited is false, subclasses
        /// must declare it again to be selectable.
        /// </summary>
        public ColumnSelectableAttribute() { }
    }

    /// <summary>
    /// This attribute is used to label an event class with a title to be used in grid view column headings.
    /// If this is not present the default title is the event class name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class ColumnTitleAttribute : Attribute
    {
        private string m_title;

        public ColumnTitleAttribute(string title)
        {
            m_title = title;
        }

        public string Title
        {
            get { return m_title; }
        }
    }

    /// <summary>
    /// This attribute is used to label an event class with the width to be used for grid view columns.
    /// If this is not present the default value is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class ColumnWidthMeasureStringAttribute : Attribute
    {
        private string m_text;

        public ColumnWidthMeasureStringAttribute(string text)
        {
            m_text = text;
        }

        public string Text
        {
            get { return m_text; }
        }
    }

    /// <summary>
    /// This attribute is used to label an event class with the horizontal text alignment to be used for grid view columns.
    /// If not present the default value is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class ColumnHorizAlignmentAttribute : Attribute
    {
        private HorizontalAlignment m_align;

        public ColumnHorizAlignmentAttribute(HorizontalAlignment align)
        {
            m_align = align;
        }

        public HorizontalAlignment Alignment
        {
            get { return m_align; }
        }
    }
}
