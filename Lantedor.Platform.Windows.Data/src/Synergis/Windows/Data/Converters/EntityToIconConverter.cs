namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Sentinel.Common.Enumerations.Images;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// Returns the icon corresponding to an entity.
    /// </summary>
    [ValueConversion(typeof(Guid), typeof(Image))]
    public class EntityToIconConverter : WorkspaceConverter
    {
        /// <summary>
        /// Gets or sets whether to badge the entity icon with its status indicator.
        /// </summary>
        public bool ShowStatus { get; set; }

        /// <summary>
        /// Gets or sets the default icon (icon displayed if no icon is found).
        /// </summary>
        public SmallImage DefaultIcon { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityToIconConverter"/> class.
        /// </summary>
        public EntityToIconConverter()
            : base()
        {
            // Status badging is on by default; a binding must set ShowStatus to false to get the
            // plain icon.
            ShowStatus = true;
        }

        /// <summary>
        /// Converts the source value into its associated small icon.
        /// </summary>
        /// <param name="value">The source value (entity guid).</param>
        /// <param name="typeTarget">The source type.</param>
        /// <param name="parameter">The conversion parameter.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>An <see cref="System.Windows.Media.ImageSource"/> representing the icon of the entity.</returns>
        public override object Convert(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            // Try converting the source value into an icon
            if (Proxy != null)
            {
                // Any failure in the entity lookup or image fetch falls through to the default
                // icon instead of breaking the binding.
                try
                {
                    Guid entityGuid = Guid.Empty;

                    // Convert to entity Guid
                    if (value is Guid)
                    {
                        entityGuid = (Guid)value;
                    }
                    else if (value is int)
                    {
                        // An int is treated as an entity number and resolved to its guid; negative
                        // numbers skip the lookup and end at the default icon.
                        int entityNumber = (int)value;

                        if (entityNumber >= 0)
                        {
                            IBOEntity entity;

                            // When the parameter is an EntityType, the number is looked up within
                            // that type only.
                            if (parameter is EntityType)
                            {
                                entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityNumber, (EntityType)parameter, true);
                            }
                            else
                            {
                                entity = Proxy.EntityManager.GetEntity<IBOEntity>(entityNumber, true);
                            }

                            if (entity != null)
                            {
                                entityGuid = entity.EntityGuid;
                            }
                        }
                    }

                    // Return the small icon associated with the Guid
                    if (entityGuid != Guid.Empty)
                    {
                        // Only a non-empty guid is looked up, so a Guid.Empty value or a number
                        // that found no entity reaches the default icon.
                        return EntityImage.GetSmallImage(Proxy, entityGuid, ShowStatus);
                    }

                    // Can't be found... go to default icon
                }
                catch
                {
                    // If an exception occurs, we just return the default icon
                }
            }

            // Default to the default icon if specified
            if (DefaultIcon != SmallImage.Unknown)
            {
                // Reached when Proxy is null, the value is neither Guid nor int, or the lookup
                // failed. SmallImage.Unknown turns the fallback off, and null is returned.
                return ImageProvider.GetImageSource(DefaultIcon);
            }

            // Unknown icon
            return null;
        }
    }
}
