/*
 * Turns a recorded change of map provider, stored as two provider Guids, into an audit entry that
 * holds provider names. Translate then formats those names into a localized message. GetAuditData
 * looks both Guids up in the provider list. GetProviderList reads that list from the workspace's
 * map-management system configuration.
 */
using Lantedor.Platform.Audit;
using Lantedor.Platform.Windows.Data.Audit.Formatter;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Platform.Maps.Audit
{
	public class AuditFormatterMapProvider : WorkspaceAuditFormatter
	{
		public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
		{
			// Both stored values must be boxed Guids, or the cast throws. Because this is an
			// iterator, the throw happens when enumeration first runs, not when the method is
			// called.
			Guid oldProviderId = (Guid)auditDataStorage.OldValue;
			Guid newProviderId = (Guid)auditDataStorage.NewValue;

			XmlMapProviderConfiguration oldProvider = null;
			XmlMapProviderConfiguration newProvider = null;

			// Each lookup calls GetProviderList, so the configuration is read and deserialized
			// once for each side.
			var oldMapProvider = GetProviderList().FirstOrDefault(x => x.ProviderId == oldProviderId);
			if (oldProviderId != Guid.Empty && oldMapProvider != null)
			{
				oldProvider = oldMapProvider;
			}

			var newMapProvider = GetProviderList().FirstOrDefault(x => x.ProviderId == newProviderId);
			if (newProviderId != Guid.Empty && newMapProvider != null)
			{
				newProvider = newMapProvider;
			}

			// An empty Guid, or an id not in the list, leaves the provider null, so its name falls
			// back to localized string 570.
			string oldProviderName = oldProvider == null ? TLanguage.GetString(570) : oldProvider.Name;
			string newProviderName = newProvider == null ? TLanguage.GetString(570) : newProvider.Name;

			var data = new AuditData(auditDataStorage.EntityId, auditDataStorage.PropertyId, oldProviderName, newProviderName);
			yield return data;
		}

		public override AuditDataDisplay Translate(AuditData auditData, AuditAttribute auditAttribute, System.Globalization.CultureInfo culture = null)
		{
			return new AuditDataDisplay(auditData.EntityId, auditData.PropertyId)
			{
				Message = String.Format(TLanguage.GetString(13157, culture), auditData.OldValue, auditData.NewValue),
			};
		}

		/// <summary>
		/// Returns an empty list instead of null when the workspace, proxy, system configuration,
		/// map-management element or its deserialized form is missing, so callers can query it
		/// directly.
		/// </summary>
		private IEnumerable<XmlMapProviderConfiguration> GetProviderList()
		{
			if (Workspace?.Proxy != null)
			{
				var systemConfig = Workspace.Proxy.EntityManager.SystemConfiguration;
				if (systemConfig != null)
				{
					string mapConfig = systemConfig.GetSystemConfigElement(Synergis.Common.Enumerations.SystemConfigurationType.MapManagement, Synergis.Common.Guids.SystemConfiguration);
					if (mapConfig != null)
					{
						XmlMapManagement mapManagement = XmlMapManagement.Deserialize(mapConfig);
						if (mapManagement != null)
						{
							return mapManagement.MapProviders;
						}
					}
				}
			}
			return new List<XmlMapProviderConfiguration>();
		}
	}
}
