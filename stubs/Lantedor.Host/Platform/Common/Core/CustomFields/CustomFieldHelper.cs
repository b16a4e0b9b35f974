// Stand-in for the host platform's custom field helpers.
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Common.Core.CustomFields
{
    public static class CustomFieldHelper
    {
        /// <summary>The column of a custom field in a report: unique across entity types, as "{entity type}_{field id}".</summary>
        public static string GetCustomFieldUniqueColumnName(ICustomField customField, EntityType entityType)
            => entityType + "_" + customField.Guid.ToString("N");

        /// <summary>The custom field definition of that id, or null when the proxy has none.</summary>
        public static ICustomField GetCustomField(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, System.Guid customFieldGuid)
            => proxy?.EntityManager.GetEntity<IBOEntity>(customFieldGuid) as ICustomField;

        /// <summary>The custom fields defined for that entity type.</summary>
        public static System.Collections.Generic.IList<ICustomField> GetRelatedCustomFields(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, EntityType entityType)
            => System.Linq.Enumerable.ToList(Lantedor.Synergis.Common.BusinessObjects.CustomFieldHelper.FindCustomFields(proxy, entityType));

        /// <summary>The custom fields defined for that entity type (a field names its entity type only, not a custom type).</summary>
        public static System.Collections.Generic.IList<ICustomField> GetRelatedCustomFields(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, EntityTypeData entityTypeData)
            => GetRelatedCustomFields(proxy, entityTypeData.Type);

        /// <summary>
        /// The value as text: dates in the round-trip form, an entity by its name (its id when the proxy does not have it), other values in the invariant culture.
        /// </summary>
        public static string ConvertValueToString(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, object value, Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldType valueType)
        {
            switch (value)
            {
                case null:
                    return null;
                case System.DateTime date:
                    return date.ToString("o", System.Globalization.CultureInfo.InvariantCulture);
                case System.Guid guid when valueType == Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Entity:
                    return proxy?.EntityManager.GetEntity<IBOEntity>(guid)?.Name ?? guid.ToString();
                case System.Guid guid:
                    return guid.ToString();
                case System.IFormattable formattable:
                    return formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// The custom fields of that entity type that user may see, when <paramref name="checkUserAccess"/> is set. No per-user
        /// custom field security is kept here: every field of the type is visible to every user.
        /// </summary>
        public static System.Collections.Generic.IList<ICustomField> GetRelatedCustomFields(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, EntityType entityType, bool checkUserAccess, System.Guid userGuid)
            => GetRelatedCustomFields(proxy, entityType);

        /// <summary>The data type of the field: its built-in value type (no custom data types are kept here); null for no field.</summary>
        public static Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldTypeDescriptor GetFieldTypeDescriptor(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, ICustomField customField)
        {
            return customField == null ? null : new Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldTypeDescriptor(customField.ValueType, true, new Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldTypeValue[0]);
        }

        /// <summary>Writes the value of the custom field on the entity.</summary>
        public static void SetCustomFieldValue(System.Guid customFieldGuid, Lantedor.Sentinel.Common.Interfaces.CustomFields.CustomFieldType customFieldType, ICustomFieldEntity entity, object value)
        {
            entity.SetCustomFieldValue(customFieldGuid, value);
        }

        /// <summary>The value of the custom field on the entity; the values are held whole, so none is "light" (loaded on demand).</summary>
        public static object GetCustomFieldValue(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, ICustomField customField, ICustomFieldEntity entity, out bool isLightCustomField)
        {
            isLightCustomField = false;
            return entity.GetCustomFieldValue(customField.Guid);
        }

        /// <summary>The value of the custom field on the entity (null for no entity).</summary>
        public static object GetCustomFieldValue(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, ICustomField customField, ICustomFieldEntity entity)
            => entity?.GetCustomFieldValue(customField.Guid);

        /// <summary>The column of a custom field in a report, for the entity type of that type data.</summary>
        public static string GetCustomFieldUniqueColumnName(ICustomField customField, EntityTypeData entityTypeData)
            => GetCustomFieldUniqueColumnName(customField, entityTypeData.Type);

        /// <summary>The custom fields of the entity type of that type data that user may see (every field, as above).</summary>
        public static System.Collections.Generic.IList<ICustomField> GetRelatedCustomFields(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, EntityTypeData entityTypeData, bool checkUserAccess, System.Guid userGuid)
            => GetRelatedCustomFields(proxy, entityTypeData.Type, checkUserAccess, userGuid);

        /// <summary>The value of the custom field on the entity of that id (null when the proxy has no such entity); the two loading options of the host change nothing here.</summary>
        public static object GetCustomFieldValue(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, ICustomField customField, System.Guid entityGuid, bool useCache, bool isLightCustomField)
            => (proxy?.EntityManager.GetEntity<IBOEntity>(entityGuid) as ICustomFieldEntity)?.GetCustomFieldValue(customField.Guid);

        /// <summary>
        /// For each entity type among those entities (the entities the proxy does not have are skipped), the custom field of that
        /// name defined for the type; null when the type has none.
        /// </summary>
        public static System.Collections.Generic.IDictionary<EntityType, ICustomField> GetCustomFieldsForEntities(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, System.Collections.Generic.IEnumerable<System.Guid> entityGuids, string fieldName)
        {
            var result = new System.Collections.Generic.Dictionary<EntityType, ICustomField>();
            foreach (var entityGuid in entityGuids)
            {
                var entity = proxy?.EntityManager.GetEntity<IBOEntity>(entityGuid);
                if (entity != null && !result.ContainsKey(entity.Type))
                {
                    result[entity.Type] = GetCustomField(proxy, entity.Type, fieldName);
                }
            }
            return result;
        }

        /// <summary>The custom field of that name defined for that entity type, or null.</summary>
        public static ICustomField GetCustomField(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, EntityType entityType, string fieldName)
            => proxy == null ? null : System.Linq.Enumerable.FirstOrDefault(Lantedor.Synergis.Common.BusinessObjects.CustomFieldHelper.FindCustomFields(proxy, entityType), f => f.FieldName == fieldName);

        /// <summary>The value of the custom field on the entity of that id (null when the proxy has no such entity).</summary>
        public static object GetCustomFieldValue(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, ICustomField customField, System.Guid entityGuid, bool useCache)
            => GetCustomFieldValue(proxy, customField, entityGuid, useCache, false);

    }
}
