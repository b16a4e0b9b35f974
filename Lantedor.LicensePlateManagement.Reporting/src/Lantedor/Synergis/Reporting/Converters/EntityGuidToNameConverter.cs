using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Converters;

namespace Lantedor.Synergis.Reporting.Converters
{
    /// <summary>
    /// Converts the entity guid held by a report column (a Guid or its string) into the entity's full name.
    /// </summary>
    [ValueConversion(typeof(Guid), typeof(string))]
    public sealed class EntityGuidToNameConverter : FieldConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EntityGuidToNameConverter"/> class.
        /// </summary>
        /// <param name="fieldName">The column holding the entity guid.</param>
        public EntityGuidToNameConverter(string fieldName)
            : base(fieldName)
        {
        }

        /// <summary>
        /// Gives the entity's full name; the value's text when it is no guid or the entity can't be read.
        /// </summary>
        protected override object ConvertValue(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Guid entityGuid;
            if (value is Guid guid)
            {
                entityGuid = guid;
            }
            else if (!Guid.TryParse(value as string, out entityGuid))
            {
                return value == null || value is DBNull ? string.Empty : value.ToString();
            }

            if (entityGuid == Guid.Empty)
            {
                return string.Empty;
            }

            IBOEntity entity = Proxy?.EntityManager.GetEntity<IBOEntity>(entityGuid);
            return entity != null ? EntityHelper.GetFullEntityName(Proxy, entity) : entityGuid.ToString();
        }
    }
}
