// Stand-in for the host platform's Lantedor.Platform.Interfaces.LicensePlateManagement.IMlpiInventory (an inventory of a parking facility as the reports read it).
using System;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Platform.Interfaces.LicensePlateManagement
{
    public interface IMlpiInventory
    {
        short Id { get; }

        DateTime StartDate { get; }

        DateTime EndDate { get; }

        bool IsPartial { get; }

        InventoryStatus InventoryStatus { get; }

        Guid ExternalSystemId { get; }
    }
}
