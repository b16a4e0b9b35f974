// Stand-in for the host platform's audit library (Lantedor.Platform.Audit): base formatter of an audited list of
// IAuditableListItem. Items are matched by Key: a new key is an addition, a missing key a removal, and a kept key is
// compared property by property (the properties that carry an audit attribute).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Audit
{
    public abstract class AuditFormatterIAuditableList : AuditFormatter
    {
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            var oldItems = Items(auditDataStorage.OldValue);
            var newItems = Items(auditDataStorage.NewValue);

            foreach (var added in newItems.Where(item => !oldItems.ContainsKey(item.Key)))
            {
                yield return ListItemAudit(auditDataStorage, added.Value, ListItemAdditionType.Add, auditAttribute);
            }

            foreach (var removed in oldItems.Where(item => !newItems.ContainsKey(item.Key)))
            {
                yield return ListItemAudit(auditDataStorage, removed.Value, ListItemAdditionType.Remove, auditAttribute);
            }

            foreach (var kept in newItems.Where(item => oldItems.ContainsKey(item.Key)))
            {
                IAuditableListItem oldItem = oldItems[kept.Key];
                foreach (AuditData modification in GetItemModifications(auditDataStorage.EntityId, oldItem, kept.Value, auditAttribute))
                {
                    ItemModified(modification, oldItem, kept.Value, auditAttribute);
                    yield return modification;
                }
            }
        }

        /// <summary>The addition or removal stored in an entry's ValueEx; ChangeType None for any other entry.</summary>
        protected AuditDataListItemAddition GetListItemAddition(AuditData data)
        {
            if (!string.IsNullOrEmpty(data.ValueEx) && data.ValueEx.StartsWith("<" + nameof(AuditDataListItemAddition), StringComparison.Ordinal))
            {
                return AuditData.Deserialize<AuditDataListItemAddition>(data.ValueEx);
            }
            return new AuditDataListItemAddition();
        }

        protected abstract AuditDataListItemAddition CreateItemListAudit(Guid entityId, IAuditableListItem listItem, ListItemAdditionType listItemAdditionType, AuditAttribute auditAttribute);

        /// <summary>One entry per audited property of the item whose value changed.</summary>
        protected virtual List<AuditData> GetItemModifications(Guid entityId, IAuditableListItem oldListItem, IAuditableListItem newListItem, AuditAttribute auditAttribute)
        {
            var modifications = new List<AuditData>();
            foreach (PropertyInfo property in newListItem.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                var propertyAttribute = property.GetCustomAttribute<AuditAttribute>();
                if (propertyAttribute == null)
                {
                    continue;
                }

                var storage = new AuditDataStorage(entityId, propertyAttribute.PropertyId, property.GetValue(oldListItem), property.GetValue(newListItem));
                AuditFormatter formatter = (propertyAttribute as CustomAuditAttribute)?.CreateFormatter();
                modifications.AddRange(formatter != null
                    ? formatter.GetAuditData(storage, propertyAttribute)
                    : base.GetAuditData(storage, propertyAttribute));
            }
            return modifications;
        }

        /// <summary>Called for each entry of a kept item; lets the formatter complete the entry.</summary>
        protected virtual void ItemModified(AuditData auditData, IAuditableListItem oldListItem, IAuditableListItem newListItem, AuditAttribute auditAttribute)
        {
        }

        private AuditData ListItemAudit(AuditDataStorage storage, IAuditableListItem item, ListItemAdditionType type, AuditAttribute auditAttribute)
            => new AuditData(storage.EntityId, storage.PropertyId, string.Empty, string.Empty)
            {
                ValueEx = AuditData.Serialize(CreateItemListAudit(storage.EntityId, item, type, auditAttribute))
            };

        private static Dictionary<string, IAuditableListItem> Items(object list)
            => (list as IEnumerable)?.OfType<IAuditableListItem>().ToDictionary(item => item.Key)
               ?? new Dictionary<string, IAuditableListItem>();
    }
}
