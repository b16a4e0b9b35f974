namespace Lantedor.Platform.Windows.Controls.Filters
{
    using System;
    using System.Collections.Generic;
    using Lantedor.ComponentModel;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// An entity type (with its subtypes, or the custom type it stands for) that the entity type filter lists with a check box.
    /// </summary>
    public class EntityTypeDataFilterItem : NotifyPropertyObject
    {
        private bool m_isChecked;
        private string m_name;

        public EntityTypeDataFilterItem(EntityType type, List<byte> subtypes, Guid customType)
        {
            Type = type;
            Subtypes = subtypes ?? new List<byte>();
            CustomType = customType;
        }

        /// <summary>Gets the entity type.</summary>
        public EntityType Type { get; }

        /// <summary>Gets the subtypes the item is limited to (empty for all of them).</summary>
        public List<byte> Subtypes { get; }

        /// <summary>Gets the custom entity type, or <see cref="Guid.Empty"/>.</summary>
        public Guid CustomType { get; }

        /// <summary>Gets the name shown for the item; set by <see cref="Update"/>.</summary>
        public string Name
        {
            get { return m_name; }
            private set
            {
                if (m_name != value)
                {
                    m_name = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets or sets whether the item is checked in the filter.</summary>
        public bool IsChecked
        {
            get { return m_isChecked; }
            set
            {
                if (m_isChecked != value)
                {
                    m_isChecked = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Takes the item's name from the system: the custom entity type's name, or the entity type's localized name.
        /// </summary>
        public void Update(IDatastoreProxy proxy)
        {
            if (CustomType != Guid.Empty)
            {
                var descriptor = proxy?.EntityManager?.SystemConfiguration?.GetCustomEntityTypeDescriptor(CustomType);
                if (descriptor != null && !string.IsNullOrEmpty(descriptor.Name))
                {
                    Name = descriptor.Name;
                    return;
                }
            }

            Name = TLanguage.GetString(GlobalTypes.GetEntityDefinition(Type).NameResourceID);
        }
    }
}
