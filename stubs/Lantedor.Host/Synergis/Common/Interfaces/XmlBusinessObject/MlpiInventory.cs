// Stand-in for the host platform's inventory of a parking facility (mobile licence plate inventory) kept by its rule.
using System;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class MlpiInventory : Lantedor.Platform.Interfaces.LicensePlateManagement.IMlpiInventory
    {
        public short Id { get; set; }

        public string Name { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool IsPartial { get; set; }

        public InventoryStatus InventoryStatus { get; set; }

        /// <summary>The external system that took the inventory.</summary>
        public Guid ExternalSystemId { get; set; }
    }
}
