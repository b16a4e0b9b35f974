#pragma warning disable 1591
namespace Lantedor.Platform.Maps.Helpers
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using Lantedor.Directory.Proxy.Helpers;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.Fields;

    /// <summary>
    /// Answers whether an event's source, its alarm or the alarm's attached entities touch a map,
    /// caching the attached entities for each alarm.
    /// </summary>
    internal static class MapFieldsCollectionHelper
    {
        /// <summary>
        /// Cache shared by all callers; entries stay until they are invalidated or the cache is
        /// cleared.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, HashSet<Guid>> s_alarmsAttachedEntities = new ConcurrentDictionary<Guid, HashSet<Guid>>();

        public static void ClearAlarmsAttachedEntitiesCache()
        {
            s_alarmsAttachedEntities.Clear();
        }

        public static HashSet<Guid> GetAlarmAttachedEntities(IDatastoreProxy proxy, Guid alarmId)
        {
            // Misses are not cached, so an unknown alarm is fetched again on every call and null
            // is returned.
            if (!s_alarmsAttachedEntities.TryGetValue(alarmId, out HashSet<Guid> entities))
            {
                if (proxy?.EntityManager.GetEntity<IBOAlarm>(alarmId) is IBOAlarm alarm)
                {
                    entities = new HashSet<Guid>(alarm.AttachedEntities);
                    // TryAdd keeps the first set if two threads race; the returned set can then be
                    // a separate copy that is not cached.
                    s_alarmsAttachedEntities.TryAdd(alarmId, entities);
                }
            }

            return entities;
        }

        internal static void InvalidateAlarmAttachedEntities(Guid alarmId)
        {
            // The removed set is discarded; the next lookup reloads it from the proxy.
            s_alarmsAttachedEntities.TryRemove(alarmId, out var value);
        }

        public static bool IsAttachedToAlarm(IWorkspace workspace, Guid entityId, FieldsCollection eventFields)
        {
            if (entityId == Guid.Empty)
            {
                return false;
            }

            // The alarm source counts as attached even if it is missing from the alarm's attached
            // list.
            if (eventFields.GetValueOrDefault<Guid>("AlarmSourceGuid") == entityId)
            {
                return true;
            }

            // Check if the device was attached to the alarm
            Guid alarmGuid = eventFields.GetValueOrDefault<Guid>("AlarmGuid");
            // A null workspace makes this false without a lookup.
            if (alarmGuid != Guid.Empty && entityId != Guid.Empty && workspace != null)
            {
                HashSet<Guid> attachedEntities = GetAlarmAttachedEntities(workspace.Proxy, alarmGuid);
                if (attachedEntities != null)
                {
                    return attachedEntities.Contains(entityId);
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the caller's list in place of the cache; attachedEntities must not be null when an
        /// alarm id and workspace are present.
        /// </summary>
        public static bool IsAttachedToAlarm(IWorkspace workspace, Guid entityId, FieldsCollection eventFields, IList<Guid> attachedEntities)
        {
            if (entityId == Guid.Empty)
            {
                return false;
            }

            if (eventFields.GetValueOrDefault<Guid>("AlarmSourceGuid") == entityId)
            {
                return true;
            }

            // Check if the device was attached to the alarm
            Guid alarmGuid = eventFields.GetValueOrDefault<Guid>("AlarmGuid");
            if (alarmGuid != Guid.Empty && entityId != Guid.Empty && workspace != null)
            {
                return attachedEntities.Contains(entityId);
            }

            return false;
        }

        public static bool IsSourceOf(Guid entityId, FieldsCollection eventFields)
        {
            if (entityId == Guid.Empty)
            {
                return false;
            }

            // An event without a source field yields Guid.Empty, which never equals a non-empty
            // id.
            return eventFields.GetValueOrDefault<Guid>("SourceEntityGuid").Equals(entityId);
        }

        /// <summary>
        /// Fetches the <paramref name="links"/> entity and verifies them if and entity (source or attached to the alarm) is a link.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="links">The links.</param>
        /// <returns>True if the source or alarm is a link (camera or door), false otherwise.</returns>
        public static bool IsLinkOfEntity(IWorkspace workspace, FieldsCollection fields, IReadOnlyCollection<Guid> links)
        {
            // Short-circuits, so the alarm itself is checked only when the source does not match.
            var isLink = IsLinkedToMaps(workspace, fields.GetValueOrDefault<Guid>("SourceEntityGuid"), links) ||
                            IsLinkedToMaps(workspace, fields.GetValueOrDefault<Guid>("AlarmGuid"), links);

            // Verify if entities attached to the alarm are linked
            if (!isLink)
            {
                Guid alarmGuid = fields.GetValueOrDefault<Guid>("AlarmGuid");
                // An event without an alarm looks up Guid.Empty; it misses the cache and is
                // fetched from the proxy every time.
                HashSet<Guid> attachedEntities = GetAlarmAttachedEntities(workspace.Proxy, alarmGuid);
                if (attachedEntities != null)
                {
                    // Fetches all entities before all validation are performed.
                    workspace.Proxy.PrefetchEntitiesStandard(attachedEntities, ValidFlags.ServerNameAndRegion);

                    // Stops at the first attached entity that is linked.
                    foreach (var entity in attachedEntities)
                    {
                        isLink = IsLinkedToMaps(workspace, entity, links);
                        if (isLink)
                        {
                            break;
                        }
                    }
                }
            }

            return isLink;
        }

        /// <summary>
        /// Fetches the <paramref name="entityId"/> and verifies if it is linked to any of the <paramref name="links"/>.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="links">The links.</param>
        /// <returns>True if the <paramref name="entityId"/> is a link; false otherwise.</returns>
        private static bool IsLinkedToMaps(IWorkspace workspace, Guid entityId, IReadOnlyCollection<Guid> links)
        {
            // Check if the source is linked to the map's links.
            if (workspace.Proxy.EntityManager.GetEntity<IBOEntity>(entityId) is IBOEntity boEntity)
            {
                // Fetches all entities before all validation are performed.
                workspace.Proxy.PrefetchEntitiesStandard(links, ValidFlags.Standard);

                // Holds maps taken directly from the links, plus maps that the other linked
                // entities point to.
                var maps = new List<Guid>();
                var unmappedLinks = new List<Guid>();

                // Verify which links are maps so that we do not fetch them.
                foreach (var link in links)
                {
                    // A link that is itself a map is compared directly; only other entities are
                    // resolved to their map below.
                    if (workspace.Proxy.EntityManager.GetEntity<IBOMap>(link) != null)
                    {
                        maps.Add(link);
                    }
                    else
                    {
                        unmappedLinks.Add(link);
                    }
                }

                // Verify if linked entity has link to maps since a door might link to another unmapped entity.
                if (unmappedLinks.Any())
                {
                    workspace.Proxy.PrefetchEntitiesStandard(unmappedLinks, ValidFlags.Standard);
                    foreach (var link in unmappedLinks)
                    {
                        // Links that are neither maps nor map-supporting entities are ignored.
                        if (workspace.Proxy.EntityManager.GetEntity<IBOSupportMaps>(link) is IBOSupportMaps supportMaps)
                        {
                            maps.Add(supportMaps.Map);
                        }
                    }
                }

                // True when the entity's linked maps share at least one id with the maps gathered
                // from the links.
                return boEntity.LinkedMaps.Intersect(maps).Any();
            }

            // An entity that cannot be loaded is treated as not linked.
            return false;
        }
    }
}
