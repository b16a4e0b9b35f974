// Stand-in for the host platform's maintenance mode state of an entity (on/off, end time, reason).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class EntityMaintenance
    {
        public bool IsSupported { get; set; }

        public bool CanModify { get; set; }

        public bool IsEnabled { get; private set; }

        public DateTime? EndTime { get; private set; }

        public Guid ReasonId { get; private set; }

        public string Reason { get; private set; }

        public void Enable(Guid reasonId, string reason)
        {
            IsEnabled = true;
            EndTime = null;
            ReasonId = reasonId;
            Reason = reason;
        }

        public void Enable(DateTime endTime, Guid reasonId, string reason)
        {
            Enable(reasonId, reason);
            EndTime = endTime;
        }

        public void Disable()
        {
            IsEnabled = false;
            EndTime = null;
            ReasonId = Guid.Empty;
            Reason = null;
        }
    }
}
