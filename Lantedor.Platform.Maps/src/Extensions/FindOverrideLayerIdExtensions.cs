using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Extensions
{
    /// <summary>
    /// Resolves the layer named by an entity's custom field into that layer's id, returning
    /// Guid.Empty whenever any step cannot be resolved.
    /// </summary>
    internal static class FindOverrideLayerIdExtensions
    {
        /// <summary>
        /// Determines whether the given IMapObject supports layer override using a custom field.
        /// </summary>
        /// <param name="mapObject">The map object to check.</param>
        /// <param name="proxy">The datastore proxy used to retrieve entities.</param>
        /// <param name="layerManager">The layer manager used to find matching layers.</param>
        /// <param name="customFieldMap">The custom field mapping for entity types.</param>
        /// <returns>The override layer ID, or <see cref="Guid.Empty"/> if not applicable.</returns>
        public static Guid FindOverrideLayerId(
            this Lantedor.Platform.Interfaces.Maps.IMapObject mapObject,
            IDatastoreProxy proxy,
            IMapLayerManager layerManager,
            IDictionary<EntityType, ICustomField> customFieldMap)
        {
            // Missing dependencies give Guid.Empty instead of throwing, so callers can treat every
            // failure the same way.
            if (proxy == null || layerManager == null || customFieldMap == null)
            {
                return Guid.Empty;
            }

            // Only objects that opt in through IOverrideLayerIdSupport may be moved to another
            // layer.
            if (mapObject is not IOverrideLayerIdSupport)
            {
                return Guid.Empty;
            }

            // A null or empty link means no entity backs the object, so there is no custom field
            // to read.
            var entityId = mapObject.Link ?? Guid.Empty;
            if (entityId == Guid.Empty)
            {
                return Guid.Empty;
            }

            var entityType = GetEntityType(proxy, entityId);
            if (entityType == EntityType.None)
            {
                return Guid.Empty;
            }

            // Entity types with no configured field, or a null entry for the type, get no
            // override.
            if (!customFieldMap.ContainsKey(entityType))
            {
                return Guid.Empty;
            }

            var customField = customFieldMap[entityType];

            if (customField == null)
            {
                return Guid.Empty;
            }

            // A value that is not a string, including null, cannot name a layer.
            var mapLayerName = CustomFieldHelper.GetCustomFieldValue(proxy, customField, entityId, false);

            if (mapLayerName is not string layerName)
            {
                return Guid.Empty;
            }

            // The first layer whose display name matches exactly is used, and an unmatched name
            // yields Guid.Empty.
            var layer = layerManager.Layers.FirstOrDefault(layer => layer.DisplayName == layerName);

            return layer?.Id ?? Guid.Empty;
        }

      /// <summary>
        /// Determines whether the given IMapObjectView supports layer override using a custom field.
        /// </summary>
        /// <param name="view">The view of the map object to check.</param>
        /// <param name="proxy">The datastore proxy used to retrieve entities.</param>
        /// <param name="layerManager">The layer manager used to find matching layers.</param>
        /// <param name="customFieldMap">The custom field mapping for entity types.</param>
        /// <returns>The override layer ID, or <see cref="Guid.Empty"/> if not applicable.</returns>
        public static Guid FindOverrideLayerId(
            this IMapObjectView view,
            IDatastoreProxy proxy,
            IMapLayerManager layerManager,
            IDictionary<EntityType, ICustomField> customFieldMap)
        {
            // Mirrors the map object overload, except that the entity id comes from the view's
            // identity.
            if (proxy == null || layerManager == null || customFieldMap == null)
            {
                return Guid.Empty;
            }

            if (view is not IOverrideLayerIdSupport)
            {
                return Guid.Empty;
            }

            var entityId = GetEntityId(view);
            if (entityId == Guid.Empty)
            {
                return Guid.Empty;
            }

            var entityType = GetEntityType(proxy, entityId);
            if (entityType == EntityType.None)
            {
                return Guid.Empty;
            }

            if (!customFieldMap.ContainsKey(entityType))
            {
                return Guid.Empty;
            }

            var customField = customFieldMap[entityType];

            if (customField == null)
            {
                return Guid.Empty;
            }

            var mapLayerName = CustomFieldHelper.GetCustomFieldValue(proxy, customField, entityId, false);

            if (mapLayerName is not string layerName)
            {
                return Guid.Empty;
            }

            // The Layers collection is null-checked here, unlike in the map object overload.
            return layerManager.Layers?.FirstOrDefault(layer => layer.DisplayName == layerName)?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Returns EntityType.None when the id is empty or the proxy does not return the entity.
        /// </summary>
        private static EntityType GetEntityType(IDatastoreProxy proxy,
                                                Guid entityId)
        {
            if (proxy == null || entityId == Guid.Empty)
            {
                return EntityType.None;
            }

            var entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity == null)
            {
                return EntityType.None;
            }

            return entity.Type;
        }

        /// <summary>
        /// Views that are not identity items have no entity, which callers treat as no override.
        /// </summary>
        private static Guid GetEntityId(IMapObjectView view)
        {
            var identityItem = view as IIdentityItem;

            if (identityItem == null)
            {
                return Guid.Empty;
            }

            return identityItem.EntityId;
        }

    }
}
