using System;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// Data structure representing a pair. Actually pair is the set of a pair name and a pair value
    /// </summary>
    [Serializable]
    public class xAPPairNameAndValue
    {
        /// <summary>
        /// xAP pair name
        /// </summary>
        private string m_name;

        /// <summary>
        /// xAP pair value
        /// </summary>
        private xAPPairValue m_value;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Pair name, must not be null or ""</param>
        /// <param name="value">Pair value, must not be null</param>
        public xAPPairNameAndValue(string name, xAPPairValue value)
        {
            // Checks run in this order: null name, empty name, null value, then value validity. A
            // whitespace-only name is accepted.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name.Length == 0)
            {
                throw new FormatException("Pair name cannot be zero length");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The static validity object collects the failure reason, and that reason becomes the
            // exception message.
            if (!value.IsValid(xAPSettings.sm_validity_failure))
            {
                throw new ArgumentException(xAPSettings.sm_validity_failure.GetReason("xAPPairValue invalid"));
            }
            m_name = name;
            m_value = value;
        }


        /// <summary>
        /// Pair name
        /// </summary>
        public string Name
        {
            get { return m_name; }
            // The setter does no checks, so the constructor's non-null, non-empty rule holds only
            // if callers keep it.
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Pair value
        /// </summary>
        public xAPPairValue Value
        {
            get { return m_value; }
            // Unlike the constructor, this accepts null and does not call IsValid.
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// Prints pair data structure in a very simpy string format
        /// </summary>
        public override string ToString()
        {
            // The output is name, then the separator the value supplies, then the value text. It
            // throws if Value has been set to null.
            return String.Format("{0}{1}{2}", Name, Value.Separator(), Value.ToString());
        }
    }
}
