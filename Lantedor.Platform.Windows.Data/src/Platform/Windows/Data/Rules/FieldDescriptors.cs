using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Platform.Windows.Data.Rules
{
    using Lantedor.Platform.Correlation.Models;
    using Lantedor.Platform.Interfaces.Rules;
    using Lantedor.Sentinel.Common.Enumerations.Images;
    using Lantedor.Sentinel.DSProxy.Helpers;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Enumerations.Correlation;
    using Lantedor.Synergis.Common.Interfaces.Correlation;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Windows.Controls;
    using System.Linq.Expressions;

    /// <summary>
    /// 
    /// </summary>
    public class CategoryFieldDescriptor : FieldDescriptor
    {
        /// <summary>
        /// The list of available categories
        /// </summary>
        public IList<string> Categories { get; }

        /// <summary>
        /// Constructor for creating a descriptor that will pop a special Category condition model
        /// </summary>
        public CategoryFieldDescriptor(string fieldName, SmallImage icon, string displayName, IList<string> categories)
            : base(fieldName, ExtendedSearchParameterType.CategoryOption, icon, displayName)
        {
            // The list is stored by reference, not copied.
            Categories = categories;
        }

        /// <summary>
        /// Constructor for creating a descriptor from a search parameter
        /// </summary>
        public CategoryFieldDescriptor(CorrelationSupportedSearchParameter term, bool prefixFieldName = true) : base(term, prefixFieldName)
        {
            // A null AdditionalMetadata depends on ParseCsvLine's handling; when parsing gives
            // null, Categories stays null.
            string[] categoriesArray = term?.AdditionalMetadata.ParseCsvLine();

            //Parse out the list of acceptable entity types
            if (categoriesArray != null)
            {
                Categories = categoriesArray;
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class EntityFieldDescriptor : FieldDescriptor
    {
        /// <summary>
        /// Entity types.
        /// </summary>
        public IEntityTypeCollectionData EntityTypes { get; }

        /// <summary>
        /// Constructor for creating a descriptor that will pop a special Entity condition model
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="icon">Field icon.</param>
        /// <param name="displayName">Field display name.</param>
        /// <param name="entityTypes">A collection of supported entity types.</param>
        public EntityFieldDescriptor(string fieldName, SmallImage icon, string displayName, IEntityTypeCollectionData entityTypes)
        : base(fieldName, ExtendedSearchParameterType.Entity, icon, displayName)
        {
            EntityTypes = entityTypes;
        }


        /// <summary>
        /// Constructor for creating a descriptor from a Correlation search parameter
        /// </summary>
        public EntityFieldDescriptor(CorrelationSupportedSearchParameter term, bool prefixFieldName = true) : base(term, prefixFieldName)
        {
            // Entries that are not integers or not defined EntityType values are dropped, and
            // duplicates keep the first position, so "1,x,1" gives one type.
            List<EntityType> acceptedEntityTypes = new List<EntityType>();
            string[] entityTypeArray = term?.AdditionalMetadata.ParseCsvLine();

            //Parse out the list of acceptable entity types
            if (entityTypeArray != null)
            {
                foreach (var stringId in entityTypeArray)
                {
                    if (int.TryParse(stringId, out int id) && Enum.IsDefined(typeof(EntityType), id))
                    {
                        EntityType type = (EntityType)id;
                        if (!acceptedEntityTypes.Contains(type))
                        {
                            acceptedEntityTypes.Add(type);
                        }
                    }
                }
            }

            //Create the entity type collection for the field
            EntityTypes = new EntityTypeCollectionData(acceptedEntityTypes);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public sealed class RegionFieldDescriptor : FieldDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegionFieldDescriptor"/> class.
        /// </summary>
        public RegionFieldDescriptor()
            : base(RegionConditionModel.RegionFieldName, ExtendedSearchParameterType.RegionOption, SmallImage.PropertyGroupByZone, TLanguage.GetString(4548))
        {
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void AddDefaultTokens()
        {
            var bmp = ImageProvider.GetImageSource(SmallImage.MapLocation);
            m_tokens.Add(new TokenItem("Location", FieldName, bmp));
        }
    }

    /// <summary>
    /// Describes the source of the event.
    /// </summary>
    public sealed class SourceFieldDescriptor : EntityFieldDescriptor
    {
        private static readonly List<EventTypeData> s_cameraEventTypes = new List<EventTypeData>();
        private static readonly List<EventTypeData> s_zoneEventTypes = new List<EventTypeData>();
        private static readonly List<EventTypeData> s_cardholderEventTypes = new List<EventTypeData>();
        private static readonly List<EventTypeData> s_userEventTypes = new List<EventTypeData>();

        /// <summary>
        /// Gets a value indicating whether this source availability is required.
        /// </summary>
        public bool IsRequired
        {
            get
            {
                // No types means no required source.
                if (EntityTypes.Count == 0)
                {
                    return false;
                }

                // Only the first type is checked, so Event anywhere but first still counts as
                // required.
                if (EntityTypes.FirstOrDefault() == EntityType.Event)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The event type lists are filled once per process; Build only reads the zone list.
        /// </summary>
        static SourceFieldDescriptor()
        {
            TEntityHelper.GetEntityTypeEvents(EntityType.CameraUnit, ref s_cameraEventTypes);
            TEntityHelper.GetEntityTypeEvents(EntityType.Zone, ref s_zoneEventTypes);
            TEntityHelper.GetEntityTypeEvents(EntityType.User, ref s_userEventTypes);
            TEntityHelper.GetEntityTypeEvents(EntityType.Cardholder, ref s_cardholderEventTypes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceFieldDescriptor" /> class.
        /// </summary>
        private SourceFieldDescriptor(IEntityTypeCollectionData entityTypes)
            : base("Source", SmallImage.SecEventSourcesTopLevel, TLanguage.GetString(4909), entityTypes)
        {
            // Source conditions default to containment and never offer the negated form.
            DefaultOperator = OperatorType.IsContainedIn;
            // This removes from the list the base constructor built.
            SupportedOperators.Remove(OperatorType.NotContainsIn);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="eventTypeData"></param>
        /// <returns></returns>
        public static SourceFieldDescriptor Build(IDatastoreProxy proxy, EventTypeData eventTypeData)
        {
            var entityTypes = new EntityTypeCollectionData();
            var rootRoleSubTypes = new List<Guid>();

            // A custom event contributes its one declared entity type, or none if no custom event
            // matches the id.
            if (eventTypeData.EventType == EventType.Custom)
            {
                EntityType? definedType = proxy.EntityManager.SystemConfiguration.CustomEvents.FirstOrDefault(e => e.EventID == eventTypeData.Type)?.SupportedEntityType;
                if (definedType != null)
                {
                    // Clear has no effect on the fresh collection; it only makes the intent
                    // explicit.
                    entityTypes.Clear();
                    entityTypes.Add(definedType.Value);
                }
            }
            else if (eventTypeData.EventType != EventType.NA)
            {
                // Get accepted types for the built-in events
                var recipients = new EntityTypeCollectionData();
                EventBuilder.GetEventEntityTypes(eventTypeData, ref recipients, ref rootRoleSubTypes);
                entityTypes.Clear();
                // Role subtypes are merged into recipients before they are copied over.
                recipients.AddRoleSubType(rootRoleSubTypes);
                entityTypes.AddRange(recipients);
            }

            // If the event type is "Zone event", the supported type will be mapped to zone but also some device (camera, door, alarm, hardware trigger, input, reader and relay)
            // To mitigate this, we force only the zone entity type to appear for this particular event type
            if (s_zoneEventTypes.Contains(eventTypeData) || eventTypeData.Type < 0)
            {
                // A custom event keeps its declared entity type beside the zone.
                if (eventTypeData.EventType != EventType.Custom)
                {
                    entityTypes.Clear();
                }
                entityTypes.Add(EntityType.Zone);
            }

            return new SourceFieldDescriptor(entityTypes);
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void AddDefaultTokens()
        {
            // These three tokens replace the base token, so Source exposes id, name and
            // description instead of the field itself.
            var bmp = ImageProvider.GetImageSource(SmallImage.DataStructureGuid);
            m_tokens.Add(new TokenItem("Source id", "Source.Id", bmp));
            bmp = ImageProvider.GetImageSource(SmallImage.SecEventSourcesTopLevel);
            m_tokens.Add(new TokenItem("Source name", "Source.Name", bmp));
            bmp = ImageProvider.GetImageSource(SmallImage.DataStructureString);
            m_tokens.Add(new TokenItem("Source description", "Source.Description", bmp));
        }
    }
}
