namespace PRINOLOR.xAP.Framework.Plugins
{
    /// <summary>
    ///     Display event tag with embedded literal text
    /// </summary>
    public class xAPDisplayEventTextTag : xAPDisplayEventTag
    {
        #region	VARIABLES

        private string m_text;              // The string we want to display

        #endregion

        /// <summary>
        ///     Construct a text tag
        /// </summary>
        /// <param name="text">The text to use</param>
        public xAPDisplayEventTextTag(string text)
        {
            // The text is kept exactly as given, null included.
            m_text = text;
        }

        #region	PROPERTIES


        /// <summary>
        ///    Access the text
        /// </summary>
        /// <value>The text :P</value>
        public string Text
        {
            get
            {
                return m_text;
            }

            set
            {
                m_text = value;
            }
        }

        #endregion

        #region	EXPRESSION EVALUATION

        /// <summary>
        ///    Access a string representation of text tag, this is used to achieve a 1:1 representation of the input with the output
        /// </summary>
        /// <returns>The string to use</returns>
        public override string ToString()
        {
			// No escaping or trimming is done, so the output repeats the input one to one. A null
			// text yields null.
			return m_text;
        }

        #endregion
    }
}
