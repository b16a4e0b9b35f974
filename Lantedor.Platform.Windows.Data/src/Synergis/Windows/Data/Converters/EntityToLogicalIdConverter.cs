using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [ValueConversion(typeof(Guid), typeof(string))]
    public class EntityToLogicalIdConverter : WorkspaceConverter
    {

        #region IValueConverter Members


        /// <summary>
        /// Converts a source value to the specified target type.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string is returned here, never null, so text bindings do not fall back to
            // their TargetNullValue.
            if (Proxy == null || value == null)
            {

                return string.Empty;

            }

            if (value is Guid)
            {
                Guid entityGuid = (Guid)value;
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                if (entity != null)
                {

                    if (entity.LogicalID != null)
                    {
                        return entity.LogicalID.Value;
                    }

                }

                // The parameter is a fallback text used only for a Guid whose entity is missing or
                // has no logical ID. Values that are not Guids always give an empty string.
                if (parameter != null && parameter is string)
                {
                    return parameter;
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
