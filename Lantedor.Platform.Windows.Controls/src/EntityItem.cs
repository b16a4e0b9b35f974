using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// An entity as lists show it: its GUID, name and icon, read from the proxy.
    /// </summary>
    public class EntityItem : DependencyObject
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(EntityItem), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(ImageSource), typeof(EntityItem), new PropertyMetadata(null));

        protected readonly IDatastoreProxy m_proxy;
        protected IBOEntity m_boEntity;
        private readonly Guid m_guid;

        protected EntityItem()
        {
        }

        /// <summary>
        /// The item of the entity with this GUID (an item without entity when the proxy does not know it).
        /// </summary>
        public EntityItem(IDatastoreProxy proxy, Guid guid)
            : this(proxy, proxy?.EntityManager.GetEntity<IBOEntity>(guid))
        {
            m_guid = guid;
            LoadDisplay();
        }

        protected EntityItem(IDatastoreProxy proxy, IBOEntity entity)
        {
            m_proxy = proxy;
            m_boEntity = entity;
            m_guid = entity?.EntityGuid ?? Guid.Empty;
        }

        public virtual Guid Guid => m_guid;

        public IBOEntity Entity => m_boEntity;

        /// <summary>
        /// The type of the entity; <see cref="EntityType.Unknown"/> when the proxy does not know it.
        /// </summary>
        public virtual EntityType Type => m_boEntity?.Type ?? EntityType.Unknown;

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// The key by which lists sort the item.
        /// </summary>
        public virtual string SortName => Name ?? string.Empty;

        /// <summary>
        /// Reads name and icon from the entity again.
        /// </summary>
        public virtual void Update()
        {
            LoadDisplay();
        }

        private void LoadDisplay()
        {
            if (m_boEntity == null)
            {
                return;
            }

            Name = m_boEntity.Name;
            if (m_proxy != null)
            {
                Icon = EntityImage.GetSmallImage(m_proxy, m_guid, true);
            }
        }

        public override string ToString() => Name;
    }
}
