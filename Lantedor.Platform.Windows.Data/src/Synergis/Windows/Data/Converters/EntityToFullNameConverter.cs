using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.Converters
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [ValueConversion(typeof(Guid), typeof(string))]
    public class EntityToFullNameConverter : WorkspaceConverter
    {

        private readonly string FullNameFormat;

        public EntityToFullNameConverter()
        {
            // Resource 3602 is a composite format, with the first name as {0} and the last name as
            // {1}.
            FullNameFormat = TLanguage.GetString(3602);
        }

        #region IValueConverter Members

        /// <summary>
        /// Convert the Id of an entity to an string that represents his full name.
        /// The string is composed of two different fields for Cardholder (FirstName + LastName)
        /// </summary>
        /// <param name="value">The ID of the requested entity</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>An string that represent the entity</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws when no workspace is attached, so this converter cannot be used before the
            // workspace is set.
            Guard.NotNull(Workspace, "Workspace");

            var defaultValue = parameter as string;
            string entityName = null;

            if (value is Guid guid)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                if (entity != null)
                {
                    switch (entity.Type)
                    {
                        case EntityType.Cardholder:
                        // Visitors are also read as IBOCardholder. If the cast fails, the entity
                        // name is used instead.
                        case EntityType.Visitor:
                            var cardholder = entity as IBOCardholder;
                            // Both parts are needed, so a person with only one name shows the
                            // entity name instead.
                            if (cardholder != null && !string.IsNullOrEmpty(cardholder.FirstName) && !string.IsNullOrEmpty(cardholder.LastName))
                            {
                                entityName = string.Format(FullNameFormat, cardholder.FirstName, cardholder.LastName);
                            }
                            break;
                        case EntityType.User:
                            var user = entity as IBOUser;
                            if (user != null && !string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName))
                            {
                                entityName = string.Format(FullNameFormat, user.FirstName, user.LastName);
                            }
                            break;
                    }

                    if (string.IsNullOrEmpty(entityName))
                    {
                        entityName = entity.Name;
                    }
                }
            }

            // The string parameter is used only when the value is not a Guid or no entity is
            // found. A found entity with a null name also falls through to it.
            return entityName ?? defaultValue;
        }

        #endregion
    }
}
