namespace Lantedor.Platform.Maps.Helpers
{
    using System.Collections.Generic;
    using System.Linq;
    using Lantedor.Mapping.Interface;
    using Lantedor.Platform.Common.Core.CustomFields;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

    /// <summary>Helper class for working with custom map layer fields</summary>
    internal class CustomMapLayerFieldHelper
    {
        /// <summary>Gets the custom map layer field values.</summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns>
        ///   An empty list if map has no field;
        ///   otherwise a list of the distinct field values (may be empty).
        /// </returns>
        /// <param name="mapObjects"></param>
        public static IList<string> GetCustomMapLayerFieldValues(IDatastoreProxy proxy, IEnumerable<IMapObject> mapObjects)
        {
            // Only objects that support overriding their layer are looked up; an object without a
            // link contributes Guid.Empty, since GetValueOrDefault never throws.
            var mapObjectGuids = mapObjects.Where(obj => obj is IOverrideLayerIdSupport)
                .Select(mapObject => mapObject.Link.GetValueOrDefault());
            // Missing fields come back as null values in the lookup and are dropped here, so the
            // empty check below only counts fields that exist.
            var customFields = CustomFieldHelper.GetCustomFieldsForEntities(proxy, mapObjectGuids, "CustomMapLayer").Values.Where(field => field != null).ToList();
            // With no field there is nothing to read, so the per-object value lookups are skipped
            // entirely.
            if (!customFields.Any())
            {
                return new List<string>();
            }

            // Several objects can share a layer name, so duplicates are removed; the order of
            // first appearance is kept.
            return GetCustomFieldValues(proxy, mapObjects, customFields).Distinct().ToList();
        }

        /// <summary>Gets the custom map layer field values.</summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns>
        ///   An empty list if map has no field;
        ///   otherwise a list of the distinct field values (may be empty).
        /// </returns>
        /// <param name="mapObjects"></param>
        public static IList<string> GetCustomMapLayerFieldValues(IDatastoreProxy proxy, IEnumerable<IIdentityItem> mapObjects)
        {
            // Identity items carry their entity id directly, so no type filter is applied as for
            // map objects.
            var mapObjectGuids = mapObjects.Select(obj => obj.EntityId);
            var customFields = CustomFieldHelper.GetCustomFieldsForEntities(proxy, mapObjectGuids, "CustomMapLayer").Values.Where(field => field != null).ToList();
            if (!customFields.Any())
            {
                return new List<string>();
            }

            return GetCustomFieldValues(proxy, mapObjects, customFields).Distinct().ToList();
        }

        /// <summary>Gets the custom map layer FOV field values.</summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns>
        ///   An empty list if map has no field;
        ///   otherwise a list of the field values (may be empty).
        /// </returns>
        /// <param name="mapObjects"></param>
        public static IList<string> GetCustomMapLayerFovFieldValues(IDatastoreProxy proxy, IEnumerable<IMapObject> mapObjects)
        {
            // The FoV field is looked up once on the camera entity type, not per object, so every
            // object is read against that same field.
            var field = CustomFieldHelper.GetCustomField(proxy, EntityType.CameraUnit, "CustomMapLayer FoV");
            if (field == null)
            {
                return new List<string>();
            }

            // Unlike the layer values, FoV values are not made distinct, so one entry per object
            // with a value is returned.
            return GetCustomFieldValues(proxy, mapObjects, new List<ICustomField> { field });
        }

        /// <summary>Gets the custom map layer FOV field values.</summary>
        /// <param name="proxy">The proxy.</param>
        /// <returns>
        ///   An empty list if map has no field;
        ///   otherwise a list of the field values (may be empty).
        /// </returns>
        /// <param name="mapObjects"></param>
        public static IList<string> GetCustomMapLayerFovFieldValues(IDatastoreProxy proxy, IEnumerable<IIdentityItem> mapObjects)
        {
            // Same single camera-type field as the map object overload.
            var field = CustomFieldHelper.GetCustomField(proxy, EntityType.CameraUnit, "CustomMapLayer FoV");
            if (field == null)
            {
                return new List<string>();
            }

            // Duplicates are kept here as well, matching the map object overload.
            return GetCustomFieldValues(proxy, mapObjects, new List<ICustomField> { field });
        }

        /// <summary>Gets the custom field value.</summary>
        private static IList<string> GetCustomFieldValues(IDatastoreProxy proxy, IEnumerable<IMapObject> mapObjects, IEnumerable<ICustomField> customFields)
        {
            // Gets all custom field values
            var values = mapObjects.Select(mapObj =>
                customFields.Select(field => CustomFieldHelper.GetCustomFieldValue(proxy, field, mapObj.Link.GetValueOrDefault(), true))
                    .Where(field => field != null))
                .SelectMany(l => l).OfType<string>();
            // Non-string values were already dropped by OfType; blank or whitespace-only strings
            // are dropped here, so an object without a value adds nothing.
            return values.Where(value => !string.IsNullOrWhiteSpace(value)).ToList();
        }

        /// <summary>
        /// Mirrors the map object overload but reads each item's EntityId instead of its link.
        /// </summary>
        private static IList<string> GetCustomFieldValues(IDatastoreProxy proxy, IEnumerable<IIdentityItem> mapObjects, IEnumerable<ICustomField> customFields)
        {
            // Gets all custom field values
            var values = mapObjects.Select(mapObj =>
                customFields.Select(field => CustomFieldHelper.GetCustomFieldValue(proxy, field, mapObj.EntityId, true))
                    .Where(field => field != null))
                .SelectMany(l => l).OfType<string>();
            // Materialising here runs every datastore lookup once, instead of on each later
            // enumeration.
            return values.Where(value => !string.IsNullOrWhiteSpace(value)).ToList();
        }
    }
}
