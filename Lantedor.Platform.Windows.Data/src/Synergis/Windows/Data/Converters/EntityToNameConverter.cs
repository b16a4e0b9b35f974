namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Data;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Gets the entity name from its guid.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [ValueConversion(typeof(Guid), typeof(string))]
    public class EntityToNameConverter : WorkspaceConverter
    {
        /// <summary>
        /// Gets or sets the text to display when Guid is empty
        /// </summary>
        public string EmptyValue { get; set; }

        /// <summary>
        /// Gets or sets the text to use when the entity cannot be retrieved.
        /// </summary>
        public string InaccessibleValue { get; set; }

        /// <summary>
        /// Gets or sets whether to add the logical id of the entity to the entity name.
        /// </summary>
        public bool IncludeLogicalId { get; set; }

        /// <summary>
        /// Converts the source value (Guid) into the entity name.
        /// </summary>
        /// <param name="value">The Guid of the entity. If different than a Guid, the EmptyValue is used.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>The name of the entity appended with its logical id.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a proxy, or with a value that is not a Guid, the result is EmptyValue, the
            // same text as for Guid.Empty.
            if (Proxy != null && value is Guid)
            {
                Guid entityGuid = (Guid)value;

                if (entityGuid == Guid.Empty)
                {
                    return EmptyValue;
                }

                // A null entity gives InaccessibleValue, so "nothing selected" and "entity cannot
                // be read" show different texts.
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);

                if (entity != null)
                {
                    // Start with the full name
                    string fullName = EntityHelper.GetFullEntityName(Proxy, entity);

                    // Add the logical id of the entity
                    if (IncludeLogicalId && entity.LogicalID.HasValue)
                    {
                        // For example, "Door 1" with logical id 12 becomes "Door 1 (12)". Entities
                        // without a logical id keep the bare name.
                        fullName = fullName + " (" + entity.LogicalID.Value + ")";
                    }

                    return fullName;
                }
                else
                {
                    return InaccessibleValue;
                }
            }

            return EmptyValue;
        }
    }
}
