/*
 * Persisted diagnostic record describing one issue on one entity, with its severity, text and
 * automatic clear mode.
 */
using System;
using Lantedor.UnitAssistant.Interface.Persistence;

namespace Lantedor.UnitAssistant.Interface.Diagnostic
{
    public class EntityDiagnostic : IPersistedModel<EntityDiagnostic>
    {
        public EntityDiagnostic(Guid id,
            string friendlyId,
            Guid entityGuid,
            EntityIssueSeverity severity,
            string message,
            string details,
            AutoClearMode autoClearMode)
        {
            Id = id;
            FriendlyId = friendlyId;
            EntityGuid = entityGuid;
            Severity = severity;
            Message = message;
            Details = details;
            AutoClearMode = autoClearMode;
        }

        private EntityDiagnostic()
        {
        }

        public Guid Id { get; set; }
        public string FriendlyId { get; set; }
        public Guid EntityGuid { get; set; }
        public EntityIssueSeverity Severity { get; set; }
        public string Message { get; set; }
        public string Details { get; set; }
        public AutoClearMode AutoClearMode { get; set; }

        /// <summary>
        /// Copies every field into a new instance; the members are strings, Guids and enums, so the
        /// copy shares no mutable state.
        /// </summary>
        public EntityDiagnostic Clone()
        {
            return new EntityDiagnostic(Id, FriendlyId, EntityGuid, Severity, Message, Details, AutoClearMode);
        }

        public bool IsSameId(EntityDiagnostic other)
        {
            // Identity uses both the entity Guid and the diagnostic Id, so equal Ids on different
            // entities count as different. Severity, text and clear mode are ignored. A null other
            // throws.
            return EntityGuid == other.EntityGuid &&
                   Id == other.Id;
        }
    }
}
