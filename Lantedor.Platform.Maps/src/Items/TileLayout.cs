/*
 * Map item for tile layout entities on a fixed layer. The layout business object is cached on
 * Initialize and on every EntityId change. Update checks use it to notice a changed custom icon,
 * and Update uses it to reset the icon on the UI dispatcher. Single and double clicks read their
 * configured action and monitor and pass them to HandleClick. HandleClick prefetches the state of
 * the layout's entities and asks the map host to display the layout, on a given monitor when one
 * is set and the workspace has several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
	[MapLayer("{3C080FC5-A7A4-4B25-A742-C86CF89057BD}", 13728, 2550)]
	[FeatureAvailability("3b68e4de-4e4e-406f-9212-41f340717a6a")]
	public class TileLayout : EntityMapItem
	{
		/// <summary>
		/// Null until a workspace or proxy is available, or when the entity is missing; Update then
		/// changes no icon.
		/// </summary>
		private IBOTileLayout m_boTileLayout;

		public override Guid LayerId => new Guid("{3C080FC5-A7A4-4B25-A742-C86CF89057BD}");

		public override IList<EntityType> SupportedEntityTypes => new List<EntityType>
		{
			EntityType.TileLayout
		};

		public override Guid Type => EntityTypeId.TileLayout;

		static TileLayout()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TileLayout), new FrameworkPropertyMetadata(typeof(TileLayout)));
		}

		public TileLayout()
		{
		}

		public TileLayout(Guid entityId)
			: base(entityId)
		{
		}

        public TileLayout(MOTileLayout tileLayout)
            : base(tileLayout)
		{
		}

		public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
		{
			base.Initialize(workspace, mapInstance);
			if (workspace != null)
			{
				// Proxy is not checked for null here, unlike in OnEntityIdChanged.
				m_boTileLayout = workspace.Proxy.EntityManager.GetEntity<IBOTileLayout>(base.EntityId);
			}
		}

		public override void OnApplyTemplate()
		{
			if (base.Icon == null)
			{
				// The template image is used only when no icon is set yet, so an icon chosen
				// earlier survives re-templating.
				base.Icon = (base.Template?.Resources["TileLayoutImage"] as BitmapSource);
			}
			// Null when the template lacks an Ellipse named PART_Ellipse.
			EllipseSelection = (base.Template?.FindName("PART_Ellipse", this) as Ellipse);
			base.OnApplyTemplate();
		}

		public override bool IsUpdateRequired(EventUpdateData update)
		{
			if (base.IsUpdateRequired(update))
			{
				return true;
			}
			// If the cached layout's CustomIcon differs from the last applied m_customIconId, an
			// update is needed even without the Image flag. Example: a new icon is assigned while
			// the old id is still in m_customIconId.
			if (update.EntityGuid == m_entityId && update.EntityType == EntityType.TileLayout)
			{
				if (m_boTileLayout != null && m_boTileLayout.CustomIcon != m_customIconId)
				{
					return true;
				}
				if (update.ValidFlag.HasFlag(ValidFlags.Image))
				{
					return true;
				}
			}
			return false;
		}

		public override void Update(EventUpdateData updateData)
		{
			base.Update(updateData);
			if (m_boTileLayout == null)
			{
				return;
			}
			// The icon change is queued on the UI thread, and the cached object is checked again
			// because it may be replaced before the delegate runs.
			base.Dispatcher.BeginInvoke((Action)delegate
			{
				if (m_boTileLayout != null)
				{
					m_customIconId = m_boTileLayout.CustomIcon;
					if (m_customIconId != Guid.Empty)
					{
						// A non-empty custom icon id loads that image; an empty one reverts to the
						// template image, and without a template the icon is left unchanged.
						Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId);
					}
					else if (base.Template != null)
					{
						Icon = (base.Template.Resources["TileLayoutImage"] as BitmapSource);
					}
				}
			});
		}

		protected override bool HandleSingleClick()
		{
			// The item is selected before the action runs; with no configured action,
			// GetValueOrDefault passes the enum's default value.
			base.MapHost?.SelectItem(this, true);
			int entityActionMonitorId = GetEntityActionMonitorId("MapEntityActionMonitorIdOnSelection");
			return HandleClick(GetEntityAction("MapEntityActionOnSelection").GetValueOrDefault(), entityActionMonitorId);
		}

		protected override bool HandleDoubleClick()
		{
			MapEntityAction? entityAction = GetEntityAction("MapEntityActionOnDoubleClick");
			int entityActionMonitorId = GetEntityActionMonitorId("MapEntityActionMonitorIdOnDoubleClick");
			// Double-click falls back to OpenTile when no action is configured.
			return HandleClick(entityAction ?? MapEntityAction.OpenTile, entityActionMonitorId);
		}

		public override void HideTile(bool shouldKeepBubblesOpen = false)
		{
			base.HideTile(shouldKeepBubblesOpen);
			// Hiding the tile also clears the selection.
			base.IsSelected = false;
		}

		protected override IMapObject CreateMapObject()
		{
			return new MOTileLayout();
		}

		protected override void OnEntityIdChanged()
		{
			base.OnEntityIdChanged();
			if (Proxy != null)
			{
				m_boTileLayout = Proxy.EntityManager.GetEntity<IBOTileLayout>(base.EntityId);
			}
		}

		private bool HandleClick(MapEntityAction action, int monitorId)
		{
			// Returning false reports the click as not handled, which also happens when the layout
			// entity can't be loaded.
			if (base.MapHost == null || action == MapEntityAction.DoNothing)
			{
				return false;
			}
			IBOTileLayout entity = base.Workspace.Proxy.EntityManager.GetEntity<IBOTileLayout>(EntityId);
			if (entity == null)
			{
				return false;
			}
			// States of all entities in the layout are fetched in one batch before any of them is
			// inspected.
			PrefetchHelper.PrefetchEntitiesStandard(base.Workspace.Proxy, entity.Entities, ValidFlags.State);
			switch (action)
			{
			case MapEntityAction.Show:
				// If any member is a camera or sequence, the base OpenTile handles the click.
				if (entity.Entities.Select((Guid id) => base.Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(id)).Any((IBOEntity boEntity) => boEntity is IBOCamera || boEntity is IBOSequence))
				{
					return OpenTile();
				}
				// Otherwise, at least one non-empty member GUID is needed; an empty list or
				// all-empty GUIDs break out and return false.
				if (entity.Entities.Any((Guid e) => e != Guid.Empty))
				{
					// A monitor id of 0 means no specific monitor, so the default display call is
					// used.
					if (monitorId != 0 && base.Workspace.IsMultipleMonitor)
					{
						base.MapHost.DisplayEntities(new List<Guid>
						{
							base.EntityId
						}, monitorId, clearTiles: true);
					}
					else
					{
						base.MapHost.DisplayEntities(new List<Guid>
						{
							base.EntityId
						}, true);
					}
					return true;
				}
				break;
			case MapEntityAction.ShowInNewWindow:
				// Unlike the other cases, monitorId is passed even when it is 0 or the workspace
				// has a single monitor.
				MapHost.DisplayEntities(new List<Guid> { EntityId }, monitorId, clearTiles: true, newInstance: true);
				return true;
			case MapEntityAction.OpenTile:
				// OpenTile displays the layout without inspecting its contents.
				if (monitorId != 0 && base.Workspace.IsMultipleMonitor)
				{
					base.MapHost.DisplayEntities(new List<Guid>
					{
						base.EntityId
					}, monitorId, clearTiles: true);
				}
				else
				{
					base.MapHost.DisplayEntities(new List<Guid>
					{
						base.EntityId
					}, true);
				}
				return true;
			}
			return false;
		}
	}
}
