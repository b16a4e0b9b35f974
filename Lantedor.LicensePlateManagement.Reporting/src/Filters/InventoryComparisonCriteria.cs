using System.Collections.Generic;
using System.Xml.Serialization;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// A criteria class to search for Plate read entities from the <see cref="LprSearch"/> query.
    /// </summary>
    [XmlRoot]
    public sealed class InventoryComparisonCriteria : Criteria
    {
        /// <summary>
        /// List of actions in advanced search
        /// </summary>
        public List<MlpiAction> Actions { get; }

        /// <summary>
        /// Inventory id
        /// </summary>
        [XmlAttribute]
        public short Inventory { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public InventoryComparisonCriteria()
        {
            // -1 means that no inventory is selected. The parameterless constructor is the one XML
            // deserialization uses, so a missing attribute leaves this sentinel value.
            Inventory = -1; //Unassigned is not a valid inventory id, thus we use it by default.
            // Actions has no setter, so it is allocated in both constructors to make sure it is
            // never null.
            Actions = new List<MlpiAction>();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inventory">Inventory id.</param>
        public InventoryComparisonCriteria(short inventory)
        {
            Inventory = inventory;
            Actions = new List<MlpiAction>();
        }
    }
}
