namespace Lantedor.Platform.Maps.Items
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

    /// <summary>
    /// A link to another map placed on a map, drawn with the linked map's thumbnail (its picture,
    /// or else the map entity's large image).
    /// </summary>
    public class Map : EntityMapItem
    {
        /// <summary>Identifies the <see cref="Thumbnail"/> dependency property.</summary>
        public static readonly DependencyProperty ThumbnailProperty =
            DependencyProperty.Register(nameof(Thumbnail), typeof(ImageSource), typeof(Map), new PropertyMetadata(null));

        static Map()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Map), new FrameworkPropertyMetadata(typeof(Map)));
        }

        /// <summary>Initializes a new instance of the <see cref="Map"/> class linked to the map <paramref name="entityId"/>.</summary>
        public Map(Guid entityId)
            : base(entityId)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="Map"/> class from <paramref name="map"/>.</summary>
        public Map(MOMap map)
            : base(map)
        {
        }

        /// <summary>Gets the thumbnail of the linked map.</summary>
        public ImageSource Thumbnail
        {
            get => (ImageSource)GetValue(ThumbnailProperty);
            private set => SetValue(ThumbnailProperty, value);
        }

        /// <inheritdoc />
        public override Guid Type => EntityTypeId.Map;

        /// <inheritdoc />
        public override Guid LayerId => MapObject?.LayerId ?? new MOMap().LayerId;

        /// <inheritdoc />
        public override IList<EntityType> SupportedEntityTypes => new List<EntityType> { EntityType.Map };

        /// <inheritdoc />
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            UpdateThumbnail();
        }

        /// <inheritdoc />
        protected override void OnEntityIdChanged()
        {
            base.OnEntityIdChanged();
            UpdateThumbnail();
        }

        /// <inheritdoc />
        protected override IMapObject CreateMapObject() => new MOMap();

        private void UpdateThumbnail()
        {
            if (Proxy == null || EntityId == Guid.Empty)
            {
                Thumbnail = null;
                return;
            }

            var map = Proxy.EntityManager.GetEntity<IBOMap>(EntityId);
            Thumbnail = (map as ISupportPicture)?.GetThumbnail() ?? EntityImage.GetLargeImage(Proxy, EntityId, false);
        }
    }
}
