/*
 * Resolves a custom field that holds an entity Guid to the entity in Proxy.EntityManager. It then
 * shows the entity's small image or its name, depending on the ConversionType fixed at
 * construction; printing always uses the name. ExtractEntity accepts a CustomFieldValueWrapper,
 * anything GetAttachedDataRow maps to a row holding the column named FieldName, or a Guid string.
 * The multi-value form takes its row from values[1] and forwards the other arguments unchanged.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Fields;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    [ValueConversion(typeof(DataRowView), typeof(object))]
    public sealed class CustomFieldEntityConverter : FieldConverter, IMultiValueConverter
    {
        public enum ConversionType
        {
            Image,
            Name
        }

        public ConversionType Type { get; private set; }

        public CustomFieldEntityConverter(string fieldName, ConversionType type) : base(fieldName)
        {
            Type = type;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var entity = ExtractEntity(value);

            if (entity != null)
            {
                return Type == ConversionType.Image ? EntityImage.GetSmallImage(Proxy, entity.EntityGuid, true) : (object)entity.Name;
            }

            return null;
        }

        public override object ConvertForPrinting(object value, DataRow row, FieldConversionSettings settings)
        {
            var entity = ExtractEntity(value);
            // Unresolved entities print as an empty string, while the display Convert returns null
            // for them.
            return entity != null ? entity.Name : string.Empty;
        }

        private IBOEntity ExtractEntity(object value)
        {
            CustomFieldValueWrapper objCustomField = null;

            if (value is CustomFieldValueWrapper wrapper)
            {
                objCustomField = wrapper;
            }
            else
            {
                var row = GetAttachedDataRow(value);
                if (row != null)
                {
                    // A row whose table has no column named FieldName yields no entity.
                    if (!row.Table.Columns.Contains(FieldName))
                    {
                        return null;
                    }

                    objCustomField = row[FieldName] as CustomFieldValueWrapper;

                    // A cell that is not a wrapper is read through its text, so a Guid stored
                    // directly or as a string both resolve; any other text ends in null.
                    if (objCustomField == null && Guid.TryParse(row[FieldName].ToString(), out Guid objGuidFieldName))
                    {
                        return Proxy.EntityManager.GetEntity<IBOEntity>(objGuidFieldName);
                    }
                }
                else if (value is string && Guid.TryParse(value.ToString(), out Guid guidValue))
                {
                    return Proxy.EntityManager.GetEntity<IBOEntity>(guidValue);
                }
            }

            if (objCustomField is { Value: not null })
            {
                // The wrapper's Value is unboxed straight to Guid, so it must hold a boxed Guid;
                // any other non-null type throws InvalidCastException.
                Guid databaseGuid = (Guid)objCustomField.Value;
                return Proxy.EntityManager.GetEntity<IBOEntity>(databaseGuid);
            }

            return null;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var row = GetAttachedDataRow(values[1]);
            return Convert(row, targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
