// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): an item added to or removed from an
// audited list, stored (as XML) in AuditData.ValueEx.
using System;

namespace Lantedor.Platform.Audit
{
    [Serializable]
    public class AuditDataListItemAddition
    {
        public AuditDataListItemAddition()
        {
        }

        public AuditDataListItemAddition(Guid entityId, string itemName, ListItemAdditionType changeType)
        {
            EntityId = entityId;
            ItemName = itemName;
            ChangeType = changeType;
        }

        public Guid EntityId { get; set; }

        public string ItemName { get; set; }

        public ListItemAdditionType ChangeType { get; set; }
    }
}
