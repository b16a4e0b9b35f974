/*
 * Audits the list of saved map views by plugging into AuditFormatterIAuditableList. Each list item
 * is a MapViewXml; added and removed views are recorded by name, and a view counts as modified
 * only when its ViewArea differs. Translate reads the stored AuditDataListItemAddition back from
 * ValueEx and picks one localized message per change type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Common;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Audit
{
    /// <summary>
    /// Format map Presets audits.
    /// </summary>
    public class AuditFormatterMapViewPresets : AuditFormatterIAuditableList
    {
        #region Protected Methods

        /// <inheritdoc/>
        protected override AuditDataListItemAddition CreateItemListAudit(Guid entityId, IAuditableListItem listItem, ListItemAdditionType listItemAdditionType, AuditAttribute auditAttribute)
        {
            // The cast requires every list item handled by this formatter to be a MapViewXml; only
            // the view name is kept.
            MapViewXml mapView = (MapViewXml)listItem;
            return new AuditDataListItemAddition(entityId, mapView.Name, listItemAdditionType);
        }

        /// <inheritdoc/>
        protected override List<AuditData> GetItemModifications(Guid entityId, IAuditableListItem oldListItem, IAuditableListItem newListItem, AuditAttribute auditAttribute)
        {
            List<AuditData> auditDataList = new List<AuditData>();

            var oldMapView = (MapViewXml)oldListItem;
            var newMapView = (MapViewXml)newListItem;

            // Only a ViewArea difference yields a record; any other difference between the two
            // views gives an empty list.
            if (oldMapView.ViewArea != newMapView.ViewArea)
            {
                AuditData auditData = new AuditData(entityId, auditAttribute.PropertyId);
                // The record uses the new view's name, so a view whose name and area both changed
                // appears under its new name.
                AuditDataListItemAddition auditDataListItemAddition = new AuditDataListItemAddition(entityId, newMapView.Name, ListItemAdditionType.Modified);
                auditData.ValueEx = AuditData.Serialize(auditDataListItemAddition);

                auditDataList.Add(auditData);
            }

            return auditDataList;
        }

        /// <summary>
        /// Called when an item is modified.
        /// </summary>
        /// <param name="auditData">The audit data.</param>
        /// <param name="oldListItem">Old item.</param>
        /// <param name="newListItem">New item.</param>
        /// <param name="auditAttribute">Audit attribute related to the collection being handled.</param>
        protected override void ItemModified(AuditData auditData, IAuditableListItem oldListItem, IAuditableListItem newListItem, AuditAttribute auditAttribute)
        {
            #pragma warning disable CS0618
            // Overwrites ValueEx with the text of the attribute's property resource, using the
            // culture-less overload whose obsolete-member warning is suppressed around the call.
            auditData.ValueEx = TLanguage.GetString(auditAttribute.PropertyResourceId);
            #pragma warning restore
        }

        /// <inheritdoc/>
        public override AuditDataDisplay Translate(AuditData auditData, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            var auditDataItemAddition = AuditData.Deserialize<AuditDataListItemAddition>(auditData.ValueEx);
            var auditDataDisplay = new AuditDataDisplay(auditData.EntityId, auditData.PropertyId);

            // Each change type maps to its own resource, with the view name in {0}; any other
            // change type leaves Message unset.
            if (auditDataItemAddition.ChangeType == ListItemAdditionType.Added)
            {
                auditDataDisplay.Message = string.Format(TLanguage.GetString(13927, culture), auditDataItemAddition.ItemName);
            }
            else if (auditDataItemAddition.ChangeType == ListItemAdditionType.Removed)
            {
                auditDataDisplay.Message = string.Format(TLanguage.GetString(13928, culture), auditDataItemAddition.ItemName);
            }
            else if (auditDataItemAddition.ChangeType == ListItemAdditionType.Modified)
            {
                auditDataDisplay.Message = string.Format(TLanguage.GetString(13929, culture), auditDataItemAddition.ItemName);
            }

            return auditDataDisplay;
        }
        #endregion Protected Methods
    }
}
