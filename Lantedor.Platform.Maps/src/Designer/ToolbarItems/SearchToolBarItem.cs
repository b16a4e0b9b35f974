/*
 * Hosts a map search control in the map designer toolbar and acts on what the user picks.
 * Initialize wires the search to a map instance and shows it only when a feature flag allows. A
 * picked map object pans the map to its point and selects its view on the designer canvas; because
 * that view may not exist yet, the object is kept in searchResult and selection is tried again
 * when the map reports its views created. A picked result with only a view area clears the
 * selection and moves the map to that area.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Editor.Designer;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Designer.ToolbarItems
{
    public class SearchToolBarItem : MapToolbarItem
    {
        private readonly MapSearch m_mapSearch = new MapSearch();
        private IMapInstance m_mapInstance;
        /// <summary>
        /// Pending object to select; cleared once its view is selected, so later ViewsCreated
        /// events do nothing.
        /// </summary>
        private IMapObject searchResult;

        public SearchToolBarItem()
        {
        }

        public override void Dispose()
        {
            base.Dispose();
            if (m_mapSearch != null)
            {
                m_mapSearch.Selected -= OnMapSearchItemSelected;
            }

            if (m_mapInstance != null)
            {
                m_mapInstance.ViewsCreated -= OnViewsCreated;
            }
        }

        private void OnMapSearchItemSelected(object sender, MapSearchSelectionEventArgs e)
        {
            searchResult = e?.Result?.MapObject;
            if (searchResult is not null)
            {
                // Already selected: skip panning and reselecting.
                if (IsCurrentlySelected(searchResult))
                {
                    return;
                }

                // Zero-size rectangle at the object's point, which centers the view on it.
                var rec = new LatLngRectangle(searchResult.Latitude, searchResult.Longitude, searchResult.Latitude, searchResult.Longitude);

                m_mapInstance!.ViewArea = rec;
                // If the view does not exist yet, searchResult stays set and OnViewsCreated
                // retries.
                TaskEx.FireAndForget(SelectItem(searchResult));
            }
            else if (e.Result.ViewArea != null)
            {
                // Area results have no single object, so the canvas selection is cleared first.
                this.Designer?.Canvas?.ResetSelectedItems();
                e.Result.OnSelected(m_mapInstance!, new System.ComponentModel.CancelEventArgs(false));
                m_mapInstance!.MapEngine.SetCenter(e.Result.Location);
                // Centering first, then setting ViewArea, gives the final extent from the result.
                m_mapInstance.ViewArea = e.Result.ViewArea.Value;
            }
        }

        private void OnViewsCreated(object sender, EventArgs e)
        {
            TaskEx.FireAndForget(SelectItem(searchResult));
        }

        private async Task SelectItem(IMapObject resultToSelect)
        {
            if (resultToSelect is not null)
            {
                // Queued at Loaded priority so it runs after pending higher-priority layout and
                // render work, when new views can be found.
                await Dispatcher.BeginInvoke(new Action(() =>
                {
                    var item = m_mapInstance?.GetView(resultToSelect.Guid);
                    // Only views that are FrameworkElements and not already selected are zoomed to
                    // and selected.
                    if (item is not null and System.Windows.FrameworkElement element &&
                        !this.Designer.Canvas.SelectedItems.Contains(element))
                    {
                        m_mapInstance.ZoomOnView(item);
                        this.Designer.Canvas.SelectItem(element);
                        searchResult = null;
                    }
                }), DispatcherPriority.Loaded);
            }
        }

        private bool IsCurrentlySelected(IMapObject resultToSelect)
        {
            // True when any selected item's map object has the same Guid as the result.
            return this.Designer.Canvas.SelectedItems
                .Select(i => ((IMapObject)((IMapObjectView)i).MapObject)?.Guid)
                .Contains(resultToSelect.Guid);
        }

        /// <summary>
        /// Designer comes only from the base Initialize overload, and the selection handlers
        /// dereference it.
        /// </summary>
        public void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            m_mapSearch.Initialize(workspace, mapInstance);
            m_mapSearch.Selected += OnMapSearchItemSelected;
            m_mapInstance = mapInstance;
            m_mapInstance.ViewsCreated += OnViewsCreated;
            // Any failure reading the flag is swallowed, leaving Content unset while the search
            // and map events stay subscribed.
            try
            {
                var featureFlags = (workspace as Epsilon.Common.Interfaces.Workspace.IWorkspace)?.Proxy?
                    .FeatureFlagManager.GetCategory<Lantedor.Platform.Common.PlatformUIFeatureFlags.MapFlags>();

                var useSqlServerLocations = featureFlags?.MapDesignerSearch;

                // The flag is a nullable bool; null or false leaves the toolbar item without the
                // search control.
                if (useSqlServerLocations == true)
                {
                    Content = m_mapSearch;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
