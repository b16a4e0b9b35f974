// A door side of the example host's directory: the access point of an entrance reader, read by one reader device,
// with the access rules that grant it.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common.DataSet.Entity;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostAccessPointEntity : HostEntity, IBOAccessPoint
    {
        /// <summary>
        /// The device argument is the Guid of the reader that reads this side. A new random Guid is
        /// made for each access point.
        /// </summary>
        public HostAccessPointEntity(string name, Guid device) : base(EntityType.AccessPoint, name, Guid.NewGuid())
        {
            Device = device;
        }

        /// <summary>
        /// The access point type is always Door and the parent type always EntranceReader, whatever
        /// the constructor was given.
        /// </summary>
        public AccessPointType AccessPointType => AccessPointType.Door;
        public EntityType ParentAccessPointType => EntityType.EntranceReader;
        public Guid Device { get; }
        /// <summary>
        /// Rules is the single store behind both AccessPointRule and ReferringRules, so adding a
        /// rule here changes what both of them report.
        /// </summary>
        public List<HostAccessRuleEntity> Rules { get; } = new List<HostAccessRuleEntity>();
        /// <summary>
        /// AccessPointRule builds a new list on every read, holding the rules' Guids in Rules
        /// order. For example, two rules give a two-Guid list, and adding to that list does not
        /// change Rules.
        /// </summary>
        public IList<Guid> AccessPointRule => Rules.Select(r => r.EntityGuid).ToList();
        /// <summary>
        /// The dataModel argument is ignored; the method returns the live Rules list, so later
        /// changes to Rules are visible to whoever holds the result.
        /// </summary>
        public IEnumerable<IAccessRule> ReferringRules(IAccessControlDataModel dataModel) => Rules;
        /// <summary>
        /// These explicit IBOAccessPoint members, including the door, area, side and camera calls,
        /// all throw NotSupportedException when reached through the interface.
        /// </summary>
        AccessPointSide Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.AccessPointSide => throw new NotSupportedException();
        Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.Door => throw new NotSupportedException();
        Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.Area => throw new NotSupportedException();
        Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.Elevator => throw new NotSupportedException();
        Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.OutputAccessPoint => throw new NotSupportedException();
        /// <summary>The door side is in no area.</summary>
        public IList<Guid> Parents { get; } = new List<Guid>();
        /// <summary>
        /// The coverage lists throw NotSupportedException on both get and set, even though
        /// HostDoorEntity keeps lists of the same names.
        /// </summary>
        List<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.UnlockingCoverages { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        List<Guid> Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.UnlockingExceptionsCoverages { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        int Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.LogicalOrder => throw new NotSupportedException();
        Guid Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.GetParentAPG() => throw new NotSupportedException();
        Lantedor.Synergis.Common.Config.Enumerations.DeviceState Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.DeviceState => throw new NotSupportedException();
        int Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.SubType => throw new NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.AddCamera(Guid camera) => throw new NotSupportedException();
        void Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint.RemoveCamera(Guid camera) => throw new NotSupportedException();
    }
}
