namespace PRINOLOR.xAP.Applications.Viewer
{
    #region Using Directives
    using System;
    using System.Reflection;
    using System.Windows.Forms;
    #endregion

    /// <summary>
    /// Column Settings.
    /// </summary>
    [Serializable]
    internal class ColumnSettings : IComparable
    {
        #region Constants
        /// <summary>
        /// Default Column size.
        /// </summary>
        public const int DEFAULT_COLUMN_WIDTH = 50;
        #endregion

        #region Member Variables
        /// <summary>
        /// Column title.
        /// </summary>
        private string m_title;

        /// <summary>
        /// Column width.
        /// </summary>
        private int m_width;

        /// <summary>
        /// Column data type.
        /// </summary>
        private string m_data_type;

        /// <summary>
        /// Column horizontal alignment.
        /// </summary>
        private HorizontalAlignment m_horiz_align;

        /// <summary>
        /// Column data provider.
        /// </summary>
        [NonSerialized]
        private IxAPViewerColumnDataProvider m_provider;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ColumnSettings class.
        /// </summary>
        public ColumnSettings()
        {
            // An empty title and data type with the default width of 50 and left alignment give a
            // blank column.
            this.Title = String.Empty;
            this.Width = DEFAULT_COLUMN_WIDTH;
            this.DataType = String.Empty;
            this.HAlign = HorizontalAlignment.Left;
        } // ColumnSettings

        /// <summary>
        /// Initializes a new instance of the ColumnSettings class.
        /// </summary>
        /// <param name="col_type">The column type.</param>
        public ColumnSettings(Type col_type)
        {
            // Attribute.GetCustomAttribute returns null when the attribute is absent, so col_type
            // must carry both ColumnTitleAttribute and ColumnHorizAlignmentAttribute, or the reads
            // below throw NullReferenceException.
            ColumnTitleAttribute col_title_attrib = (ColumnTitleAttribute)Attribute.GetCustomAttribute(col_type, typeof(ColumnTitleAttribute));
            ColumnHorizAlignmentAttribute horiz_align_attrib = (ColumnHorizAlignmentAttribute)Attribute.GetCustomAttribute(col_type, typeof(ColumnHorizAlignmentAttribute));
            this.Title = col_title_attrib.Title;
            this.Width = DEFAULT_COLUMN_WIDTH;
            // The data type is taken from the title attribute too, so equality and hashing for
            // these columns key on that title text.
            this.DataType = col_title_attrib.Title;
            this.HAlign = horiz_align_attrib.Alignment;
        } // ColumnSettings

        /// <summary>
        /// Initializes a new instance of the ColumnSettings class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="width">The width.</param>
        /// <param name="data_type">Type of the data.</param>
        /// <param name="halign">The halign.</param>
        public ColumnSettings(string title, int width, string data_type, HorizontalAlignment halign)
        {
            this.Title = title;
            this.Width = width;
            this.DataType = data_type;
            this.HAlign = halign;
        } // ColumnSettings

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="rhs">The RHS.</param>
        public ColumnSettings(ColumnSettings rhs)
        {
            // rhs.Title must not be null here. The provider is not copied, so the new instance
            // starts with a null Provider and needs one assigned before use.
            this.Title = (string)rhs.Title.Clone();
            this.Width = rhs.Width;
            this.DataType = rhs.DataType;
            this.HAlign = rhs.HAlign;
        } // ColumnSettings
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return this.m_title; }
            set { this.m_title = value; }
        } // Title
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width
        {
            get { return this.m_width; }
            set { this.m_width = value; }
        } // Width
        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public string DataType
        {
            get { return this.m_data_type; }
            set { this.m_data_type = value; }
        } // DataType
        /// <summary>
        /// Gets or sets the horiz align.
        /// </summary>
        /// <value>The horiz align.</value>
        public HorizontalAlignment HAlign
        {
            get { return this.m_horiz_align; }
            set { this.m_horiz_align = value; }
        } // HAlign
        /// <summary>
        /// Gets or sets the column data provider.
        /// </summary>
        /// <value>The column data provider.</value>
        public IxAPViewerColumnDataProvider Provider
        {
            // The provider field is marked NonSerialized, so it is null after the settings are
            // loaded back from a saved copy.
            get { return this.m_provider; }
            set { this.m_provider = value; }
        } // Provider
        #endregion

        #region Methods
        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns>
        /// A String that represents the current Object.
        /// </returns>
        public override string ToString()
        {
            // The data type, not the title, is the text shown wherever these settings are listed
            // as plain objects.
            return this.m_data_type;
        } // ToString()

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with the current Object.</param>
        /// <returns>
        /// true if the specified Object is equal to the current Object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Two settings are equal when their data types match ignoring case, whatever their
            // title, width or alignment. For example, "Source" equals "SOURCE".
            if (obj as ColumnSettings != null)
            {
                return String.Compare(this.DataType, (obj as ColumnSettings).DataType, true) == 0;
            }
            // Any other object falls back to reference equality, which is false here because obj
            // is not a ColumnSettings.
            return base.Equals(obj);
        } // Equals()

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current Object.
        /// </returns>
        public override int GetHashCode()
        {
            // This must stay case-insensitive, like Equals, so that settings which compare equal
            // also hash alike in hashed collections.
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.DataType);
        } // GetHashCode

        #endregion

        #region IComparable Members

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            if (obj as ColumnSettings != null)
            {
                ColumnSettings rhs = (obj as ColumnSettings);
                // This match is exact and case-sensitive. When the data types differ, order falls
                // back to the title, so two columns with different types but the same title still
                // compare as 0.
                if (this.DataType == rhs.DataType)
                {
                    return 0;
                }
                return String.Compare(this.Title, rhs.Title);
            }
            // A null or a non-ColumnSettings argument is rejected rather than ordered.
            throw new ArgumentException("object is not a ColumnSettings");
        } // CompareTo()

        #endregion

    } // Class ColumnSettings

} // Namespace
