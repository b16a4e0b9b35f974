namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    /// This class represents the Metadata criteria.
    /// </summary>
    [Serializable]
    [XmlRoot]
    public sealed class MetadataCriteria : Criteria
    {
        #region Properties

        /// <summary>
        /// Gets or sets the list of all search terms without regards of using property or not
        /// </summary>
        [XmlElement]
        public List<MetadataItem> Values { get; set; }

        #endregion

        #region Ctor

        #region Public methods

        /// <summary>
        /// Constructor
        /// </summary>
        public MetadataCriteria()
        {
            // Starts empty and never null, so callers can add terms right away. The XML serializer
            // may replace it.
            this.Values = new List<MetadataItem>();
        }

        #endregion

        #endregion
    }
}
