// Stand-in for the host platform's typed-field helpers: the text a field's value is shown with (an entity by its
// name, a date in the current culture, anything else by its own text).
using System;
using System.Globalization;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Common.Core.TypedFields
{
    public static class TypedFieldHelper
    {
        public static string ConvertValueToString(IDatastoreProxy proxy, object value, CustomFieldType type)
        {
            if (value == null)
            {
                return string.Empty;
            }

            switch (type)
            {
                case CustomFieldType.Entity when value is Guid entityGuid:
                    return proxy?.EntityManager.GetEntity<IBOEntity>(entityGuid)?.Name ?? entityGuid.ToString();
                case CustomFieldType.Date when value is DateTime date:
                    return date.ToString("d", CultureInfo.CurrentCulture);
                case CustomFieldType.DateTime when value is DateTime dateTime:
                    return dateTime.ToString(CultureInfo.CurrentCulture);
                default:
                    return Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }
    }
}
