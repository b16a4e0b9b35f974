/*
 * Compares old and new lists of specific map configurations, matched by Id, and records which
 * layers were added, removed, or had their opacity changed. GetAuditData yields at most one
 * addition entry and one removal entry, each holding comma-joined layer titles. It also yields one
 * update entry per opacity change, encoded as "title,Opacity,old,new". Translate splits that text
 * on commas to rebuild a localized message.
 */
using Lantedor.Platform.Audit;
using Lantedor.Platform.Windows.Data.Audit.Formatter;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.XmlBusinessObjects.Map;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lantedor.Platform.Maps.Audit
{
	public class AuditFormatterSpecificMaps : WorkspaceAuditFormatter
	{
		public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
		{
			// A null stored value stays null here, and that choice selects a branch below.
			// Elements that are not SpecificMapConfigurationXml make Cast throw.
			var oldSpecificMapConfigurationXml = ((IEnumerable)auditDataStorage.OldValue)?.Cast<SpecificMapConfigurationXml>().ToList();
			var newSpecificMapConfigurationXml = ((IEnumerable)auditDataStorage.NewValue)?.Cast<SpecificMapConfigurationXml>().ToList();
			var itemAdditions = new List<string>();
			var itemRemovals = new List<string>();
			var itemsModified = new List<string>();

			// When only one side exists, every layer on that side counts as added or removed. When
			// both sides are null, nothing is yielded.
			if (oldSpecificMapConfigurationXml == null && newSpecificMapConfigurationXml != null)
			{
				itemAdditions.AddRange(newSpecificMapConfigurationXml.SelectMany(i => i.Layers).Select(i => i.Title));
			}
			else if (oldSpecificMapConfigurationXml != null && newSpecificMapConfigurationXml == null)
			{
				itemRemovals.AddRange(oldSpecificMapConfigurationXml.SelectMany(i => i.Layers).Select(i => i.Title));
			}
			else if (oldSpecificMapConfigurationXml != null && newSpecificMapConfigurationXml != null)
			{
				foreach (var newItem in newSpecificMapConfigurationXml)
				{
					if (oldSpecificMapConfigurationXml.Any(i => i.Id == newItem.Id))
					{
						var specificMapConfigurationXml = oldSpecificMapConfigurationXml.First(i => i.Id == newItem.Id);
						// For a configuration present on both sides, a layer counts as removed if
						// it is missing from the new version or went from displayed to hidden.
						// Hidden to displayed counts as added. Opacity is checked separately from
						// visibility.
						foreach (var layer in specificMapConfigurationXml.Layers)
						{
							var item = newItem.Layers.FirstOrDefault(l => l.Id == layer.Id);
							if (item == null)
							{
								itemRemovals.Add(layer.Title);
							}
							else
							{
								if (layer.IsDisplayed && !item.IsDisplayed)
								{
									itemRemovals.Add(layer.Title);
								}
								else if (!layer.IsDisplayed && item.IsDisplayed)
								{
									itemAdditions.Add(layer.Title);
								}

								if (layer.Opacity != item.Opacity)
								{
									// Invariant culture lets Translate parse the values back. For
									// example, layer "Roads" going from 0.5 to 1 is recorded as
									// "Roads,Opacity,0.5,1".
									itemsModified.Add(layer.Title + ",Opacity," + layer.Opacity.ToString(CultureInfo.InvariantCulture) + "," + item.Opacity.ToString(CultureInfo.InvariantCulture));
								}
							}
						}

						foreach (var layer in newItem.Layers)
						{
							if (specificMapConfigurationXml.Layers.FirstOrDefault(l => l.Id == layer.Id) == null)
							{
								itemAdditions.Add(layer.Title);
							}
						}
					}
					else
					{
						itemAdditions.AddRange(newItem.Layers.Select(i => i.Title));
					}
				}

				// A configuration whose Id is gone from the new list adds all of its layers as
				// removals.
				foreach (var oldItem in oldSpecificMapConfigurationXml)
				{
					if (newSpecificMapConfigurationXml.All(i => i.Id != oldItem.Id))
					{
						itemRemovals.AddRange(oldItem.Layers.Select(i => i.Title));
					}
				}
			}
			// These entries carry no old or new value; the change is kept in ValueEx as a
			// serialized AuditDataListItemAddition tagged Add, Remove or Update.
			if (itemAdditions.Count > 0)
			{
				var data = new AuditData(auditDataStorage.EntityId, auditAttribute.PropertyId, null, null);
				var layerEdited = new AuditDataListItemAddition(auditDataStorage.EntityId, string.Join(",", itemAdditions), ListItemAdditionType.Add);
				data.ValueEx = AuditData.Serialize(layerEdited);
				yield return data;
			}

			if (itemRemovals.Count > 0)
			{
				var data = new AuditData(auditDataStorage.EntityId, auditAttribute.PropertyId, null, null);
				var layerEdited = new AuditDataListItemAddition(auditDataStorage.EntityId, string.Join(",", itemRemovals), ListItemAdditionType.Remove);
				data.ValueEx = AuditData.Serialize(layerEdited);
				yield return data;
			}

			if (itemsModified.Count > 0)
			{
				foreach (string itemModified in itemsModified)
				{
					var data = new AuditData(auditDataStorage.EntityId, auditAttribute.PropertyId, null, null);
					var layerEdited = new AuditDataListItemAddition(auditDataStorage.EntityId, itemModified, ListItemAdditionType.Update);
					data.ValueEx = AuditData.Serialize(layerEdited);
					yield return data;
				}
			}
		}

		public override AuditDataDisplay Translate(AuditData data, AuditAttribute auditAttribute, CultureInfo culture = null)
		{
			var auditDataListItemAddition = AuditData.Deserialize<AuditDataListItemAddition>(data.ValueEx);
			var entityName = new AuditDataDisplay(data.EntityId, data.PropertyId);
			var names = auditDataListItemAddition.ItemName.Split(',');
			string message = string.Empty;
			string itemChanged = string.Empty;
			string changeType = string.Empty;
			// -1 means that opacity value has not been read yet.
			double oldValue = -1;
			double newValue = -1;
			// Trace of "Roads,Opacity,0.5,1": itemChanged becomes "Roads" and changeType becomes
			// "Roads", then "Opacity". After that, 0.5 is parsed into oldValue and 1 into
			// newValue.
			foreach (var name in names)
			{
				if (itemChanged == string.Empty)
				{
					itemChanged += name;
				}
				if (changeType == "Opacity")
				{
					var value = double.Parse(name, CultureInfo.InvariantCulture);
					if (oldValue == -1)
					{
						oldValue = value;
					}
					else if (newValue == -1)
					{
						newValue = value;
					}
					else
					{
						changeType = name;
					}
				}
				else
				{
					changeType = name;
				}
			}

			if (changeType == "Opacity")
			{
				message = string.Format(TLanguage.GetString(13854, culture), oldValue, newValue);
			}
			else
			{
				// For lists of titles, the whole comma-joined text becomes the message argument.
				// Any type other than Add uses string 13144.
				itemChanged = auditDataListItemAddition.ItemName;
				message = auditDataListItemAddition.ChangeType == ListItemAdditionType.Add
				? TLanguage.GetString(13143, culture)
				: TLanguage.GetString(13144, culture);
			}

			if (itemChanged.Length > 0)
			{
				entityName.Message = string.Format(message, itemChanged);
			}

			return entityName;
		}
	}
}
