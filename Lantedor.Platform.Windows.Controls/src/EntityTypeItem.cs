using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Used to hold the information about an entity type like an icon and its name.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class EntityTypeItem : DependencyObject, IComparable<EntityTypeItem>
    {
        /// <summary>
        /// Registered without metadata, so Icon defaults to null until the constructor assigns it.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(EntityTypeItem));

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            protected set { SetValue(IconProperty, value); }
        }
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(EntityTypeItem));

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            protected set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Type.
        /// </summary>
        public EntityType Type
        {
            get { return m_entityType; }
            private set { m_entityType = value; }
        }
        private EntityType m_entityType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the entity.</param>
        public EntityTypeItem(EntityType type)
            : this(type, null, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the entity.</param>
        /// <param name="typeName">Name of the entity</param>
        public EntityTypeItem(EntityType type, string typeName)
            : this(type, typeName, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the entity.</param>
        /// <param name="typeName">Name of the entity</param>
        /// <param name="icon">Icon</param>
        public EntityTypeItem(EntityType type, string typeName, ImageSource icon)
        {
            m_entityType = type;
            // An explicit icon wins; otherwise the small image for the entity type is looked up.
            Icon = icon ?? ImageProvider.GetImageSource(type.GetSmallImage());
            EntityTypeDefinition entityDefinition = GlobalTypes.GetEntityDefinition(type);
            // When the type has no definition, Name stays null even if a typeName was passed,
            // because the assignment sits inside this check.
            if (entityDefinition != null)
            {
                // An explicit name wins over the localized resource string from the definition.
                Name = typeName ?? TLanguage.GetString(entityDefinition.NameResourceID);
            }
        }

        /// <summary>
        /// Compares the instances by Name.
        /// </summary>
        public int CompareTo(EntityTypeItem other)
        {
            // A null other compares as equal rather than sorting first, so nulls do not get a
            // stable position when sorting.
            if (other == null)
            {
                return 0;
            }
            // Ordinal rules are not used; string.Compare is culture-sensitive. A null Name
            // sorts before any non-null Name.
            return string.Compare(Name, other.Name);
        }

        /// <summary>
        /// Returns a string representation of the instance.
        /// </summary>
        public override string ToString()
        {
            // Gives the runtime type name, for example "EntityTypeItem: Door", so subclasses show
            // their own type.
            return this.GetType().Name + ": " + Name;
        }
    }
}
