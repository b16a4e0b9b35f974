/*
 * Runs a map query pass and builds views for the results. Query reads the view area from the
 * engine and cancels any earlier pass by replacing the shared cancellation token source. It then
 * resolves the map id, asks the map object builder service for objects and registers any custom
 * layers. The in-view objects go to the display optimizer, which calls back into CreateViews,
 * Clusterize and ShowViews. Follow-up UI work is posted to the dispatcher, and IsCalculatingItems
 * is cleared only by a pass whose token is still live. The file also handles view area and lock
 * changes, alarm zooming, drag events and smart-click input.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Epsilon.Common.Interfaces.Alarms;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Extensions;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Editor.Elements;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Logic.Cluster;
using Lantedor.Platform.Maps.Logic.SmartClick;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Threading.Tasks;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Windows;
using Point = System.Windows.Point;
using Lantedor.Platform.Common.PlatformUIFeatureFlags;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Common;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Controls
{
	/// <summary>
	/// The presentation layer of maps
	/// </summary>
	public partial class MapHost : global::System.Windows.Controls.UserControl, IMapHost, global::System.IDisposable, global::System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Create views for the given map objects.
		/// </summary>
		/// <param name="items">MapObjects for which to create the view.</param>
		private void CreateViews(IEnumerable<IMapObject> items)
		{
			// Without a canvas or map service no views are built, but the timer and busy-flag
			// steps at the end still run.
			if (this.m_geographicMapCanvas != null && this.m_mapService != null)
			{
				IBOMap map = this.GetMap();
				IMapEngine mapEngine = this.m_geographicMapCanvas.MapEngine;
				if (map != null && mapEngine != null)
				{
					Guid mapIdentifier = map.EntityGuid;
					List<IMapObjectView> newViews = new List<IMapObjectView>();
					List<IMapObject> newMapObjects = new List<IMapObject>();
					bool hasNewShape = false;
					bool hasNewIdentityView = false;
					// Objects whose guid already has an entry in m_views are skipped, so repeated
					// calls for the same objects don't rebuild their views.
					foreach (IMapObject item in items)
					{
						Guid entityGuid = item.Guid;
						if (!this.m_views.ContainsKey(entityGuid))
						{
							newMapObjects.Add(item);
							if (item is MOShape)
							{
								hasNewShape = true;
							}
						}
					}
					if (newMapObjects.Count > 0)
					{
						Guid mappingIdentifier = MappingHelper.GetMappingIdentifier(mapEngine);
						MapContext mapContext = new MapContext(mapIdentifier, false, mappingIdentifier);
						IList<IMapObjectView> createdViews = this.m_mapService.CreateViews(newMapObjects, mapContext);
						if (createdViews != null)
						{
							foreach (IMapObjectView mapObjectView in createdViews)
							{
								Guid id = mapObjectView.Id;
								// A returned view whose id is already registered is not added to
								// newViews, so it is not prefetched, but the blocking-view and
								// cluster steps below still apply to it.
								if (!this.m_views.ContainsKey(id))
								{
									newViews.Add(mapObjectView);
									this.m_views.TryAdd(id, mapObjectView);
									// The entity monitor filter is refreshed once after the loop
									// when any identity view was added, rather than once per view.
									if (mapObjectView is IIdentityItem)
									{
										hasNewIdentityView = true;
									}
								}
								IFieldOfViewBlockingItem fieldOfViewBlockingItem = mapObjectView as IFieldOfViewBlockingItem;
								// The Contains check keeps m_blockingViews free of duplicate
								// entries.
								if (fieldOfViewBlockingItem != null && !this.m_blockingViews.Contains(fieldOfViewBlockingItem))
								{
									this.m_blockingViews.Add(fieldOfViewBlockingItem);
								}
								Cluster cluster = mapObjectView as Cluster;
								MapLayerManager mapLayerManager = this.LayerManager as MapLayerManager;
								// Each item inside a cluster has its layer marked as having
								// content in the layer manager.
								if (cluster != null && mapLayerManager != null)
								{
									cluster.Items.ForEach(delegate (IMapObject item)
									{
										mapLayerManager.IndicateHasContent(item.GetLayerId());
									});
								}
							}
						}
					}
					if (hasNewIdentityView)
					{
						this.UpdateEntityMonitorFilter();
					}
					// This second pass runs after every new view is registered. For each object
					// whose view is a Cluster, event monitoring follows the Monitoring setting.
					// Tile content is shown when the cluster has fields but no alarm notification.
					foreach (IMapObject mapObject in newMapObjects)
					{
						IMapObjectView mapObjectView2;
						if (this.m_views.TryGetValue(mapObject.Guid, out mapObjectView2) && mapObjectView2 is Cluster)
						{
							Cluster cluster2 = mapObjectView2 as Cluster;
							cluster2.MonitorEvents = this.Monitoring.MonitorClusteredEntities;
							if (!cluster2.HasAlarmNotification() && cluster2.Fields != null)
							{
								this.DisplayNotificationTileContent(mapObjectView2, cluster2.Fields, false);
							}
						}
					}
					if (newViews.Count > 0)
					{
						// Prefetch is not awaited, so CreateViews returns before the new views'
						// data is loaded.
						TaskEx.FireAndForget(this.PrefetchViewsAsync(newViews));
					}
					// A new MOShape among the added objects makes the fields of view recalculate
					// through InvalidateFieldOfViews.
					if (hasNewShape)
					{
						this.InvalidateFieldOfViews(null);
					}
				}
			}
			// The elapsed refresh time is written to m_LastUpdateTime only when the stopwatch was
			// started for this pass.
			if (this.m_calculateItemTime.IsRunning)
			{
				this.m_calculateItemTime.Stop();
				this.m_LastUpdateTime.Text = "Time to refresh items: " + this.m_calculateItemTime.Elapsed.ToString();
			}
			// The field is copied to a local because CreateQueryCancellationToken can replace it
			// at any time; a null source counts as not live.
			CancellationTokenSource queryCancellationTokenSource = this.m_queryCancellationTokenSource;
			bool isQueryLive;
			if (queryCancellationTokenSource == null)
			{
				isQueryLive = false;
			}
			else
			{
				CancellationToken token = queryCancellationTokenSource.Token;
				isQueryLive = !token.IsCancellationRequested;
			}
			// The busy hasNewShape is cleared only when this pass's token is still live. A cancelled pass
			// leaves it set for the query that replaced it.
			if (isQueryLive)
			{
				this.IsCalculatingItems = false;
			}
		}

		/// <summary>
		/// Candidates start with the alarm's own guid. The alarm source and attached entities are
		/// added only when the alarm is among m_mapMonitoring's active alarms. Order matters,
		/// because the first candidate linked by a map object on the current map is zoomed to.
		/// </summary>
		private void FindAndZoomOnAlarm(IBOAlarm alarm, FieldsCollection fields, bool changeMapAutomatically)
		{
			if (alarm != null)
			{
				bool zoomed = false;
				IBOMap map = this.GetMap(this.MapId);
				List<Guid> candidates = new List<Guid>
				{
					alarm.EntityGuid
				};
				if (this.m_mapMonitoring != null && this.m_mapMonitoring.ActiveAlarms.Any((AlarmItem x) => x.UniqueId.Equals(alarm.EntityGuid)))
				{
					if (fields != null)
					{
						Guid alarmSourceGuid = fields.GetValueOrDefault<Guid>("AlarmSourceGuid");
						if (alarmSourceGuid != Guid.Empty)
						{
							candidates.Add(alarmSourceGuid);
						}
					}
					HashSet<Guid> alarmAttachedEntities = MapFieldsCollectionHelper.GetAlarmAttachedEntities(this.m_proxy, alarm.EntityGuid);
					if (alarmAttachedEntities != null)
					{
						candidates.AddRange(alarmAttachedEntities);
					}
				}
				if (map != null)
				{
					foreach (Guid attachedEntity in candidates)
					{
						// A candidate matches when some map object's Link equals it. The zoom
						// happens on the first match and the loop stops.
						if (map.MapObjects.FirstOrDefault((Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject f) => f.Link.HasValue && f.Link == attachedEntity) != null)
						{
							this.ZoomOnEntity(new RequestedEntityContext(attachedEntity, fields, null));
							zoomed = true;
							break;
						}
					}
				}
				if (!zoomed)
				{
					if (this.m_mapService.IsEntitySelectionPopupOpen)
					{
						this.m_mapService.CloseEntitySelectionPopup();
					}
					// With changeMapAutomatically, the first area returned for the candidates is
					// taken; otherwise SelectAreaFromEntities chooses the area.
					IBOEntity selectedMap = changeMapAutomatically ? this.m_mapService.GetAreasFromEntities(candidates).FirstOrDefault<IBOEntity>() : this.m_mapService.SelectAreaFromEntities(candidates);
					if (selectedMap != null)
					{
						Guid requestedEntityId = Guid.Empty;
						// This picks the first candidate whose areas include the selected map; if
						// none does, the requested entity stays Guid.Empty. Example: for
						// candidates [alarm, source] where only the source lies in the selected
						// map, the source is requested.
						foreach (Guid candidate in candidates)
						{
							IList<IBOEntity> areasFromEntity = this.m_mapService.GetAreasFromEntity(candidate);
							if (areasFromEntity.Any<IBOEntity>() && areasFromEntity.FirstOrDefault((IBOEntity a) => a.EntityGuid.Equals(selectedMap.EntityGuid)) != null)
							{
								requestedEntityId = candidate;
								break;
							}
						}
						this.RequestedEntity = new RequestedEntityContext(requestedEntityId, fields, null);
						// On the current map the zoom happens now. Otherwise MapId changes later
						// on the dispatcher, and Query zooms on the stored RequestedEntity once
						// the new map is loaded.
						if (this.MapId == selectedMap.EntityGuid)
						{
							this.ZoomOnEntity(this.RequestedEntity);
							return;
						}
						this.Dispatcher.BeginInvoke(new Action(delegate ()
						{
							this.MapId = selectedMap.EntityGuid;
						}), new object[0]);
					}
				}
			}
		}

		/// <summary>
		/// Cancelling before disposing makes any in-flight Query pass see its captured token as
		/// cancelled, so only the newest pass holds a live token.
		/// </summary>
		private CancellationToken CreateQueryCancellationToken()
		{
			if (this.m_queryCancellationTokenSource != null)
			{
				this.m_queryCancellationTokenSource.Cancel();
				this.m_queryCancellationTokenSource.Dispose();
				this.m_queryCancellationTokenSource = null;
			}
			this.m_queryCancellationTokenSource = new CancellationTokenSource();
			return this.m_queryCancellationTokenSource.Token;
		}

		/// <summary>
		/// Returns true only when a BeginDrag handler set Cancel; with no subscribers the drag is
		/// not cancelled.
		/// </summary>
		private bool OnBeginDrag()
		{
			bool result = false;
			if (this.BeginDrag != null)
			{
				CancelEventArgs cancelEventArgs = new CancelEventArgs();
				this.BeginDrag(this, cancelEventArgs);
				result = cancelEventArgs.Cancel;
			}
			return result;
		}

		private void OnEndDrag()
		{
			if (this.EndDrag != null)
			{
				this.EndDrag(this, EventArgs.Empty);
			}
		}

		private void OnSmartClickEnabledChanged()
		{
			this.IsInSmartClickMode = this.SmartClickToggleEnabled;
		}

		private void OnDisplayedTileStateChanged()
		{
			if (this.DisplayedTileStateChanged != null)
			{
				this.DisplayedTileStateChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The view area and scale factor are cached and the visible area is recomputed.
		/// OnZoomChanged runs only when the engine's zoom level differs from m_zoomLevel.
		/// </summary>
		private void OnViewAreaChanged()
		{
			this.m_viewArea = this.ViewArea;
			this.m_scaleFactor = this.ScaleFactor;
			this.CalculateVisibleViewArea();
			if (this.MapEngine != null)
			{
				double zoomLevel = this.MapEngine.GetZoomLevel();
				if (zoomLevel != this.m_zoomLevel)
				{
					this.m_zoomLevel = zoomLevel;
					this.OnZoomChanged();
				}
			}
			BubbleManager bubbleManager = this.m_bubbleManager;
			if (bubbleManager != null)
			{
				bubbleManager.UpdateBubbleBounds();
			}
			// A missing proxy, flag manager or MapFlags category gives null, which counts as the
			// flag being off.
			bool? scaleIndicator = m_proxy?.FeatureFlagManager?.GetCategory<MapFlags>()?.ScaleIndicator;
			this.IsScaleIndicatorFeatureFlagOn = scaleIndicator.GetValueOrDefault();
			IBOMap entity = this.m_proxy?.EntityManager?.GetEntity<IBOMap>(this.m_mapId);
			if (entity != null)
			{
				// Scale needs a ScaleFactor that is neither NaN nor zero and a map that is not too
				// small. The map's own scale factor must also be outside DefaultScaleFactors,
				// unless the engine is geolocalized. Example: a map at a default factor on a
				// non-geolocalized engine is disabled and shows string 17330.
				this.IsScaleEnabled = (!double.IsNaN(this.ScaleFactor)
					&& this.ScaleFactor != 0
					&& (!DefaultScaleFactors.Contains(entity.ScaleFactor) || m_mapEngine.IsGeoLocalized)
					&& !IsMapTooSmall);
				this.ScaleIndicatorOptionContent = !IsScaleEnabled
					? TLanguage.GetString(17330)
					: (IsScaleVisible ? TLanguage.GetString(17313) : TLanguage.GetString(17312));
				this.m_geographicMapCanvas?.UpdateScaleFactorAndRefreshScaleIndicator(ScaleFactor, IsScaleEnabled);
			}
			// Query sets m_ignoreEvents while it writes ViewArea, so an area read from the engine
			// is not pushed back into the MapControl.
			if (this.m_ignoreEvents)
			{
				return;
			}
			MapControl mapControl = this.MapControl as MapControl;
			// Until the control exists and the engine is ready, the area is kept in
			// m_pendingViewArea.
			if (mapControl != null && this.IsMapEngineReady)
			{
				mapControl.ViewArea = this.ViewArea;
				return;
			}
			this.m_pendingViewArea = new LatLngRectangle?(this.ViewArea);
		}

		private void OnLockDisplayChanged()
		{
			this.OnMapLockChanged();
		}

		private void OnLockZoomChanged()
		{
			this.OnMapLockChanged();
		}

		private void OnMapLockChanged()
		{
			// The map counts as locked when either zoom or display is locked. MapLockChanged fires
			// only on a change of that combined state, while m_isMapLocked is updated every time.
			bool isMapLocked = this.LockZoom || this.LockDisplay;
			if (this.m_isMapLocked != isMapLocked)
			{
				EventHandler mapLockChanged = this.MapLockChanged;
				if (mapLockChanged != null)
				{
					mapLockChanged(this, EventArgs.Empty);
				}
			}
			this.m_isMapLocked = isMapLocked;
		}

		private void OnZoomChanged()
		{
		}

		private async void Query()
		{
			if (m_disposed) { return; }

			var service = m_workspace?.Services.Get<IMapObjectBuilderService>();
			if (service == null || m_geographicMapCanvas?.MapEngine == null)
			{
				return;
			}
			// Only an Esri engine waits for IsMapEngineReady; other engines query right away.
			if (!IsMapEngineReady && m_geographicMapCanvas.MapEngine is IEsriEngine)
			{
				return;
			}

			m_lastInvalidateTick = Environment.TickCount;
			try
			{
				m_ignoreEvents = true;
				ViewArea = m_geographicMapCanvas.MapEngine.GetViewArea(true);
			}
			finally
			{
				m_ignoreEvents = false;
			}
			// The token is created after the view area is read, and this cancels any earlier pass
			// still running, so the latest Query wins.
			var cancellationToken = CreateQueryCancellationToken();
			var requestedMapId = MapId;
			var resolvedMapId = await RetrieveMapIdAsync(requestedMapId);
			// The control can be disposed during the await, so m_disposed is checked again after
			// each await.
			if (m_disposed) { return; }

			var hasItems = false;
			try
			{
				m_isQueryUpdatingMapObjects = true;

				var context = new MapObjectBuilderContext(resolvedMapId, ViewArea, ScaleFactor, MapControlContext?.Page, MapControlContext?.TileState, false);
				var rawResults = await service.QueryAsync(context, cancellationToken);
				if (m_disposed || rawResults == null) { return; }

				UpdateMonitoring();

				// Descriptors combine custom layer and field-of-view layer names read from the
				// results' fields with the map's existing layers. LayersChanged fires only when
				// TryAddCustomLayers reports a change.
				var layerDescriptors = new CustomMapLayerDescriptorBuilder(m_workspace)
					.AddLayerNames(CustomMapLayerFieldHelper.GetCustomMapLayerFieldValues(m_proxy, rawResults))
					.AddFovLayerNames(CustomMapLayerFieldHelper.GetCustomMapLayerFovFieldValues(m_proxy, rawResults))
					.AddExistingLayers(GetMap(resolvedMapId)?.Layers)
					.Build();

				if (LayerManager.TryAddCustomLayers(MapEngine, layerDescriptors, true))
				{
					LayersChanged?.Invoke(this, EventArgs.Empty);
				}

				UpdateMapObjectOverrideLayerIds(rawResults);
				var filtered = FilterMapObjects(rawResults);
				if (filtered != null)
				{
					PrefetchAllMapEntities(filtered);
					// Every filtered object is prefetched and stored through AddMapObjectsToList,
					// but only those inside m_viewArea go to the optimizer.
					var results = MapsHelper.GetMapObjectsInView(filtered, MapEngine, m_viewArea);
					if (m_disposed) { return; }

					try
					{
						AddMapObjectsToList(filtered);

						// The optimizer's result decides who clears IsCalculatingItems:
						// CreateViews when items were produced, the final step below otherwise. If
						// this throws, hasItems stays false.
						hasItems = await m_mapItemsDisplayOptimizer.AddAndClusterizeItemsAsync(
							results,
							CreateViews,
							Clusterize,
							ShowViews,
							EnableClustering,
							IsMaxZoomLevelToCluster(),
							true,
							cancellationToken);
					}
					catch { }

					// IsQuerying is true while this runs on the dispatcher. A requested entity
					// takes precedence over a requested map center, and both are handled only once
					// the map is loaded.
					var updateState = new Action(() =>
					{
						if (m_disposed) { return; }
						IsQuerying = true;

						CheckControlsAvailability(filtered);
						if (RequestMonitoringUpdate)
						{
							RequestMonitoringUpdate = false;
							UpdateEntityMonitorFilter();
						}

						if (MapEngine is { IsMapLoaded: true })
						{
							if (RequestedEntity != null)
							{
								var entityId = RequestedEntity.EntityGuid;

								// With the display locked, the matching view is selected instead
								// of zoomed to. RequestedEntity is cleared only when a view was
								// found, so a later pass can retry.
								if (MapEngine.LockDisplay)
								{
									var view = GetViews().FirstOrDefault(v => v.MapObject?.Link is { } x && x == entityId);
									if (view != null)
									{
										SelectItem(view, true);
										RequestedEntity = null;
									}
								}
								else
								{
									ZoomOnEntity(RequestedEntity);
								}
							}
							else if (RequestedMapCenter != Coordinate.Empty)
							{
								ZoomOnLocation(RequestedMapCenter);
								RequestedMapCenter = Coordinate.Empty;
							}
						}

						IsQuerying = false;
					});

					TaskEx.FireAndForget(Dispatcher.InvokeAsync(updateState).Task);
				}
			}
			catch
			{
				// A cancelled or failed pass produces no items. The steps below still run, and
				// IsCalculatingItems is cleared only if this pass was not replaced.
			}
			finally
			{
				m_isQueryUpdatingMapObjects = false;
			}

			// These steps run after every pass, including failed, cancelled and empty ones.
			TaskEx.FireAndForget(Dispatcher.InvokeAsync(RefreshBubblesAndAlarms).Task);
			TaskEx.FireAndForget(Dispatcher.InvokeAsync(UpdateModeState).Task);

			var viewChanged = new Action(() =>
			{
				try
				{
					// ViewChanged handlers run with m_ignoreEvents set, so an area they write
					// returns early in OnViewAreaChanged instead of reaching the MapControl.
					m_ignoreEvents = true;
					ViewChanged?.Invoke(this, EventArgs.Empty);
				}
				finally
				{
					m_ignoreEvents = false;
				}
			});

			TaskEx.FireAndForget(Dispatcher.InvokeAsync(viewChanged).Task);

			if (!hasItems)
			{
				TaskEx.FireAndForget(Dispatcher.InvokeAsync(() =>
				{
					// The captured token belongs to this pass; if a newer pass replaced it, the
					// busy flag is left for that pass to clear.
					if (!cancellationToken.IsCancellationRequested)
					{
						IsCalculatingItems = false;
					}
				}).Task);
			}
		}

		private void ProcessSmartInputs()
		{
			// Smart click needs a standard license and a loaded map engine; otherwise the lasso is
			// left as it is.
			if (!this.m_isStandardLicense || this.m_geographicMapCanvas.MapEngine == null)
			{
				return;
			}
			double y = this.m_mouseDownLeftClickPosition.Y - this.LassoRectangle.ActualHeight / 2.0;
			double x = this.m_mouseDownLeftClickPosition.X - this.LassoRectangle.ActualWidth / 2.0;
			// The position is the mouse-down point minus half the lasso's actual size. Example: a
			// click at (200,100) with a 40×20 lasso gives x 180 and y 90. A sized area is passed
			// only when the lasso is at least as large as the Cross in both dimensions; otherwise
			// it is a point click.
			SmartClickPosition smartClickPosition = (this.LassoRectangle.Width >= this.Cross.Width && this.LassoRectangle.Height >= this.Cross.Height) ? new SmartClickPosition(x, y, new Size(this.LassoRectangle.ActualWidth, this.LassoRectangle.ActualHeight)) : new SmartClickPosition(x, y);
			// The lasso and cross are hidden and the lasso reset to zero size before the handler
			// runs.
			this.LassoRectangle.Visibility = Visibility.Collapsed;
			this.LassoRectangle.Height = 0.0;
			this.LassoRectangle.Width = 0.0;
			this.Cross.Visibility = Visibility.Collapsed;
			IBOMap map = this.GetMap(this.MapId);
			if (map != null)
			{
				SmartClickHandler.OnSmartClick(this.m_workspace, this.GetViews(), smartClickPosition, map, this.MapEngine, this);
			}
		}
	}
}
