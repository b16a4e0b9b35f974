/*
 * Read-only wrapper that exposes an MlpiInventory's id, name, dates and partial flag for display
 * and selection. Each property reads the wrapped inventory on access instead of keeping its own
 * copy.
 */
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using System;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    public sealed class InventoryItem
    {
        private readonly MlpiInventory m_inventory;

        public short Id { get { return m_inventory.Id; } }
        public string Name { get { return m_inventory.Name; } }
        public DateTime StartDate { get { return m_inventory.StartDate; } }
        public DateTime EndDate { get { return m_inventory.EndDate; } }
        public bool IsPartial { get { return m_inventory.IsPartial; } }

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="inventory">Inventory to wrap.</param>
        public InventoryItem(MlpiInventory inventory)
        {
            m_inventory = inventory;
        }
    }
}
