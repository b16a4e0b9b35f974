namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Data;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Indicates whether a guid is a valid Synergis entity guid.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [ValueConversion(typeof(Guid), typeof(bool))]
    public sealed class IsValidEntityGuidConverter : WorkspaceConverter
    {
        /// <summary>
        /// Converts the specified entity id to a boolean which indicates if the entity still exists or not.
        /// </summary>
        /// <param name="value">The Guid of the entity.</param>
        /// <param name="targetType">This parameter is ignored.</param>
        /// <param name="parameter">This parameter is ignored.</param>
        /// <param name="culture">This parameter is ignored.</param>
        /// <returns>True if the entity still exists; False otherwise.</returns>
        /// <exception cref="System.ArgumentException">If the <paramref name="value"/> is not a Guid.</exception>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a proxy nothing can be checked, so the entity is reported missing before the
            // value's type is checked.
            if (Proxy == null)
            {
                return false;
            }

            if (!(value is Guid))
            {
                // Non-Guid input, null included, throws instead of returning false, so bindings
                // must always supply a Guid.
                throw new ArgumentException("The expected value is a Guid", "value");
            }

            Guid entityGuid = (Guid)value;

            // Check the associated entity Guid
            IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);

            // Guid.Empty is not special-cased; it goes to the lookup like any other guid.
            return entity != null;
        }
    }
}
