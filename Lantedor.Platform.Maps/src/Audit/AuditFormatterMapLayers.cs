/*
 * Turns before-and-after lists of map layers into audit records and back into readable messages.
 * GetAuditData matches layers by Id and collects every layer whose IsDisplayed went from false to
 * true into one Added record and every one that went from true to false into one Removed record.
 * Each opacity change gets its own Modified record. Every record stores an
 * AuditDataListItemAddition whose ItemName is a comma-separated token string such as
 * "MapLayer,<id>,Opacity,0.5,1". Translate walks those tokens, resolves layer ids to names through
 * the workspace IMapService, and picks the message from the change type or from the presence of
 * opacity values.
 */
using Lantedor.Platform.Audit;
using Lantedor.Platform.Common;
using Lantedor.Platform.Windows.Data.Audit.Formatter;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.XmlBusinessObjects.Map;
using Lantedor.Platform.Interfaces.Maps;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lantedor.Platform.Maps.Audit
{
    /// <summary>
    /// Format map layer audits.
    /// </summary>
    public class AuditFormatterMapLayers : WorkspaceAuditFormatter
    {
        #region Public Methods

        /// <inheritdoc/>
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // Both values must enumerate LayerXml items. The method is an iterator, so this cast
            // and the comparisons below run only when the caller enumerates the result.
            var oldLayers = ((System.Collections.IEnumerable)auditDataStorage.OldValue).Cast<LayerXml>().ToList();
            var newLayers = ((System.Collections.IEnumerable)auditDataStorage.NewValue).Cast<LayerXml>().ToList();

            List<string> addedItems = new List<string>();
            List<string> removedItems = new List<string>();
            List<string> itemsModified = new List<string>();

            // Only layers present in both lists are compared; a layer found in only one list
            // produces no entry. Each matching old layer adds one token pair, so duplicate ids add
            // duplicate pairs.
            foreach (LayerXml newItem in newLayers)
            {
                addedItems.AddRange(oldLayers.Where(oldItem => oldItem.IsDisplayed == false && newItem.IsDisplayed == true && newItem.Id == oldItem.Id)
                    .Select(oldItem => "MapLayer," + newItem.Id.ToString()));

                removedItems.AddRange(oldLayers.Where(oldItem => oldItem.IsDisplayed == true && newItem.IsDisplayed == false && newItem.Id == oldItem.Id)
                    .Select(oldItem => "MapLayer," + newItem.Id.ToString()));
                foreach (LayerXml oldItem in oldLayers)
                {
                    if (oldItem.Opacity != newItem.Opacity && newItem.Id == oldItem.Id)
                    {
                        // Values are written with the invariant culture so Translate can parse
                        // them back with the same culture. For example, opacity 0.5 changed to 1
                        // gives "MapLayer,<id>,Opacity,0.5,1".
                        itemsModified.Add("MapLayer," + newItem.Id.ToString() + ",Opacity," + oldItem.Opacity.ToString(CultureInfo.InvariantCulture) + "," + newItem.Opacity.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }

            if (addedItems.Count > 0)
            {
                AuditData auditData = new AuditData(auditDataStorage.EntityId, auditAttribute.PropertyId);
                AuditDataListItemAddition auditDataListItemAddition = new AuditDataListItemAddition(auditDataStorage.EntityId, addedItems.StringJoin(","), ListItemAdditionType.Added);
                auditData.ValueEx = AuditData.Serialize(auditDataListItemAddition);
                yield return auditData;
            }

            if (removedItems.Count > 0)
            {
                AuditData auditData = new AuditData(auditDataStorage.EntityId, auditAttribute.PropertyId);
                AuditDataListItemAddition auditDataListItemAddition = new AuditDataListItemAddition(auditDataStorage.EntityId, removedItems.StringJoin(","), ListItemAdditionType.Removed);
                auditData.ValueEx = AuditData.Serialize(auditDataListItemAddition);
                yield return auditData;
            }

            if (itemsModified.Count > 0)
            {
                // Unlike additions and removals, each opacity change is yielded as a separate
                // record, so Translate sees exactly one old/new pair per record.
                foreach (var items in itemsModified)
                {
                    AuditData auditData = new AuditData(auditDataStorage.EntityId, auditAttribute.PropertyId);
                    AuditDataListItemAddition auditDataListItemAddition = null;

                    auditDataListItemAddition = new AuditDataListItemAddition(auditDataStorage.EntityId, items, ListItemAdditionType.Modified);
                    auditData.ValueEx = AuditData.Serialize(auditDataListItemAddition);
                    yield return auditData;
                }
            }
        }

        /// <inheritdoc/>
        public override AuditDataDisplay Translate(AuditData auditData, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            var auditDataItemAddition = AuditData.Deserialize<AuditDataListItemAddition>(auditData.ValueEx);
            var auditDataDisplay = new AuditDataDisplay(auditData.EntityId, auditData.PropertyId);
            string[] strItemName = auditDataItemAddition.ItemName.Split(',');
            string itemNames = string.Empty;
            string previousItem = string.Empty;
            double oldItemValue = -1;
            double newItemValue = -1;
            // previousItem holds the marker token that precedes the current one. After "MapLayer",
            // the next token is read as a layer id. After "Opacity", the marker stays set so both
            // following numbers are read, the first as the old value and the second as the new
            // one. Any other token simply becomes the new marker.
            foreach (string curItem in strItemName)
            {
                if (previousItem == "MapLayer")
                {
                    var mapService = Workspace.Services.Get<IMapService>();
                    Guid itemId = Guid.Parse(curItem);
                    // If the map service is missing or the layer no longer exists, this id adds
                    // nothing to the message.
                    var layerItem = mapService?.GetLayers().FirstOrDefault(layer => layer.Id == itemId);
                    if (layerItem != null)
                    {
                        itemNames += $"{layerItem.Name}, ";
                    }

                    previousItem = curItem;
                }
                else if (previousItem == "Opacity")
                {
                    double itemValue = double.Parse(curItem, CultureInfo.InvariantCulture);
                    if (oldItemValue == -1)
                    {
                        oldItemValue = itemValue;
                    }
                    else
                    {
                        newItemValue = itemValue;
                    }
                }
                else
                {
                    previousItem = curItem;
                }
            }

            string strMessage = string.Empty;
            // Opacity records always end with the marker still on "Opacity", so this branch
            // handles Modified records; added and removed records end on a layer id.
            if (previousItem == "Opacity")
            {
                strMessage = string.Format(TLanguage.GetString(13854, culture), oldItemValue, newItemValue);
            }
            else
            {
                strMessage = auditDataItemAddition.ChangeType == ListItemAdditionType.Added ? TLanguage.GetString(13143, culture) : TLanguage.GetString(13144, culture);
            }

            if (itemNames.Length > 0)
            {
                // The trailing ", " is trimmed before the names fill the message. When no layer
                // name was resolved, Message is left unset.
                auditDataDisplay.Message = string.Format(strMessage, itemNames.Remove(itemNames.Length - 2, 2));
            }
            return auditDataDisplay;
        }
        #endregion Public Methods
    }
}
