// Stand-in for the host platform's access point business object.
using System;
using System.Collections.Generic;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOAccessPoint : IBOEntity
    {
        AccessPointType AccessPointType { get; }
        EntityType ParentAccessPointType { get; }
        AccessPointSide AccessPointSide { get; }
        Guid Device { get; }
        Guid Door { get; }
        Guid Area { get; }
        Guid Elevator { get; }
        Guid OutputAccessPoint { get; }
        IList<Guid> Parents { get; }
        IList<Guid> AccessPointRule { get; }
        List<Guid> UnlockingCoverages { get; set; }
        List<Guid> UnlockingExceptionsCoverages { get; set; }
        int LogicalOrder { get; }
        Guid GetParentAPG();
        bool GetAllParents(ref List<Guid> parents, bool recursive);
        IEnumerable<Lantedor.Synergis.Common.DataSet.Entity.IAccessRule> ReferringRules(IAccessControlDataModel dataModel);

        Lantedor.Synergis.Common.Config.Enumerations.DeviceState DeviceState { get; }
        int SubType { get; }
        void AddCamera(Guid camera);
        void RemoveCamera(Guid camera);
    }
}
