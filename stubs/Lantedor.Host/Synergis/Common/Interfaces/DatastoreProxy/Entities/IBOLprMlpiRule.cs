// Stand-in for the host's parking facility rule entity (mobile licence plate inventory) and its inventories.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOLprMlpiRule : IBOEntity
    {
        IList<MlpiInventory> Inventories { get; }

        IList<Lantedor.Platform.Interfaces.LicensePlateManagement.IMlpiLocation> Locations { get; }
    }
}
