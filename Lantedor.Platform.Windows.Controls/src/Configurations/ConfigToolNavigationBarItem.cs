/*
 * A WPF navigation bar entry for a configuration tool, built from a single entity type, a sub task
 * with its entity types, roles and views, an entity type with explicit views, a parent sub task
 * with child items, or a custom task item. Every public constructor first runs the private
 * constructor, which bases the item's style on the application's NavigationBarItem style. Each
 * constructor then fills the header and image from enumeration attributes and localized strings.
 * Callers read DefaultViewType and PartitionViewType to choose browser views, and
 * SupportsPartitions from them.
 */
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Configuration tool item (either neighbourhood link or sub task)
    /// </summary>
    public sealed class ConfigToolNavigationBarItem : NavigationBarItem
    {

        public Type DefaultViewType { get; private set; }

        public IEntityTypeCollection EntityTypes { get { return m_entityTypes; } }

        public Type PartitionViewType { get; private set; }

        public IList<Guid> Roles { get { return m_roles; } }

        /// <summary>
        /// Only the parent sub task constructor assigns this, so it is null for every other kind of
        /// item.
        /// </summary>
        public IEnumerable<NavigationBarItem> SubItems { get; private set; }

        /// <summary>
        /// The subtask that this neighbourhood link corresponds to, null for the ability type neighbourhood links
        /// </summary>
        public object SubTask { get; private set; }

        public bool SupportsPartitions
        {
            // True when either view type is EntityBrowserPartitionView or derives from it;
            // IsSubclassOf is false for the type itself, hence the separate equality checks. A
            // parent sub task item has both view types null, so it reports false.
            get { return DefaultViewType != null && (DefaultViewType.IsSubclassOf(typeof(EntityBrowserPartitionView)) || DefaultViewType == typeof(EntityBrowserPartitionView)) || PartitionViewType != null && (PartitionViewType.IsSubclassOf(typeof(EntityBrowserPartitionView)) || PartitionViewType == typeof(EntityBrowserPartitionView)); }
        }

        static ConfigToolNavigationBarItem()
        {
            // Makes WPF look up a theme style keyed by this type rather than inheriting the base
            // item's default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ConfigToolNavigationBarItem), new FrameworkPropertyMetadata(typeof(ConfigToolNavigationBarItem)));
        }

        /// <summary>
        /// Ability type constructor
        /// </summary>
        public ConfigToolNavigationBarItem(EntityType entityType) 
            : this()
        {
            Content = entityType;
            m_entityTypes.Add(entityType);
            // The entity type value itself serves as the sub task, boxed into the object property.
            SubTask = entityType;

            EntityTypeDefinition entityTypeDefinition = GlobalTypes.GetEntityDefinition(entityType);
            if (entityTypeDefinition != null)
            {
                // When no definition exists the header stays unset, though Content still holds the
                // entity type.
                Header = TLanguage.GetString(entityTypeDefinition.PluralNameUpperCaseResourceID);
            }
            EnumerationAttribute attrib = entityType.GetEnumerationAttribute();
            if (attrib != null)
            {
                Image = ImageProvider.GetImageSource(attrib.SmallImage);
            }


            // Picks the browser view per entity type; Area also browses doors and cameras, so its
            // collection ends up with three entries.
            switch (entityType)
            {
                case EntityType.GPReader:
                case EntityType.ELock:
                    {
                        DefaultViewType = typeof(EntityBrowserVirtualView);
                        break;
                    }
                case EntityType.Area:
                    {
                        DefaultViewType = typeof(EntityBrowserActionPlanView);
                        m_entityTypes.Add(EntityType.Door);
                        m_entityTypes.Add(EntityType.Camera);
                        break;
                    }
                case EntityType.ScheduledTask:
                    {
                        DefaultViewType = typeof(EntityBrowserScheduledTasksView);
                        PartitionViewType = typeof(EntityBrowserScheduledTasksPartitionMembersView);
                        // Returning here skips the shared assignment below, so scheduled tasks
                        // keep their own partition members view.
                        return;
                    }
                default:
                    {
                        DefaultViewType = typeof(EntityBrowserFlatView);
                        break;
                    }
            }

            // Reached by every branch except ScheduledTask, which gives them all the generic
            // partition members view.
            PartitionViewType = typeof(EntityBrowserPartitionMembersView);
        }

        /// <summary>
        /// Sub task constructor
        /// </summary>
        public ConfigToolNavigationBarItem(IEnumerable<EntityType> entityTypes, IEnumerable<Guid> roleTypes, Type defaultViewType, Type partitionViewType, SubTask subTask)
            : this()
        {
            m_entityTypes.AddRange(entityTypes);
            m_roles.AddRange(roleTypes);
            // Header and image come from the sub task's attribute; without one both stay unset,
            // and Content is never set by this constructor.
            EnumerationAttribute attrib = subTask.GetEnumerationAttribute();
            if (attrib != null)
            {
                Header = TLanguage.GetString(attrib.ResourceId);
                Image = ImageProvider.GetImageSource(attrib.SmallImage);
            }

            DefaultViewType = defaultViewType;
            PartitionViewType = partitionViewType;
            SubTask = subTask;
        }
        /// <summary>
        /// Unlike the sub task constructor, the header comes from the entity definition's plural
        /// upper-case name and the image from the entity type's attribute, while SubTask holds the
        /// entity type.
        /// </summary>
        public ConfigToolNavigationBarItem(IEnumerable<EntityType> entityTypes, IEnumerable<Guid> roles, Type defaultViewType, Type partitionViewType, EntityType entityType)
            : this()
        {
            m_entityTypes.AddRange(entityTypes);
            m_roles.AddRange(roles);
            EntityTypeDefinition entityTypeDefinition = GlobalTypes.GetEntityDefinition(entityType);
            if (entityTypeDefinition != null)
            {
                Header = TLanguage.GetString(entityTypeDefinition.PluralNameUpperCaseResourceID);
            }
            EnumerationAttribute attrib = entityType.GetEnumerationAttribute();
            if (attrib != null)
            {
                Image = ImageProvider.GetImageSource(attrib.SmallImage);
            }

            DefaultViewType = defaultViewType;
            PartitionViewType = partitionViewType;
            SubTask = entityType;
        }

        /// <summary>
        /// Same as the sub task constructor but takes no roles, so Roles stays empty.
        /// </summary>
        public ConfigToolNavigationBarItem(IEnumerable<EntityType> entityTypes, Type defaultViewType, Type partitionViewType, SubTask subTask)
            : this()
        {
            SubTask = subTask;
            DefaultViewType = defaultViewType;
            PartitionViewType = partitionViewType;
            m_entityTypes.AddRange(entityTypes);

            EnumerationAttribute attrib = subTask.GetEnumerationAttribute();
            if (attrib != null)
            {
                Header = TLanguage.GetString(attrib.ResourceId);
                Image = ImageProvider.GetImageSource(attrib.SmallImage);
            }
        }

        /// <summary>
        /// A grouping item that takes no entity types and no views, so EntityTypes is empty and
        /// SupportsPartitions is false.
        /// </summary>
        public ConfigToolNavigationBarItem(SubTask subTask, IEnumerable<NavigationBarItem> subItems)
            : this()
        {
            Content = subTask;
            SubTask = subTask;
            EnumerationAttribute attrib = subTask.GetEnumerationAttribute();
            if (attrib != null)
            {
                Header = TLanguage.GetString(attrib.ResourceId);
                Image = ImageProvider.GetImageSource(attrib.SmallImage);
            }
            SubItems = subItems;
        }

         /// <summary>
         /// For a custom item the image is chosen by precedence: shape, then large, medium and
         /// finally small image, taking the first that is not Undefined.
         /// </summary>
         public ConfigToolNavigationBarItem(TaskCustomItem customItem)
            : this()
        {
            Content = customItem;
            SubTask = customItem;
            EnumerationAttribute attrib = customItem.GetEnumerationAttribute();
            if (attrib != null)
            {
                Header = TLanguage.GetString(attrib.ResourceId);
                if(attrib.Shape != Lantedor.Sentinel.Common.Enumerations.Images.Shape.Undefined) {
                    // The shape is drawn as a light gray filled geometry and wrapped in a
                    // DrawingImage to serve as an image source.
                    GeometryDrawing geoDraw = new GeometryDrawing() { Brush = System.Windows.Media.Brushes.LightGray, Geometry = Lantedor.Platform.Resources.ShapeProvider.GetGeometry(attrib.Shape) };
                    Image = new DrawingImage(geoDraw);
                }
                else if(attrib.LargeImage != LargeImage.Undefined) {
                    Image = ImageProvider.GetImageSource(attrib.LargeImage);
                }
                else if(attrib.MediumImage != MediumImage.Undefined) {
                    Image = ImageProvider.GetImageSource(attrib.MediumImage);
                }
                else {
                    Image = ImageProvider.GetImageSource(attrib.SmallImage);
                }
            }
        }

        /// <summary>
        /// Initialized by the private constructor that every public constructor chains to, so the
        /// collections exist before any constructor body adds to them.
        /// </summary>
        private readonly EntityTypeCollection m_entityTypes = new EntityTypeCollection();
        private readonly List<Guid> m_roles = new List<Guid>();

        private ConfigToolNavigationBarItem()
        {
            // Any failure, such as no current Application outside a WPF host, is swallowed and
            // leaves the style chosen by the default style key.
            try
            {
                // The resource is keyed by the base item type; if it is missing or not a Style,
                // the new style simply has no BasedOn style.
                Style style = Application.Current.Resources[typeof(NavigationBarItem)] as Style;
                Style = new Style(typeof(ConfigToolNavigationBarItem), style);
            }
            catch
            {
            }
        }
    }
}
