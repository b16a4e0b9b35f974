/*
 * Map item for tile plugin entities. The layer comes from the map object when one exists. An alarm
 * event is accepted only when its AlarmGuid names an existing alarm equal to this item's EntityId
 * and a map host is present. After each update, the icon is reset on the UI dispatcher. It uses
 * the custom icon if one is set, otherwise the small image when the plugin has only raw small
 * image data, otherwise the large image with the small one as fallback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
	public class TilePlugin : EntityMapItem
	{
		public override IList<EntityType> SupportedEntityTypes => new List<EntityType>
		{
			EntityType.TilePlugin
		};

		public override Guid LayerId
		{
            get
            {
							// Without a map object the base layer id applies.
							if (MapObject != null)
							{
								return MapObject.GetLayerId();
							}

							return base.LayerId;
            }
		}

		public override Guid Type => EntityTypeId.TilePlugin;

		static TilePlugin()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TilePlugin), new FrameworkPropertyMetadata(typeof(TilePlugin)));
		}

		public TilePlugin()
		{
		}

		public TilePlugin(Guid entityId) : base(entityId)
		{
		}

        public TilePlugin(MOTilePlugin tilePlugin)
            : base(tilePlugin)
		{
		}

		public override bool SupportsEvent(FieldsCollection fields)
		{
			if (fields == null || Proxy == null)
			{
				return false;
			}
			// A missing AlarmGuid field yields Guid.Empty.
			Guid valueOrDefault = fields.GetValueOrDefault<Guid>("AlarmGuid");
			if (Proxy.EntityManager.GetEntity<IBOAlarm>(valueOrDefault) != null && MapHost != null && EntityId == valueOrDefault)
			{
				return true;
			}
			return false;
		}

		protected override IMapObject CreateMapObject()
		{
			return new MOTilePlugin();
		}

		public override void Update(EventUpdateData updateData)
		{
			base.Update(updateData);
			base.Dispatcher.BeginInvoke((Action)delegate
			{
				// EntityId is read when the queued delegate runs on the UI thread, not when Update
				// was called.
				Guid entityId = base.EntityId;
				if (Proxy != null)
				{
					IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(EntityId);
					if (entity != null)
					{
						// A non-empty custom icon takes precedence over the entity's own images.
						m_customIconId = entity.CustomIcon;
						if (m_customIconId != Guid.Empty)
						{
							Icon = (ImageSource)EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId);
						}
						else if (entity is IBOTilePlugin tilePlugin && tilePlugin.RawLargeImage == null && tilePlugin.RawSmallImage != null)
						{
							ImageSource image = EntityImage.GetSmallImage(Proxy, entityId);
							Icon = image;
						}
						else
						{
							// In every other case the large image is tried first, and a null
							// result falls back to the small image.
							ImageSource image = EntityImage.GetLargeImage(Proxy, entityId) ?? EntityImage.GetSmallImage(Proxy, entityId);
							Icon = image;
						}
					}
				}
			});
		}
	}
}
