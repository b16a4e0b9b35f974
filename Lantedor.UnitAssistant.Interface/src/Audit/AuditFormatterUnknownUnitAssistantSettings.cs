namespace Lantedor.UnitAssistant.Interface.Audit
{
    using global::Lantedor.Platform.Audit;
    using global::Lantedor.Sentinel.Resources;

    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;


    /// <summary>
    /// This class implements the IAuditFormatter interface, allowing the Security Center to log audit messages and
    /// how changes are shown in the Audit logs, view for the <see cref="IUnitAssistantSettings"/> for unknown roles.
    /// </summary>
    internal class AuditFormatterUnknownUnitAssistantSettings : AuditFormatter
    {
        /// <summary>
        /// Gets the audit data, which represents a setting that was modified or its state changed.
        /// </summary>
        /// <param name="auditDataStorage">Object containing information of the audit we want to log.</param>
        /// <param name="auditAttribute">Describes the entity property to be logged.</param>
        /// <returns>AuditData object</returns>
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // One audit entry is produced per added, removed or changed key; an empty result means
            // nothing is logged.
            var auditDatas = new List<AuditData>();

            // A missing or non-dictionary value counts as empty, so a first save shows every key
            // as added and a cleared value shows every key as removed.
            var oldDic = auditDataStorage.OldValue as IDictionary<string, string> ?? new Dictionary<string, string>();
            var newDic = auditDataStorage.NewValue as IDictionary<string, string> ?? new Dictionary<string, string>();

            // 4 possible situations
            var addedElements = newDic.Where(e => !oldDic.ContainsKey(e.Key)).ToList();
            // Removed keys are found against the new dictionary, so a key present in both is never
            // reported as removed.
            var removedElements = oldDic.Where(e => !newDic.ContainsKey(e.Key)).ToList();
            var changedKeys = addedElements.Select(e => e.Key).ToList();
            // Keys added in this save are excluded before indexing oldDic, because oldDic[k] would
            // throw for a key it does not hold.
            var changedElementKeys = newDic.Keys.Except(changedKeys).Where(k => oldDic[k] != newDic[k]).ToList();

            // Entries are always ordered as added, then removed, then modified.
            auditDatas.AddRange(GetAddedAuditDatas(addedElements, auditDataStorage));
            auditDatas.AddRange(GetRemovedAuditDatas(removedElements, auditDataStorage));
            auditDatas.AddRange(GetModifiedAuditDatas(changedElementKeys, oldDic, newDic, auditDataStorage));


            return auditDatas;
        }


        /// <summary>
        /// Translates the specified data.
        /// </summary>
        /// <param name="data">Audit data to be translated.</param>
        /// <param name="auditAttribute">Describes the entity property to be logged.</param>
        /// <param name="culture">Culture to be used in translation (optional).</param>
        /// <returns>Translated value</returns>
        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            string auditEvent;
            // An empty old value marks an added key, since GetAddedAuditDatas stores string.Empty
            // as the old value.
            if (string.IsNullOrEmpty(data.OldValue))
            {
                // ValueEx holds the dictionary key, so an added key "Mode" with value "On" is
                // shown as "Mode - On".
                auditEvent = TLanguage.GetString(11965, culture).Format(auditAttribute.GetPropertyDescription(culture), data.ValueEx + " - " + data.NewValue);
            }
            else if (string.IsNullOrEmpty(data.NewValue))
            {
                // An empty new value marks a removed key; a key whose real value is empty is
                // reported the same way.
                auditEvent = TLanguage.GetString(11966, culture).Format(auditAttribute.GetPropertyDescription(culture), data.ValueEx + " - " + data.OldValue);
            }
            else
            {
                // For a modified key the old and new values go in as separate arguments, not
                // joined to the key as in the added and removed cases.
                auditEvent = TLanguage.GetString(11961, culture).Format(auditAttribute.GetPropertyDescription(culture), " - " + data.ValueEx , data.OldValue, data.NewValue);
            }

            return new AuditDataDisplay(data, auditEvent);
        }

        /// <summary>
        /// The key travels in ValueEx and the value in NewValue, which Translate relies on to
        /// rebuild the text.
        /// </summary>
        private IEnumerable<AuditData> GetAddedAuditDatas(IEnumerable<KeyValuePair<string, string>> addedElements, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();

            addedElements.ForEach(e =>
            {
                var auditData = new AuditData(storage.EntityId, storage.PropertyId, string.Empty, e.Value);
                auditData.ValueEx = e.Key;
                auditDatas.Add(auditData);
            });

            return auditDatas;
        }

        /// <summary>
        /// The removed value is kept as the old value with an empty new value, so Translate takes
        /// its removal branch.
        /// </summary>
        private IEnumerable<AuditData> GetRemovedAuditDatas(IEnumerable<KeyValuePair<string, string>> removedElements, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();

            removedElements.ForEach(e =>
            {
                var auditData = new AuditData(storage.EntityId, storage.PropertyId, e.Value, string.Empty);
                auditData.ValueEx = e.Key;
                auditDatas.Add(auditData);
            });

            return auditDatas;
        }


        /// <summary>
        /// Every key passed in must exist in both dictionaries, or the indexers throw
        /// KeyNotFoundException.
        /// </summary>
        private IEnumerable<AuditData> GetModifiedAuditDatas(IEnumerable<string> modifiedKeys, IDictionary<string, string> oldDic, IDictionary<string, string> newDic, AuditDataStorage storage)
        {
            var auditDatas = new List<AuditData>();

            modifiedKeys.ForEach(k =>
            {
                var auditData = new AuditData(storage.EntityId, storage.PropertyId, oldDic[k], newDic[k]);
                auditData.ValueEx = k;
                auditDatas.Add(auditData);
            });

            return auditDatas;
        }
    }
}
