/*
 * Holds the ordered, serialisable list of column settings for the events list view and keeps it in
 * step with the list's headers. InitialiseToDefaultView fills the list with the standard columns.
 * CreateColumns then builds one header per setting and attaches a shared data provider to each.
 * UpdateFromList records user changes to widths and order, and CreateListViewItem asks each
 * column's provider for the text of one event. Settings and headers are expected to share one
 * order, because item strings are produced in settings order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace PRINOLOR.xAP.Applications.Viewer
{
    [Serializable]
    class EventsListSettings
    {
        //--------------------------------------------------------------------------

        #region Private Members

        const int DEFAULT_NUMBER_OF_COLUMNS = 5;

        /// <summary>
        /// Order here is the order of both the header columns and the item cells.
        /// </summary>
        List<ColumnSettings> m_columns;

        #endregion

        //--------------------------------------------------------------------------

        #region Constructors

        public EventsListSettings()
        {
            m_columns = new List<ColumnSettings>();
        }

        #endregion

        //--------------------------------------------------------------------------

        #region Public Properties

        public List<ColumnSettings> Columns
        {
            get { return m_columns; }
        }

        #endregion

        //--------------------------------------------------------------------------

        #region Public Methods

        public void RemoveColumnsMatching(ColumnSettings to_remove)
        {
            // Walking backwards keeps the remaining indices valid after each RemoveAt.
            for( int column = Columns.Count - 1; column >= 0; column-- )
            {
                ColumnSettings column_set = Columns[column];

                if( column_set.CompareTo(to_remove) == 0 )
                {
                    Columns.RemoveAt(column);
                }
            }
        }

        /// <summary>
        /// Columns are appended, not replaced, so calling this on a filled list adds a second set.
        /// A name with no registered column type is skipped.
        /// </summary>
        public void InitialiseToDefaultView(EventsListView list)
        {
            Graphics grfx = list.CreateGraphics();

            if (Columns == null)
            {
                m_columns = new List<ColumnSettings>();
            }

            AddColumnNamed("Message", list, grfx);
            AddColumnNamed("Timestamp", list, grfx);
            AddColumnNamed("Source", list, grfx);
            AddColumnNamed("Class", list, grfx);
            AddColumnNamed("BSC State", list, grfx);
            AddColumnNamed("BSC Level", list, grfx);
            AddColumnNamed("Body Types", list, grfx);
            grfx.Dispose();
        }

        /// <summary>
        /// The width is the measure string's width in the list's font. A column whose measure text
        /// is as wide as a typical timestamp opens just wide enough to show one.
        /// </summary>
        private void AddColumnNamed(string name, EventsListView list, Graphics grfx)
        {
            Type col_type = ColumnClassManager.Instance.FindColumnNamed(name);

            if (col_type != null)
            {
                ColumnTitleAttribute column_title = (ColumnTitleAttribute)Attribute.GetCustomAttribute(col_type, typeof(ColumnTitleAttribute));
                ColumnWidthMeasureStringAttribute measure = (ColumnWidthMeasureStringAttribute)Attribute.GetCustomAttribute(col_type, typeof(ColumnWidthMeasureStringAttribute));
                ColumnHorizAlignmentAttribute align = (ColumnHorizAlignmentAttribute)Attribute.GetCustomAttribute(col_type, typeof(ColumnHorizAlignmentAttribute));

                int width = TextRenderer.MeasureText(measure.Text, list.Font).Width;

                // The title is passed both as the first and as the third argument. CreateColumns
                // later finds the column type again through DataType.
                ColumnSettings column_settings = new ColumnSettings(column_title.Title, width, column_title.Title, align.Alignment);
                m_columns.Add(column_settings);
            }
        }

        public void CreateColumns(EventsListView list)
        {
            try
            {
                // Existing items are cleared with the headers, because their cells would no longer
                // line up with the new columns.
                list.Columns.Clear();
                list.Items.Clear();
                list.Update();
                list.BeginUpdate();

                // A copy is walked, because a setting whose column type is no longer registered
                // gets no header and is dropped, so that item cells stay under their headers.
                foreach (ColumnSettings col_set in Columns.ToArray())
                {
                    try
                    {
                        Type column_type = ColumnClassManager.Instance.FindColumnNamed(col_set.DataType);

                        if (column_type != null)
                        {
                            ColumnHeader column = list.Columns.Add(col_set.Title, col_set.Width, col_set.HAlign);
                            column.Tag = col_set;

                            // Providers are cached by the type's full name, so every setting of
                            // one column type shares a single provider instance.
                            if (ColumnClassManager.DataProviderDictionary.ContainsKey(column_type.ToString()))
                            {
                                col_set.Provider = ColumnClassManager.DataProviderDictionary[column_type.ToString()];
                            }
                            else
                            {
                                // Creating the provider needs a public parameterless constructor.
                                // The cast fails if the type does not implement the provider
                                // interface; the catch below reports that and moves on to the next
                                // setting.
                                IxAPViewerColumnDataProvider new_data_provider = (IxAPViewerColumnDataProvider) Activator.CreateInstance(column_type);
                                ColumnClassManager.DataProviderDictionary.Add(column_type.ToString(), new_data_provider);
                                col_set.Provider = new_data_provider;
                            }
                        }
                        else
                        {
                            Columns.Remove(col_set);
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failing setting is reported and skipped, and the remaining columns are
                        // still created.
                        MessageBox.Show(list, ex.Message, xAPSettings.AppAssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            finally
            {
                // Paired with BeginUpdate so the list redraws even if a column fails.
                list.EndUpdate();
            }
        }

        public void UpdateFromList(EventsListView list)
        {
            if (list != null)
            {
                // Slots are filled by DisplayIndex, so the settings follow the order the user sees
                // after dragging headers. A header without ColumnSettings in its Tag leaves a null
                // slot.
                ColumnSettings[] columns = new ColumnSettings[list.Columns.Count];

                foreach (ColumnHeader col in list.Columns)
                {
                    ColumnSettings settings = col.Tag as ColumnSettings;

                    if (settings != null)
                    {
                        settings.Width = col.Width;
                    }

                    columns[col.DisplayIndex] = settings;
                }

                m_columns = new List<ColumnSettings>(columns);
            }
        }

        /// <summary>
        /// Returns null when there are no columns. The first string becomes the item's text and the
        /// rest its subitems. A column without a provider gets an empty cell, so the cell count
        /// always equals Columns.Count.
        /// </summary>
        public ListViewItem CreateListViewItem(IxAPEventData event_data)
        {
            ListViewItem item = null;

            if (Columns != null && Columns.Count > 0)
            {
                string[] strings = new string[Columns.Count];
                int column = 0;

                foreach (ColumnSettings col in Columns)
                {
                    IxAPViewerColumnDataProvider provider = col.Provider;

                    if (provider != null)
                    {
                        strings[column++] = provider.GetText(event_data);
                    }
                    else
                    {
                        strings[column++] = String.Empty;
                    }
                }

                item = new ListViewItem(strings);
            }

            return item;
        }

        #endregion

        //--------------------------------------------------------------------------

    }
}
