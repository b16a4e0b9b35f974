/*
 * Audits changes to the set of available features, stored as XML on both sides, and reports only
 * availability toggles of well-known visible features. GetAuditData deserializes both XML strings
 * and hands the two feature lists to the list-auditing base. The per-item hooks then emit at most
 * one entry per feature and none for added or removed items. Translate turns an entry back into a
 * sentence using the feature ID kept in ValueEx.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lantedor.Platform.Audit;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Resources;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Platform.Windows.Data.Audit.Formatter
{
    public class FeatureAvailabilityAuditFormatter : AuditFormatterIAuditableList
    {
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            var oldList = XmlHelpers.SafeDeserialize<FeaturesXml>((string)auditDataStorage.OldValue).Features;
            var newList = XmlHelpers.SafeDeserialize<FeaturesXml>((string)auditDataStorage.NewValue).Features;

            return base.GetAuditData(new AuditDataStorage(auditDataStorage.EntityId, auditDataStorage.PropertyId, oldList, newList), auditAttribute);
        }

        protected override List<AuditData> GetItemModifications(Guid entityId, IAuditableListItem oldListItem, IAuditableListItem newListItem, AuditAttribute auditAttribute)
        {
            var oldFeature = (FeatureItem)oldListItem;
            var newFeature = (FeatureItem)newListItem;
            // Only features found in WellKnownVisibleFeatures whose IsAvailable differs are
            // audited; for example false to true gives OldValue "False", NewValue "True" and the
            // feature ID in ValueEx.
            if (FeatureGuidsHelper.WellKnownVisibleFeatures.ContainsKey(oldFeature.Id) && oldFeature.IsAvailable != newFeature.IsAvailable)
            {
                return new List<AuditData>
                {
                    new AuditData(entityId, auditAttribute.PropertyId, oldFeature.IsAvailable.ToString(), newFeature.IsAvailable.ToString())
                    {
                        ValueEx = newFeature.Id.ToString()
                    }
                };
            }

            return new List<AuditData>();
        }

        protected override AuditDataListItemAddition CreateItemListAudit(Guid entityId, IAuditableListItem listItem,
            ListItemAdditionType listItemAdditionType, AuditAttribute auditAttribute)
        {
            return null;
        }

        public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            // NewValue holds bool.ToString() output, so bool.Parse reads it back; true selects
            // resource 10312 and false selects 5890.
            int activationStatusId = bool.Parse(data.NewValue) ? 10312 : 5890;

            return new AuditDataDisplay(data.EntityId, data.PropertyId)
            {
                Message = GetFeatureName(Guid.Parse(data.ValueEx), culture) + " is now " + GetResourceString(activationStatusId, culture)
            };
        }

        private string GetFeatureName(Guid featureId, CultureInfo culture)
        {
            var isWellKnown = FeatureGuidsHelper.WellKnownVisibleFeatures.ContainsKey(featureId);
            if (isWellKnown)
            {
                return GetResourceString((FeatureGuidsHelper.WellKnownVisibleFeatures[featureId]).Name, culture);
            }
            // Unknown IDs give null, which string concatenation in Translate treats as an empty
            // name.
            return null;
        }
    }
}
