/*
 * Places custom entities on a map and works out their layer from the entity's type descriptor. The
 * static GetLayer does the lookup and falls back to the fixed layer id when the descriptor yields
 * an empty GUID. Each Update runs the base update, then RefreshIcon re-reads the entity to reset
 * m_customType, which backs IdentityType, and the icon before RefreshCustomIcon runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
	[MapLayer("{2F0C2780-5310-4FC7-AB07-B326E4E499E0}", 10237, 2250)]
	public class CustomEntity : EntityMapItem
	{
		/// <summary>
		/// Starts as the generic custom entity type id; a refresh replaces it with the entity's
		/// CustomEntityType, or with Guid.Empty when that is null, so IdentityType can become
		/// Guid.Empty.
		/// </summary>
		private Guid m_customType = EntityTypeId.CustomEntity;

		public override Guid IdentityType => m_customType;

		public override IList<EntityType> SupportedEntityTypes => new List<EntityType>
		{
			EntityType.CustomEntity
		};

		/// <summary>
		/// Recomputed on every read, so each access queries the entity manager again through
		/// GetLayer.
		/// </summary>
		public override Guid LayerId => GetLayer(Proxy, EntityId);

		/// <summary>
		/// Same fixed id as the attribute and the empty-layer fallback in GetLayer.
		/// </summary>
		public override Guid LayerFallbackId => new Guid("{2F0C2780-5310-4FC7-AB07-B326E4E499E0}");

		public override Guid Type => EntityTypeId.CustomEntity;

		static CustomEntity()
		{
			// Makes WPF resolve the default style keyed by this type instead of the base item's
			// style.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomEntity), new FrameworkPropertyMetadata(typeof(CustomEntity)));
		}

		public CustomEntity()
		{
		}

		public CustomEntity(Guid entityId)
			: base(entityId)
		{
		}

        public CustomEntity(MOCustomEntity customEntity)
            : base(customEntity)
		{
		}

		public static Guid GetLayer(IDatastoreProxy proxy, Guid entityGuid)
		{
			// A null anywhere in the chain (no proxy, no entity manager, no entity or no
			// descriptor) uses the default descriptor's layer instead.
			Guid defaultMapLayer = (proxy?.EntityManager?.GetEntity<IBOCustomEntity>(entityGuid))?.TypeDescriptor?.GetDefaultMapLayer() ?? CustomEntityTypeDescriptor.Default.GetDefaultMapLayer();
			// An empty layer from either descriptor is replaced by the fixed layer id, so the
			// result is never Guid.Empty.
			if (defaultMapLayer == Guid.Empty)
			{
				return new Guid("{2F0C2780-5310-4FC7-AB07-B326E4E499E0}");
			}
			return defaultMapLayer;
		}

		protected override IMapObject CreateMapObject()
		{
			return new MOCustomEntity();
		}

		public override void Update(EventUpdateData updateData)
		{
			// Base update runs first, then the entity is re-read for its type and icon.
			base.Update(updateData);
			RefreshIcon();
		}

		private void RefreshIcon()
		{
			Guid entityId = base.EntityId;
			// With no proxy or no entity, the type and icon stay as they were, but
			// RefreshCustomIcon still runs.
			IBOCustomEntity entity = Proxy?.EntityManager?.GetEntity<IBOCustomEntity>(entityId);
			if (entity != null)
			{
				m_customType = entity.CustomEntityType ?? Guid.Empty;
				ImageSource image = EntityImage.GetLargeImage(Proxy, entityId);
				// Large image is preferred and the small one is the fallback; if both are null,
				// Icon becomes null.
				Icon = image ?? EntityImage.GetSmallImage(Proxy, entityId);
			}
			RefreshCustomIcon();
		}
	}
}
