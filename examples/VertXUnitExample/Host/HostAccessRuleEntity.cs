// An access rule of the example host's directory: it grants its members (cardholders) its access points at all times.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.DataSet.Entity;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostAccessRuleEntity : HostEntity, IBOAccessPointRule, IAccessRule
    {
        public HostAccessRuleEntity(string name) : base(EntityType.AccessRule, name, Guid.NewGuid())
        {
        }

        /// <summary>A permanent rule (a temporary one is of sub-type 1).</summary>
        public int SubType => 0;
        public Guid Schedule => Guids.AlwaysSchedule;
        public bool Positive => true;
        public DateTime StartTime => DateTime.MinValue;
        public DateTime EndTime => DateTime.MaxValue;
        public List<Guid> AccessPoints { get; } = new List<Guid>();
        public List<Guid> Members { get; } = new List<Guid>();
        IEnumerable<Guid> IAccessRule.Members => Members;
        public IList<Guid> GetRelatedAccessPoints() => AccessPoints;
    }
}
