using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Lantedor.Synergis.Windows.Data.Criterias
{
    /// <summary>
    /// Represents an item in a criteria summary.
    /// </summary>
    public sealed class CriteriaSummary : IEnumerable<KeyValuePair<string, string>>
    {
        #region Properties

        /// <summary>
        /// Gets the number of items in this summary.
        /// </summary>
        public int Count
        {
            get { return m_values.Count; }
        }

        /// <summary>
        /// Gets the headers.
        /// </summary>
        public ReadOnlyCollection<string> Headers { get; private set; }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public ReadOnlyCollection<string> Values { get; private set; }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Headers and values are parallel lists: index i of one pairs with index i of the other,
        /// so both are always added together.
        /// </summary>
        private readonly List<string> m_headers = new List<string>();
        private readonly List<string> m_values = new List<string>();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CriteriaSummary"/> class.
        /// </summary>
        public CriteriaSummary()
        {
            // The read-only wrappers view the live lists, so later Add and Merge calls show
            // through Headers and Values.
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CriteriaSummary"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public CriteriaSummary(string value)
            : this(null, value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CriteriaSummary"/> class.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="value">The value.</param>
        public CriteriaSummary(string header, string value)
        {
            // A single value from CriteriaSummary(string) arrives with a null header.
            Add(header, value);
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CriteriaSummary"/> class.
        /// </summary>
        /// <param name="values">The values.</param>
        public CriteriaSummary(IEnumerable<KeyValuePair<string, string>> values)
        {
            // A pair with a null value throws partway through, after earlier pairs were added.
            foreach (KeyValuePair<string, string> item in values)
            {
                Add(item.Key, item.Value);
            }
            Init();
        }

        #endregion Constructors

        #region Methods

        #region IEnumerable<KeyValuePair<string,string>> Members

        /// <summary>
        /// Adds the specified header.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="value">The value.</param>
        public void Add(string header, string value)
        {
            if (value == null)
            {
                // Only the value is required; a header may be null.
                throw new System.ArgumentNullException("value");
            }

            m_headers.Add(header);
            m_values.Add(value);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            // Reads the live lists by index, so entries added during enumeration are included.
            for (int i = 0; i < Count; i++)
            {
                yield return new KeyValuePair<string, string>(m_headers[i], m_values[i]);
            }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Merges the specified summary.
        /// </summary>
        /// <param name="summary">The summary.</param>
        public void Merge(CriteriaSummary summary)
        {
            if (summary != null)
            {
                // The other summary's entries follow this one's in order, and duplicates are kept.
                // Add's null check is bypassed, since those values already passed it.
                m_headers.AddRange(summary.m_headers);
                m_values.AddRange(summary.m_values);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            string s;
            // The class is sealed, so the name is always CriteriaSummary. One value "x" gives
            // "CriteriaSummary: x", and three give "CriteriaSummary: 3 items".
            System.Type type = GetType();

            if (m_values.Count == 1)
            {
                s = m_values[0];
            }
            else
            {
                // Zero values also land here, as "0 items".
                s = string.Format("{0} items", Count);
            }

            return string.Format("{0}: {1}", type.Name, s);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Initializes the read only properties.
        /// </summary>
        private void Init()
        {
            Headers = new ReadOnlyCollection<string>(m_headers);
            Values = new ReadOnlyCollection<string>(m_values);
        }

        #endregion Private Methods

        #endregion Methods
    }
}
