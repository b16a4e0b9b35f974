// A schedule as the example host's directory holds it: the platform's "Always" schedule, which every directory has, a
// controller coverage schedule covering the whole of every day (in the coverage XML the host's serializer reads).
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage;
using Lantedor.Sentinel.DSProxy.BO;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostScheduleEntity : HostEntity, TBOSchedule
    {
        public HostScheduleEntity() : base(EntityType.Schedule, "Always", Guids.AlwaysSchedule)
        {
        }

        public ScheduleType ScheduleType => ScheduleType.ControllerCoverageSchedule;
        public CoverageType CoverageType => CoverageType.Daily;
        public string XmlData => "<Coverage Type=\"Daily\"><Range Start=\"00:00:00\" End=\"23:59:59\" /></Coverage>";
        List<Guid> TBOEntity.DeleteDependencies => throw new NotSupportedException();
        string TBOEntity.DeleteDisplayName => throw new NotSupportedException();
        void TBOEntity.RemoveEvent2Action(int id) => throw new NotSupportedException();
    }
}
