using System;
using System.Globalization;
using System.Windows.Data;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    [ValueConversion(typeof(Guid), typeof(EntityType))]
    public sealed class EntityToTypeConverter : WorkspaceConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Convert guid of a BoEntity to the type.
        /// </summary>
        /// <param name="value">The guid used for retrieving BoEntity.</param>
        /// <param name="typeTarget">The type that will receive the final result of the conversion.</param>
        /// <param name="parameter">The type of the string.</param>
        /// <param name="culture">The CultureInfo that will be used in the conversion (ie. what language).  This is ignored in this converter.</param>
        /// <returns>An <see cref="EntityType"/> representing the type of the entity.</returns>
        public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            // A missing proxy or a null value gives Unknown. A non-null value that is not a Guid
            // makes the cast throw.
            if (Proxy == null || value == null)
            {
                return EntityType.Unknown;
            }

            Guid boEntityGuid = (Guid)value;
            var boEntity = Proxy.EntityManager.GetEntity<IBOEntity>(boEntityGuid);
            return boEntity != null ? boEntity.Type : EntityType.Unknown;
        }
        #endregion
    }
}
