namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    /// This class represents the inventory source.
    /// </summary>
    [Serializable]
    [XmlRoot]
    public sealed class InventorySourceCriteria : Criteria
    {
        #region Properties

        /// <summary>
        /// Gets or sets the mlpi rule.
        /// </summary>
        [XmlAttribute]
        public Guid MlpiRule { get; set; }

        /// <summary>
        /// Gets or sets the inventory id.
        /// </summary>
        [XmlAttribute]
        public short Inventory { get; set; }

        /// <summary>
        /// Gets or sets the source type.
        /// </summary>
        [XmlAttribute]
        public InventorySourceType SourceType { get; set; }

        #endregion

        #region Ctor

        #region Public methods

        /// <summary>
        /// Default constructor
        /// </summary>
        public InventorySourceCriteria()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InventorySourceCriteria(Guid mlpiRule, short inventory, InventorySourceType sourceType)
        {
            // This constructor sets all three values. The parameterless one is there for XML
            // serialization.
            MlpiRule = mlpiRule;
            Inventory = inventory;
            SourceType = sourceType;
        }

        #endregion

        #endregion
    }
}
