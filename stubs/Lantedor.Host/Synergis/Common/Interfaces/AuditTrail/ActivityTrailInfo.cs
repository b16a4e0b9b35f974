// Stand-in for the host platform's activity trail entry (who did what, from which application).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.AuditTrail
{
    public class ActivityTrailInfo
    {
        public string InitiatorEntityName { get; set; }
        public Guid InitiatorEntityId { get; set; }
        public EntityType InitiatorEntityType { get; set; }
        public string InitiatorEntityVersion { get; set; }
        public Guid Activity { get; set; }
        public string Description { get; set; }
        public EntityType ImpactedEntityType { get; set; }
        public string ImpactedEntityVersion { get; set; }
        public string Machine { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public string ApplicationVersion { get; set; }
    }
}
