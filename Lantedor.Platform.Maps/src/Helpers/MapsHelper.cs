/*
 * Static helpers for the map client. The static constructor reads local map settings: the cache
 * folders, the zoom and image limits, and an optional auto-scale string. Initialize later replaces
 * the auto-scale values with those from the system configuration and sets feature-flag switches.
 * Most of the other methods work alone. Several read the system map-management XML through
 * GetSystemConfigMapManagement. The prefetch methods funnel into ExecutePrefetch, the Geofence
 * overloads into GeofenceImp, and the menu overloads into BuildMenuItemsImp. Status files are read
 * and written under a lock per map, so a read never overlaps a write to the same map's file.
 */
using Lantedor.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Extensions;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Interop.PInvoke;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Interface.Utils;
using Lantedor.Net;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.Extensions;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.ContextualActions;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Tiles;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Resources;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Configuration.Sections;
using Lantedor.Windows.Controls;
using Microsoft.SqlServer.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Serialization;
using LantedorPointD = Lantedor.Geometry.Coordinate;
using LantedorPrefetch = Lantedor.Epsilon.Common.Interfaces.Pages;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using SWM = System.Windows.Media;

namespace Lantedor.Platform.Maps.Helpers
{
    /// <summary>
    /// Every member is static. The static constructor runs once before first use, so CacheFolder,
    /// LocalZoomLevel, PreferServerSide and similar values are fixed for the process. Only the
    /// auto-scale properties and the feature-flag switches can change later, through Initialize.
    /// </summary>
    public static class MapsHelper
    {
        #region private fields

        /// <summary>
        /// Folder name appended to both the per-user and the machine-wide application data paths to
        /// form CacheFolder and FallbackCacheFolder.
        /// </summary>
        private const string MapsCacheFolderName = "MapsCache";

        /// <summary>
        /// A map's status file is stored at "&lt;map id as 32 hex digits&gt;/status.xml" inside the
        /// tiles storage; GetMapStatus and SaveMapStatus build the same relative path.
        /// </summary>
        private const string StatusFilename = "status.xml";

        /// <summary>
        /// Spatial reference id passed to every SqlGeometry built in GetDbGeoMetry; 4326 is the
        /// EPSG code for WGS 84 latitude and longitude.
        /// </summary>
        public const int DefaultCoordinateSystemId = 4326;

        /// <summary>
        /// Default minimum icon scale when auto scale is enabled.
        /// </summary>
        private static double DefaultMinScale = 0.005;

        /// <summary>
        /// Default minimum icon size (in pixel) when auto scale is enabled.
        /// </summary>
        private static int DefaultMinSize = 16;

        /// <summary>
        /// Default maximum icon scale when auto scale is enabled.
        /// </summary>
        private static double DefaultMaxScale = 4d;

        /// <summary>
        /// Default maximum icon size (in pixel) when auto scale is enabled.
        /// </summary>
        private static int DefaultMaxSize = 48;

        /// <summary>
        /// One lock object per map id, created on first use by GetMapStatus or SaveMapStatus, so
        /// reads and writes of one map's status file are serialized while different maps proceed in
        /// parallel.
        /// </summary>
        private static readonly ConcurrentDictionary<System.Guid, object> StatusLockMap = new ConcurrentDictionary<System.Guid, object>();
        /// <summary>
        /// Assigned first in the static constructor so that LoadSqlServerSpatial, called right
        /// after, can log a failure.
        /// </summary>
        private static readonly ILogger s_logger;
        /// <summary>
        /// Looked up once from the application resources. It stays null when there is no current
        /// WPF Application or the key is missing, and the menu separators then get no style.
        /// </summary>
        private static readonly Style m_separatorStyle;
        /// <summary>
        /// Forces '.' as the decimal separator, so the coordinates written into WKT text parse the
        /// same on any machine culture; with a comma culture, 12.5 would otherwise be written
        /// "12,5".
        /// </summary>
        private static readonly NumberFormatInfo InvariantNumberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = "." };
        /// <summary>
        /// Starts true and can be switched off by the maps configuration section. It is copied onto
        /// every ESRI configurer that GetEsriConfigurations creates.
        /// </summary>
        private static bool s_enableArcgisTokenAuthentication = true;

        #endregion

        #region properties

        /// <summary>
        /// True only when a complete auto-scale setting parsed, either in the static constructor or
        /// in Initialize; Initialize defaults it to true unless "Maps.AutoScale" says otherwise.
        /// </summary>
        public static bool AutoScaleEntities { get; private set; }

        /// <summary>
        /// Per-user cache path by default; a non-empty CacheFolder in the maps configuration
        /// section replaces it.
        /// </summary>
        public static string CacheFolder { get; }

        /// <summary>
        /// Machine-wide cache path; no configuration value overrides it.
        /// </summary>
        public static string FallbackCacheFolder { get; }

        /// <summary>
        /// Defaults to 3 and is replaced by the configuration section value when that section
        /// exists.
        /// </summary>
        public static int LocalZoomLevel { get; }

        /// <summary>
        /// With MaxScale, MinSize and MaxSize, this holds the icon scaling range. The static
        /// constructor orders the pair so the minimum is never above the maximum. Initialize copies
        /// its parsed values without reordering them.
        /// </summary>
        public static double MinScale { get; private set; }

        public static int MinSize { get; private set; }

        public static double MaxScale { get; private set; }

        public static int MaxSize { get; private set; }

        /// <summary>
        /// Defaults to 0 unless the maps configuration section sets it.
        /// </summary>
        public static int MaximumImageSizeInPixel { get; }

        /// <summary>
        /// Copied onto each ESRI configurer in GetEsriConfigurations.
        /// </summary>
        public static bool PreferServerSide { get; }

        public static bool PreserveView { get; }

        /// <summary>
        /// Third part of the auto-scale string, kept at 0 when that part is missing or unparsable;
        /// it is set only when both scale parts parse.
        /// </summary>
        public static double ScaleHide { get; }

        /// <summary>
        /// Switched to true by Initialize only when the matching feature flag is on; nothing here
        /// sets it back to false.
        /// </summary>
        public static bool ShowAlarmInstances { get; private set; } = false;

        public static bool ShowActionMapObjects { get; private set; } = false;

        #endregion

        #region constructor

        /// <summary>
        /// Static constructor.
        /// </summary>
        static MapsHelper()
        {
            // The logger must exist before LoadSqlServerSpatial runs, because its catch block
            // writes through s_logger.
            s_logger = GlobalLogManager.GetClassLogger(typeof(MapsHelper));
            // Loads the native spatial library before any SqlGeometry use in GetDbGeoMetry.
            LoadSqlServerSpatial();

            // Both folders are built from product paths; only CacheFolder can be replaced below.
            CacheFolder = System.IO.Path.Combine(Lantedor.Synergis.Common.Config.Define.Product.LocalApplicationData, MapsCacheFolderName);
            FallbackCacheFolder = System.IO.Path.Combine(Lantedor.Synergis.Common.Config.Define.Product.MachineApplicationData, MapsCacheFolderName);
            // These defaults stand when the application configuration is not a UI configuration or
            // has no maps section.
            LocalZoomLevel = 3;
            MaximumImageSizeInPixel = 0;
            // Application.Current is null outside a WPF application, and the null-conditional
            // keeps the static constructor from throwing there.
            m_separatorStyle = System.Windows.Application.Current?.Resources["PianoGlassMenuSeparator"] as Style;

            // The cast yields null for non-UI configurations, and the whole block is then skipped.
            var mapsSection = (ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase)?.Maps;
            if (mapsSection != null)
            {
                var cacheFolder = mapsSection.CacheFolder;
                // An empty or missing configured folder keeps the per-user default.
                if (!string.IsNullOrEmpty(cacheFolder))
                {
                    CacheFolder = cacheFolder;
                }

                LocalZoomLevel = mapsSection.LocalZoomLevel;
                MaximumImageSizeInPixel = mapsSection.MaximumImageSizeInPixel;
                PreferServerSide = mapsSection.PreferServerSide;
                PreserveView = mapsSection.PreserveView;
                // Only this constructor reads the token setting; later configurers copy whatever
                // it holds.
                s_enableArcgisTokenAuthentication = mapsSection.EnableArcgisTokenAuthentication;

                // The expected format is "minScale=minSize;maxScale=maxSize[;hideScale]". For
                // example, "0.01=16;2=40;0.001" gives scales 0.01 to 2, sizes 16 to 40 and
                // ScaleHide 0.001. Fewer than two parts leave auto-scale off.
                var autoScaleSettings = mapsSection.AutoScaleEntities?.Split(';');
                if (autoScaleSettings != null && autoScaleSettings.Length >= 2)
                {
                    // Seed values are the defaults. TryParseScale zeroes them before parsing, so
                    // they only survive on paths that never call it.
                    var minScale = DefaultMinScale;
                    var minSize = DefaultMinSize;
                    var maxScale = DefaultMaxScale;
                    var maxSize = DefaultMaxSize;
                    var autoScaleHide = (double)0;
                    var success = true;

                    // The &= operator runs both parses even if the first fails; success stays true
                    // only if both parts hold a valid "scale=size" pair.
                    success &= TryParseScale(autoScaleSettings[0], ref minScale, ref minSize);
                    success &= TryParseScale(autoScaleSettings[1], ref maxScale, ref maxSize);
                    if (autoScaleSettings.Length >= 3)
                    {
                        // Only the text before any '=' in the third part is read. A parse failure
                        // leaves autoScaleHide at 0 and does not affect success.
                        double.TryParse(autoScaleSettings[2].Split('=')[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out autoScaleHide);
                    }

                    if (success)
                    {
                        AutoScaleEntities = true;
                        // The pairs are reordered, so a string written as "2=40;0.01=16" still
                        // gives MinScale 0.01, MaxScale 2, MinSize 16 and MaxSize 40.
                        MinScale = Math.Min(minScale, maxScale);
                        MaxSize = Math.Max(maxSize, minSize);
                        MaxScale = Math.Max(maxScale, minScale);
                        MinSize = Math.Min(minSize, maxSize);
                        ScaleHide = autoScaleHide;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads sqlServerSpatialXX.dll.
        /// </summary>
        public static void LoadSqlServerSpatial()
        {
            //Work around for some machines that lacks the required Microsoft Visual C++ 2013 Redistributable.
            try
            {
                // NOTE:
                // Load the version corresponding to the current bit size.
                var folder = IntPtr.Size > 4 ? System.IO.Path.Combine(Lantedor.Synergis.Common.Config.Define.Product.InstallationFolder, "x64\\") : System.IO.Path.Combine(Lantedor.Synergis.Common.Config.Define.Product.InstallationFolder, "x86\\");
                // The subfolder follows the process bitness: IntPtr.Size is 8 in a 64-bit process,
                // giving "x64", and 4 in a 32-bit one, giving "x86".
                WindowsAPI.LoadLibrary(System.IO.Path.Combine(folder, "SqlServerSpatial120.dll"));
            }
            catch (Exception exception)
            {
	            // A load failure is only logged as a warning; the type still initializes, and any
	            // later SqlGeometry use depends on the library being found another way.
	            s_logger.Warning?.Trace(exception, "Could not load SqlServerSpatial120.");
            }
        }

        #region public methods

        /// <summary>
        /// Initializes maps.
        /// </summary>
        public static void Initialize(IDatastoreProxy proxy)
        {
            // Each value starts from the defaults. A setting that is absent keeps the default, and
            // this method always overwrites the values the static constructor may have parsed.
            var autoScaleEntities = true;
            var minScale = DefaultMinScale;
            var minSize = DefaultMinSize;
            var maxScale = DefaultMaxScale;
            var maxSize = DefaultMaxSize;
            // Reads the advanced settings element with owner -1. A missing SystemConfiguration or
            // element skips all the setting lookups below.
            var serializedAdvancedSettings = proxy.EntityManager.SystemConfiguration?
                                                         .GetSystemConfigElement(SystemConfigurationType.AdvancedSettings, -1);
            if (serializedAdvancedSettings != null)
            {
                //Get the list of global settings from the System configuration.
                var advancedSettings = AdvancedSettings.Deserialize(serializedAdvancedSettings)?.Settings;
                if (advancedSettings != null)
                {
                    // Setting names match case-insensitively; when a name occurs more than once,
                    // only the first occurrence is used.
                    var autoScale = advancedSettings.FirstOrDefault(x => string.Equals(x.Name, "Maps.AutoScale", StringComparison.InvariantCultureIgnoreCase));
                    // Anything that bool.TryParse rejects (only "true" or "false", any case, are
                    // accepted) keeps autoScaleEntities at true.
                    if (autoScale != null && bool.TryParse(autoScale.Value, out var value))
                    {
                        autoScaleEntities = value; // There was a stackoverflow here, while fetching the current AutoScale value from the settings system.
                    }

                    var minScaleSettings = advancedSettings.FirstOrDefault(x => string.Equals(x.Name, "Maps.MinScale", StringComparison.InvariantCultureIgnoreCase));
                    if (minScaleSettings != null)
                    {
                        // The return value is ignored. A present but malformed "Maps.MinScale"
                        // value therefore leaves minScale and minSize at whatever TryParseScale
                        // wrote, starting from 0.
                        TryParseScale(minScaleSettings.Value, ref minScale, ref minSize);
                    }

                    var maxScaleSettings = advancedSettings.FirstOrDefault(x => string.Equals(x.Name, "Maps.MaxScale", StringComparison.InvariantCultureIgnoreCase));
                    if (maxScaleSettings != null)
                    {
                        // Same handling as the minimum: a malformed "Maps.MaxScale" value is not
                        // rejected and can leave the maximum at 0.
                        TryParseScale(maxScaleSettings.Value, ref maxScale, ref maxSize);
                    }

                    var timeoutSettings = advancedSettings.FirstOrDefault(x => string.Equals(x.Name, "Maps.Request.TimeoutMs", StringComparison.InvariantCultureIgnoreCase));
                    if (timeoutSettings != null && int.TryParse(timeoutSettings.Value, out var timeout))
                    {
                        // Sets a static on the GMap.NET provider base class, so the timeout
                        // applies to every provider instance in the process.
                        GMap.NET.MapProviders.GMapProvider.TimeoutMs = timeout;
                    }

                    var maxRetryCountSettings = advancedSettings.FirstOrDefault(x => string.Equals(x.Name, "Maps.Request.MaxRetryCount", StringComparison.InvariantCultureIgnoreCase));
                    if (maxRetryCountSettings != null && int.TryParse(maxRetryCountSettings.Value, out var retryCount))
                    {
                        // Also a process-wide static on the GMap.NET provider base, shared by all
                        // providers.
                        GMap.NET.MapProviders.GMapProvider.MaxRetryCount = retryCount;
                    }
                }
            }

            // Feature-flag lookups are wrapped so that a failure there only logs and does not stop
            // the auto-scale values below from being applied.
            try
            {
                // Set feature flags
                Lantedor.Platform.Common.PlatformUIFeatureFlags.MapFlags mapFlags = proxy?.FeatureFlagManager.GetCategory<Lantedor.Platform.Common.PlatformUIFeatureFlags.MapFlags>();

                // The '== true' comparison treats a null flag category as off.
                if (mapFlags?.AlarmInstancesMapObjectProvider == true)
                {
                    ShowAlarmInstances = true;
                }

                if (mapFlags?.ActionsMapObject == true)
                {
                    ShowActionMapObjects = true;
                }
            }
            catch (Exception ex)
            {
                s_logger.TraceError(ex, "Yet another crash caused by feature flags");
            }

            // Applied after the flag block so that these values are set even when the flag lookup
            // threw.
            AutoScaleEntities = autoScaleEntities;
            MinScale = minScale;
            MinSize = minSize;
            MaxScale = maxScale;
            MaxSize = maxSize;
        }

        /// <summary>
        /// Checks whether the background file size is greater than the configured maximum size.
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <param name="errorMessage">Error messsage</param>
        /// <returns>Returns True when file size is greater than the maximum size or the file cannot be read, otherwise returns false</returns>
        public static bool IsMapBackgroundFileTooLarge(string filePath, out string errorMessage)
        {
            // Stays null on the normal 'not too large' path; it is only set when the method
            // returns true.
            errorMessage = null;
            try
            {
                var map = new FileInfo(filePath);
                var fileSize = map.Length;
                // The limit is in megabytes and comes from
                // ImageMapBackgroundProviderConfiguration, default 20. With 20, the threshold is
                // 20 × 1024 × 1024 = 20,971,520 bytes.
                var sizeInMb = ImageMapBackgroundProviderConfiguration.Default.MaxBackgroundImageSizeInMb;

                // The comparison is strict, so a file of exactly the limit passes.
                if (fileSize > sizeInMb * 1024 * 1024)
                {
                    errorMessage = string.Format(TLanguage.GetString(12750), sizeInMb);
                    return true;
                }
            }
            catch (Exception exception)
            {
                // A missing or unreadable file (FileInfo.Length throws, for example, when the file
                // does not exist) is reported as too large, with a message that names the path.
                errorMessage = string.Format(TLanguage.GetString(4700), filePath);
                s_logger?.TraceError(exception);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prefetches map objects.
        /// </summary>
        public static async Task PrefetchAsync(IDatastoreProxy proxy, IList<IMapObject> mapObjects)
        {
            // The work runs on a thread-pool thread, so the blocking entity queries do not run on
            // the caller's thread.
            await Task.Run(() =>
            {
                try
                {
                    // The HashSet removes repeated requests according to PrefetchQueryData's
                    // equality, so shared entities are queried once.
                    var prefetchs = new HashSet<LantedorPrefetch.PrefetchQueryData>();

                    foreach (var mapObject in mapObjects)
                    {
                        // Each map object decides what it needs; null lists and null entries are
                        // skipped.
                        var items = mapObject.Prefetch();
                        if (items != null)
                        {
                            foreach (var item in items)
                            {
                                if (item != null)
                                {
                                    prefetchs.Add(item);
                                }
                            }
                        }
                    }

                    // All requests go out as one batch here before any object is notified.
                    ExecutePrefetch(proxy, prefetchs);

                    // OnPrefetchCompleted runs only after a successful batch. If anything above
                    // throws, no object is notified and the exception is only logged.
                    foreach (var mapObject in mapObjects)
                    {
                        mapObject.OnPrefetchCompleted();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged as warnings and not rethrown, so the returned task
                    // always completes successfully.
                    s_logger.TraceWarning(ex, "Exception while prefetching map objects");
                }
            });
        }

        /// <summary>
        /// Prefetches map items.
        /// </summary>
        public static async Task PrefetchAsync(IDatastoreProxy proxy, IList<IMapObjectView> views)
        {
            // Same flow as the map-object overload, but the views get no completion callback
            // afterwards.
            await Task.Run(() =>
            {
                try
                {
                    var prefetchs = new HashSet<LantedorPrefetch.PrefetchQueryData>();

                    foreach (var view in views)
                    {
                        // Views supply their own prefetch requests; null lists and null entries
                        // are dropped.
                        var items = view.Prefetch();
                        if (items != null)
                        {
                            foreach (var item in items)
                            {
                                if (item != null)
                                {
                                    prefetchs.Add(item);
                                }
                            }
                        }
                    }

                    ExecutePrefetch(proxy, prefetchs);
                }
                catch (Exception ex)
                {
#pragma warning disable CA1848
                    s_logger.TraceWarning(ex, "Exception while prefetching map items");
#pragma warning restore CA1848
                }
            });
        }


        /// <summary>
        /// Same batching as PrefetchAsync for views, but each view builds its requests with access
        /// to the proxy through PrefetchExtended.
        /// </summary>
        public static async Task PrefetchExtendedAsync(IDatastoreProxy proxy, IList<IMapObjectView> views)
        {
            await Task.Run(() =>
            {
                try
                {
                    var prefetchs = new HashSet<LantedorPrefetch.PrefetchQueryData>();

                    foreach (var view in views)
                    {
                        var items = view.PrefetchExtended(proxy);
                        if (items != null)
                        {
                            foreach (var item in items)
                            {
                                if (item != null)
                                {
                                    prefetchs.Add(item);
                                }
                            }
                        }
                    }

                    // Runs after every view has contributed, so shared entities are fetched once
                    // across the whole list.
                    ExecutePrefetch(proxy, prefetchs);
                }
                catch (Exception ex)
                {
#pragma warning disable CA1848
					// Failures are logged and swallowed, like the other prefetch overloads.
					s_logger.TraceWarning(ex, "Exception while prefetching map items");
#pragma warning restore CA1848
                }
            });
        }

        /// <summary>
        /// Builds menu items.
        /// </summary>
        public static IList<System.Windows.Controls.Control> BuildMenuItems(IWorkspace workspace, IMapInstance mapInstance, MapItem mapItem, System.Guid entity)
        {
            // A null item yields an empty list rather than an exception, because the overload
            // below needs mapItem.Location.
            if (mapItem == null)
            {
                return new List<Control>();
            }

            return BuildMenuItems(workspace, mapInstance, mapItem, entity, mapItem.Location);
        }

        /// <summary>
        /// Builds menu items.
        /// </summary>
        public static IList<Control> BuildMenuItems(IWorkspace workspace, IMapInstance mapInstance, MapItem mapItem, System.Guid entity, Coordinate location)
        {
            var menuItems = new List<Control>();
            if (mapItem != null)
            {
                // Contextual actions come first, followed by their separator. The item's own
                // entries are appended after them.
                menuItems.AddRange(BuildMenuItemsImp(workspace, mapInstance, location, entity, mapItem.IsInDesignerMode, mapItem));

                var itemMenu = mapItem.AppendContextMenuItems();
                if (itemMenu != null)
                {
                    // Null entries from the item are filtered out before the separator cleanup.
                    menuItems.AddRange(itemMenu.Where(item => item != null));
                }

                // Runs after all entries are added, so separators left at the start, at the end or
                // side by side by the merged list can be hidden.
                ContextMenuHelper.HideUselessSeparators(menuItems, true);
            }

            return menuItems;
        }

        /// <summary>
        /// Builds menu items.
        /// </summary>
        public static IList<Control> BuildMenuItems(IWorkspace workspace, IMapInstance mapInstance, Coordinate location, Guid entityId, bool editMode, UIElement target)
        {
            // Unlike the MapItem overloads, this one adds no item-specific entries, only the
            // contextual actions and their separator.
            var menuItems = BuildMenuItemsImp(workspace, mapInstance, location, entityId, editMode, target);
            ContextMenuHelper.HideUselessSeparators((IList)menuItems, true);

            return menuItems;
        }

        /// <summary>
        /// Shared by all BuildMenuItems overloads. It returns an empty list when there is no map
        /// instance or when the instance is not an IMapHost, because the action context needs the
        /// host's map and view area.
        /// </summary>
        private static IList<Control> BuildMenuItemsImp(IWorkspace workspace, IMapInstance mapInstance, Coordinate location, Guid entityId, bool editMode, UIElement target)
        {
            var menuItems = new List<Control>();

            if (mapInstance == null)
            {
                return menuItems;
            }

            var engineId = MappingHelper.GetMappingIdentifier(mapInstance.MapEngine);
            if (mapInstance is IMapHost host)
            {
                var contextualActionsService = workspace.Services.Get<IContextualActionsService>();
                // The context carries the target element, the hosted map's id (Guid.Empty when
                // there is no map), the clicked location, the visible area, the single entity as a
                // list, the edit mode and the engine identifier.
                var context = new MapContextualActionContext(target, host.GetMap()?.EntityGuid ?? Guid.Empty, location, host.ViewArea, entityId.ObjectToList(), editMode, engineId);
                var contextualActions = contextualActionsService.BuildMenuItems(context);

                if (contextualActions.Count > 0)
                {
                    menuItems.AddRange(contextualActions);
                }

                // A trailing separator is added only when actions exist. HideUselessSeparators in
                // the callers hides it when nothing follows.
                if (contextualActions.Count > 0)
                {
                    // Add separator
                    Separator separator = new Separator();
                    separator.Style = m_separatorStyle;
                    menuItems.Add(separator);
                }
            }

            return menuItems;
        }

        /// <summary>
        /// Computes the bounding box given a list of map objects
        /// </summary>
        /// <param name="mapObjects">Map objects selected</param>
        /// <param name="padding">Padding to add around the outer limits, unit is the same as coordinate (degree)</param>
        /// <returns></returns>
        public static LatLngRectangle ComputeBoundingBox(IList<IMapObject> mapObjects, double padding = 0.0001)
        {
            // LINQ Min and Max throw on an empty list, so callers must pass at least one map
            // object.
            var minLatitude = mapObjects.Min(mo => mo.Latitude);
            var minLongitude = mapObjects.Min(mo => mo.Longitude);
            var maxLatitude = mapObjects.Max(mo => mo.Latitude);
            var maxLongitude = mapObjects.Max(mo => mo.Longitude);
            // The padding argument applies only along an axis where every object shares the same
            // value; otherwise that axis is padded by half its span.
            double paddingLatitude = padding;
            double paddingLongitude = padding;

            if (minLatitude != maxLatitude)
            {
                // For latitudes 45 and 46 the padding is 0.5, so the box runs from 44.5 to 46.5,
                // which is twice the objects' spread.
                paddingLatitude = (maxLatitude - minLatitude) / 2;
            }

            if (minLongitude != maxLongitude)
            {
                paddingLongitude = (maxLongitude - minLongitude) / 2;
            }

            // Arguments follow the order top, left, bottom, right. Each edge is clamped to the
            // valid latitude range of ±90 or longitude range of ±180.
            return new LatLngRectangle(Math.Min(90, maxLatitude + paddingLatitude), Math.Max(-180, minLongitude - paddingLongitude), Math.Max(-90, minLatitude - paddingLatitude), Math.Min(180, maxLongitude + paddingLongitude));
        }
        /// <summary>
        /// Calculates the boundaries of the map, according to its location.
        /// </summary>
        public static MapItemBounds CalculateItemBounds(IMapEngine mapEngine, IBOMap map)
        {
            // Returns null rather than throwing when either input is missing.
            if (mapEngine == null || map == null)
            {
                return null;
            }

            MapItemBounds bounds;
            // For a georeferenced image map, the bounds come from the engine's own
            // logical-to-pixel mapping.
            if (map.GeoReference != null && map.GeoReference.IsValid)
            {
                //Compute overflowed top-left and bottom-right coordinates.
                var pxTopLeft = mapEngine.LogicalToPixel(new Point(-0.2, -0.2));
                var pxTopRight = mapEngine.LogicalToPixel(new Point(1.2, -0.2));
                var pxBottomRight = mapEngine.LogicalToPixel(new Point(1.2, 1.2));
                var pxBottomLeft = mapEngine.LogicalToPixel(new Point(-0.2, 1.2));

                var coordTopLeft = mapEngine.PixelToCoordinate(pxTopLeft);
                // Each corner is clamped to latitudes ±85 and longitudes ±180 before it is
                // projected back to pixels.
                coordTopLeft = new Lantedor.Geometry.Coordinate(MathHelper.Clamp(coordTopLeft.Latitude, -85, 85), MathHelper.Clamp(coordTopLeft.Longitude, -180, 180));
                var coordTopRight = mapEngine.PixelToCoordinate(pxTopRight);
                coordTopRight = new Lantedor.Geometry.Coordinate(MathHelper.Clamp(coordTopRight.Latitude, -85, 85), MathHelper.Clamp(coordTopRight.Longitude, -180, 180));
                var coordBottomRight = mapEngine.PixelToCoordinate(pxBottomRight);
                coordBottomRight = new Lantedor.Geometry.Coordinate(MathHelper.Clamp(coordBottomRight.Latitude, -85, 85), MathHelper.Clamp(coordBottomRight.Longitude, -180, 180));
                var coordBottomLeft = mapEngine.PixelToCoordinate(pxBottomLeft);
                coordBottomLeft = new Lantedor.Geometry.Coordinate(MathHelper.Clamp(coordBottomLeft.Latitude, -85, 85), MathHelper.Clamp(coordBottomLeft.Longitude, -180, 180));

                bounds = new MapItemBounds { IsGeolocalized = true, GeoBounds = new List<LantedorPointD> { coordTopLeft, coordTopRight, coordBottomRight, coordBottomLeft }, Bounds = new List<Point>() };
                // Corners that the engine cannot project are skipped, so Bounds can hold fewer
                // than four points in this branch.
                foreach (var item in bounds.GeoBounds)
                {
                    var mapBound = mapEngine.CoordinateToPixel(item);
                    if (mapBound.HasValue)
                    {
                        bounds.Bounds.Add(mapBound.Value);
                    }
                }
            }
            else if (map.GeoLocalized && mapEngine != null)
            {
                // Corners are top-left (85, -180), top-right (85, 180), bottom-right (-85, 180)
                // and bottom-left (-85, -180), which covers the whole world within ±85 latitude.
                var maxLatitude = 85;
                var maxLongitude = -180;
                var minLatitude = 85;
                var minLongitude = 180;
                var geoTopLeft = new Lantedor.Geometry.Coordinate(maxLatitude, maxLongitude);
                var geoTopRight = new Lantedor.Geometry.Coordinate(maxLatitude, minLongitude);
                var geoBottomRight = new Lantedor.Geometry.Coordinate(-minLatitude, minLongitude);
                var geoBottomLeft = new Lantedor.Geometry.Coordinate(-minLatitude, maxLongitude);
                bounds = new MapItemBounds { IsGeolocalized = true, GeoBounds = new List<LantedorPointD> { geoTopLeft, geoTopRight, geoBottomRight, geoBottomLeft }, Bounds = new List<Point>() };
                foreach (var item in bounds.GeoBounds)
                {
                    var mapBound = mapEngine.CoordinateToPixel(item);
                    if (mapBound.HasValue)
                    {
                        bounds.Bounds.Add(mapBound.Value);
                    }
                }

                // Falls back to the control's pixel rectangle when fewer than four corners
                // projected, when any corner is NaN, or when the top-left corner (index 0) is not
                // strictly left of and above the bottom-right corner (index 2).
                if (bounds.Bounds.Count() < 4 || bounds.Bounds.Any(p => double.IsNaN(p.X) || double.IsNaN(p.Y)) || (bounds.Bounds[0].X >= bounds.Bounds[2].X || bounds.Bounds[0].Y >= bounds.Bounds[2].Y))
                {
                    bounds = GetDefaultBounds(mapEngine);
                }
            }
            else
            {
                //Compute top left coordinates.
                long maxLatitude = (1 << map.MaxZoom) * 256L;
                var geoTopLeft = new Lantedor.Geometry.Coordinate(maxLatitude, -maxLatitude);
                var geoTopRight = new Lantedor.Geometry.Coordinate(maxLatitude, maxLatitude);
                var geoBottomRight = new Lantedor.Geometry.Coordinate(-maxLatitude, maxLatitude);
                var geoBottomLeft = new Lantedor.Geometry.Coordinate(-maxLatitude, -maxLatitude);
                bounds = new MapItemBounds { IsGeolocalized = false, GeoBounds = new List<LantedorPointD> { geoTopLeft, geoTopRight, geoBottomRight, geoBottomLeft }, Bounds = new List<Point>() };
                foreach (var item in bounds.GeoBounds)
                {
                    var mapBound = mapEngine.CoordinateToPixel(item);
                    if (mapBound.HasValue)
                    {
                        bounds.Bounds.Add(mapBound.Value);
                    }
                }
            }

            return bounds;
        }

        /// <summary>
        /// Retrieves the map objects that enclose the location.
        /// </summary>
        public static IList<IMapObject> Geofence(IDatastoreProxy proxy, Coordinate location, bool supportsPolylines)
        {
            // Passing a null map id makes GeofenceImp use the default system map. The result is
            // the list of shapes that contain the single location, possibly empty.
            return GeofenceImp(proxy, null, new List<Coordinate> { location }, supportsPolylines)?.FirstOrDefault()?.Item2;
        }

        public static IList<IMapObject> Geofence(IDatastoreProxy proxy, Coordinate location, Guid mapId, bool supportsPolylines)
        {
            // Same as above but against an explicit map.
            return GeofenceImp(proxy, mapId, new List<Coordinate> { location }, supportsPolylines)?.FirstOrDefault()?.Item2;
        }

        public static IList<Tuple<Coordinate, IList<IMapObject>>> Geofence(IDatastoreProxy proxy, IList<Coordinate> locations, Guid mapId, bool supportsPolylines)
        {
            // Returns one tuple per input location, in input order, each pairing the location with
            // the shapes that contain it.
            return GeofenceImp(proxy, mapId, locations, supportsPolylines);
        }

        /// <summary>
        /// Gets address from google maps api.
        /// </summary>
        public static string GetAddress(IWorkspace workspace, double latitude, double longitude)
        {
            // The key is the client id configured for the map provider with this fixed id. Without
            // a key, no request is made.
            var apiKey = MappingHelper.GetMapProviderClientId(workspace, new Guid("{d7287da0-a7ff-405f-8166-b6baf26d066c}"));
            if (string.IsNullOrEmpty(apiKey))
            {
                return string.Empty;
            }

            // Coordinates are formatted with the invariant culture so the query always uses '.'
            // decimals, for example "45.5,-73.6" and never "45,5".
            var address = "https://maps.googleapis.com/maps/api/geocode/json?latlng=" + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture) + "&sensor=true";
            // The key is appended only to url. The logged messages below use address, so the key
            // stays out of the logs.
            var url = address + "&key=" + apiKey;
            var request = (HttpWebRequest)WebRequest.Create(url);

            try
            {
                // GetResponse runs inside the try, so HTTP error statuses arrive as a WebException
                // and are handled below.
                using (var response = request.GetResponse().GetResponseStream())
                {
                    if (response != null)
                    {
                        var json = JObject.Parse(new StreamReader(response, Encoding.UTF8).ReadToEnd());

                        var errorMessage = json["error_message"];
                        // An error_message with content means the service rejected the request;
                        // the method then returns an empty string.
                        if (errorMessage != null && errorMessage.HasValues)
                        {
                            s_logger.TraceDebug($"Error while GetAddress from {address}: {errorMessage}");
                            return string.Empty;
                        }

                        var results = json["results"];
                        if (results != null && results.HasValues)
                        {
                            // Only the first result is used. The answer joins the short names of
                            // its first two address components with a space, and fewer than two
                            // components give an empty string.
                            var addresses = results[0]["address_components"];
                            if (addresses != null && addresses.Count() > 1)
                            {
                                return addresses[0]["short_name"] + " " + addresses[1]["short_name"];
                            }
                        }
                    }
                }
            }
            catch (WebException wEx)
            {
                // The error body, when the exception carries a response, is read only for the
                // debug log; the method still returns an empty string.
                using (var response = wEx.Response?.GetResponseStream())
                {
                    if (response != null)
                    {
                        string responseString = new StreamReader(response, Encoding.GetEncoding("utf-8")).ReadToEnd();
                        s_logger.TraceDebug("Error while GetAddress from " + address + ": " + responseString);
                    }

                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets a microsoft geometry object from map engine and from an item boundaries.
        /// </summary>
        public static SqlGeometry GetDbGeoMetry(IMapEngine mapEngine, IFieldOfViewBlockingItem item)
        {
            // Builds a SqlGeometry in pixel space from the item's coordinates. Two points become a
            // LINESTRING; more points become a POLYGON, reordered when the given order would cross
            // itself.
            var nfi = InvariantNumberFormatInfo;

            //map physical polygon
            var piPortalPoints = new List<Point>();
            foreach (var b in item.Points)
            {
                // Item points store longitude in X and latitude in Y, hence the swap. A point that
                // the engine cannot project falls back to (0, 0).
                piPortalPoints.Add(mapEngine.CoordinateToPixel(new Coordinate(b.Y, b.X)) ?? new Point());
            }

            // Special case for polyline with dot = make a connection between first and las
            if (piPortalPoints.Count == 2)
            {
                // WKT wants "x y" pairs separated by commas, for example "LINESTRING (10 20, 30
                // 40)".
                return SqlGeometry.STLineFromText(new SqlChars(
                    "LINESTRING (" +
                    piPortalPoints[0].X.ToString(nfi) + " " + piPortalPoints[0].Y.ToString(nfi) + ", " +
                    piPortalPoints[1].X.ToString(nfi) + " " + piPortalPoints[1].Y.ToString(nfi) + ")"), DefaultCoordinateSystemId);
            }

            StringBuilder sb = new StringBuilder();

            // Find the points with the max and min x and y
            double maxY = piPortalPoints.Select(k => k.Y).Max();
            double minY = piPortalPoints.Select(k => k.Y).Min();
            double minX = piPortalPoints.Select(k => k.X).Min();
            // After the subtraction, maxX holds the width, so intersectX is the horizontal middle.
            // For xs 10 to 30 and ys 0 to 40, the centre is (20, 20).
            double maxX = piPortalPoints.Select(k => (k.X)).Max() - minX;
            double intersectX = (maxX) / 2 + minX;
            double intersectY = (maxY - minY) / 2 + minY;

            // Given the new center, sort the points Clockwise
            Point intersection = new Point(intersectX, intersectY);

            // Do not type as var (need to clone list)
            List<Point> rotatedpoints = new List<Point>();
            if (item.CanRotate && Math.Abs(item.Rotation) > double.Epsilon)
            {
                foreach (Point point in piPortalPoints)
                {
                    // Every point is rotated about the bounding-box centre by the item's rotation
                    // before the shape is checked and written.
                    rotatedpoints.Add(GeoTools.GetRotatedPoint(point, intersection, item.Rotation));
                }
            }
            else
            {
                // Without rotation, the list is shared rather than copied, so the sort below
                // reorders piPortalPoints as well. Both are local to this call.
                rotatedpoints = piPortalPoints;
            }

            List<LineGeometry> lines = new List<LineGeometry>();
            // Builds closed edges: for points p0..p3 they are p0-p1, p1-p2, p2-p3 and the closing
            // edge p3-p0.
            for (int i = 0; i < rotatedpoints.Count; i++)
            {
                if (i + 1 < rotatedpoints.Count)
                {
                    var startPoint = rotatedpoints[i];
                    var endPoint = rotatedpoints[i + 1];
                    lines.Add(new LineGeometry(startPoint, endPoint));
                }
                else
                {
                    lines.Add(new LineGeometry(rotatedpoints[i], rotatedpoints[0]));
                }
            }

            // Check to see if the polygon is not in "A-like" shape

            // Check for intersections between lines from the first to third point and third to fifth point
            bool wrongOrder = false;

            foreach (var line in lines)
            {
                if (wrongOrder) break;

                foreach (var item1 in lines)
                {
                    // Pairs of edges that share any endpoint are skipped, because adjacent edges
                    // always touch and an edge always meets itself. Only crossings of non-adjacent
                    // edges count.
                    if (line.StartPoint != item1.StartPoint && line.EndPoint != item1.EndPoint
                                                     && line.StartPoint != item1.StartPoint && line.StartPoint != item1.EndPoint
                                                     && line.EndPoint != item1.StartPoint && line.EndPoint != item1.EndPoint)
                    {
                        // For a square listed as p0, p2, p1, p3, the edges p0-p2 and p1-p3 are
                        // diagonals that cross, so the points get reordered.
                        if (GeoTools.IsIntersecting(line.StartPoint, line.EndPoint, item1.StartPoint, item1.EndPoint))
                        {
                            wrongOrder = true;
                            break;
                        }
                    }
                }
            }

            // Check for identical points
            foreach (var point in rotatedpoints)
            {
                if (wrongOrder) break;
                // Each point matches itself once. The flag absorbs that first match, and a second
                // match means the point appears twice in the list.
                bool doSubtraction = true;

                foreach (var point1 in rotatedpoints)
                {
                    if (point.Equals(point1))
                    {
                        if (doSubtraction)
                        {
                            doSubtraction = false;
                        }
                        else
                        {
                            wrongOrder = true;
                            break;
                        }
                    }
                }
            }

            // Perform the ordering if wrongOrder
            if (wrongOrder)
            {
                // The sort is by angle around the bounding-box centre, which turns a self-crossing
                // or repeated-point outline into a simple ring for shapes that are roughly convex
                // around that centre.
                rotatedpoints.Sort(new ClockwisePointComparer(intersection));
            }

            // Repeated points are written once. The first point is then appended again because a
            // WKT polygon ring must be closed, for example "0 0,10 0,10 10,0 10,0 0".
            rotatedpoints.Distinct().ForEach(p => sb.Append(p.X.ToString(nfi) + " " + p.Y.ToString(nfi) + ","));
            sb.Append(rotatedpoints[0].X.ToString(nfi) + " " + rotatedpoints[0].Y.ToString(nfi));

            try
            {
                var geometry = SqlGeometry.STPolyFromText(new SqlChars("POLYGON((" + sb + "))"), DefaultCoordinateSystemId);
                // STIsValid rejects rings that are still self-intersecting or degenerate. Such
                // shapes, and text that fails to parse, give null instead of an exception.
                return geometry?.STIsValid().Value == true ? geometry : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Falls back to the engine control's full pixel rectangle, listed clockwise from (0, 0).
        /// IsGeolocalized is not set here, and an engine that is not a FrameworkElement gets no
        /// Bounds assigned.
        /// </summary>
        public static MapItemBounds GetDefaultBounds(IMapEngine mapEngine)
        {
            var bounds = new MapItemBounds();
            if (mapEngine is FrameworkElement frameworkElement)
            {
                bounds.Bounds = new List<Point> { new Point(0, 0), new Point(frameworkElement.ActualWidth, 0), new Point(frameworkElement.ActualWidth, frameworkElement.ActualHeight), new Point(0, frameworkElement.ActualHeight) };
            }

            return bounds;
        }

        /// <summary>
        /// Gets the default map provider of the system.
        /// </summary>
        public static Guid GetDefaultMapProvider(IDatastoreProxy proxy)
        {
            // Returns the id of the first provider flagged IsDefault. When there is no proxy, no
            // map-management XML or no default provider, it returns Guid.Empty.
            if (proxy != null)
            {
                var mapManagement = GetSystemConfigMapManagement(proxy);
                if (mapManagement != null)
                {
                    foreach (var provider in mapManagement.MapProviders)
                    {
                        if (provider.IsDefault)
                        {
                            return provider.ProviderId;
                        }
                    }
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns the current Map that will be used in Sentinel.
        /// If the default map is not geolocalized, use the default map of the role.
        /// </summary>
        public static Guid GetDefaultSystemMap(IDatastoreProxy proxy)
        {
            var mapGuid = Guid.Empty;
            // A null proxy is absorbed by GetSystemConfigMapManagement's catch and yields
            // Guid.Empty here.
            var mapManagement = GetSystemConfigMapManagement(proxy);
            if (mapManagement != null)
            {
                //Verify that the default map of the system is geolocalized.
                var area = proxy.EntityManager.GetEntity<IBOArea>(mapManagement.DefaultMapId);
                var map = proxy.EntityManager.GetEntity<IBOMap>(area?.Map ?? mapManagement.DefaultMapId);
                // A missing map counts as not geolocalized, so both cases fall back to the role's
                // default map.
                if (map?.GeoLocalized != true)
                {
                    map = proxy.EntityManager.GetEntity<IBOMap>(mapManagement.DefaultRoleMapId);
                }

                if (map != null)
                {
                    mapGuid = map.EntityGuid;
                }
            }

            return mapGuid;
        }

        /// <summary>
        /// Reads the same map-management XML as GetDefaultSystemMap but returns the role map id
        /// directly, without checking that it exists.
        /// </summary>
        public static Guid GetDefaultRoleMapId(IDatastoreProxy proxy)
        {
            var mapManagement = GetSystemConfigMapManagement(proxy);
            if (mapManagement != null)
            {
                return mapManagement.DefaultRoleMapId;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Retrieves the map management from the System Configuration XML element.
        /// </summary>
        private static XmlMapManagement GetSystemConfigMapManagement(IDatastoreProxy proxy)
        {
            // Any failure, including a null proxy reaching proxy.EntityManager, is logged at debug
            // level and turned into null. Callers therefore only need to null-check the result.
            try
            {
                var systemConfiguration = proxy.EntityManager.SystemConfiguration;
                if (systemConfiguration != null)
                {
                    return XmlMapManagement.Deserialize(systemConfiguration.GetSystemConfigElement(SystemConfigurationType.MapManagement, Guids.SystemConfiguration));
                }
            }
            catch (Exception exception)
            {
                s_logger.TraceDebug(exception, "Unable to retrieve the map management XML from the system configuration.");
            }

            return null;
        }

        /// <summary>
        /// Returns a normalized size of an image that can works in LogicalToPixel.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static Point GetImageRatio(BitmapSource source)
        {
            Point ratio = new Point(1, 1);
            if (source != null)
            {
                // A null source keeps the neutral ratio of (1, 1).
                ratio = GetImageRatio(source.Width, source.Height);
            }

            return ratio;
        }

        /// <summary>
        /// Returns a normalized size of an given size that can works in LogicalToPixel.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Point GetImageRatio(double width, double height)
        {
            Point ratio = new Point(1, 1);
            // The longer side becomes 1 and the shorter side its fraction. For example, 800 × 400
            // gives (1, 0.5), 400 × 800 gives (0.5, 1), and a square gives (1, 1).
            if (width > height)
            {
                ratio.Y = height / width;
            }
            else if (width < height)
            {
                ratio.X = width / height;
            }

            return ratio;
        }

        /// <summary>
        /// Sets the position of the item according to the points.
        /// </summary>
        public static void SetPosition(MapItem item, PointCollection points, IMapEngine mapEngine)
        {
            // A null collection, a null engine or an empty collection leaves the item untouched.
            if (points == null || mapEngine == null || !points.Any())
            {
                return;
            }

            var minX = points.Select(p => p.X).Min();
            var maxX = points.Select(p => p.X).Max();
            var minY = points.Select(p => p.Y).Min();
            var maxY = points.Select(p => p.Y).Max();
            var width = Math.Abs(maxX - minX);
            var height = Math.Abs(maxY - minY);

            // The pixel bounding box of the points is converted back through its top-left and
            // bottom-right corners.
            var rect = new Rect(minX, minY, width, height);
            Coordinate topLeftCoordinate = mapEngine.PixelToCoordinate(rect.TopLeft);
            Coordinate bottomRightCoordinate = mapEngine.PixelToCoordinate(rect.BottomRight);

            // The centre coordinate becomes the item position, and the coordinate span becomes
            // RelativeHeight and RelativeWidth. For example, corners (46, -74) and (45, -73) give
            // centre (45.5, -73.5), height 1 and width 1.
            var latitude = topLeftCoordinate.Latitude - ((topLeftCoordinate.Latitude - bottomRightCoordinate.Latitude) / 2);
            var longitude = topLeftCoordinate.Longitude + ((bottomRightCoordinate.Longitude - topLeftCoordinate.Longitude) / 2);
            var relativeHeight = topLeftCoordinate.Latitude - bottomRightCoordinate.Latitude;
            var relativeWidth = bottomRightCoordinate.Longitude - topLeftCoordinate.Longitude;
            item.Latitude = latitude;
            item.Longitude = longitude;
            item.RelativeHeight = relativeHeight;
            item.RelativeWidth = relativeWidth;
        }

        /// <summary>
        /// Returns the list of sibling floors accessible from a map.
        /// </summary>
        /// <param name="proxy">Data store proxy used to fetch the entities</param>
        /// <param name="floorArea">A floor area to hint which map to retrieve [IBOArea.EntityGuid]</param>
        /// <param name="mapId">Id of the map</param>
        /// <returns>The floor hierarchy</returns>
        public static HashSet<System.Guid> GetSiblingFloors(IDatastoreProxy proxy, System.Guid floorArea, System.Guid mapId)
        {
            // Finds maps that are siblings of the given map: the maps of the children of the
            // parent area that holds the map's associated area, kept only when they carry floor
            // information.
            var siblingsMaps = new HashSet<System.Guid>(FairGuidComparer.Default);

            // Get the map associated with the Guid
            var map = proxy.EntityManager.GetEntity<IBOMap>(mapId);

            if (map == null)
            {
                // No map found, return an empty list
                return new HashSet<System.Guid>();
            }

            // Compute possible location using associated area.
            var associatedArea = map.AssociatedArea;

            // When possible use the associated area
            if (associatedArea != System.Guid.Empty)
            {
                var supportMap = proxy.EntityManager.GetEntity<IBOSupportMaps>(associatedArea);

                if (supportMap != null)
                {
                    // With an empty floorArea, the first parent is taken. Otherwise only the
                    // parent equal to floorArea is used. In both cases at most one parent is
                    // expanded.
                    foreach (var parent in supportMap.HierarchicalParents)
                    {
                        if (floorArea == System.Guid.Empty || floorArea == parent)
                        {
                            // Found the parent area.
                            var area = proxy.EntityManager.GetEntity<IBOEntity>(parent);

                            if (area == null)
                            {
                                // Area not found
                                break;
                            }

                            // Loads all the children in one batch before they are fetched one by
                            // one below.
                            PrefetchHelper.PrefetchEntitiesStandard(proxy, area.HierarchicalChildren, ValidFlags.EntityExists);

                            foreach (var child in area.HierarchicalChildren)
                            {
                                var supportMapChildren = proxy.EntityManager.GetEntity<IBOSupportMaps>(child);
                                // Children without a map (Guid.Empty) are skipped.
                                if (supportMapChildren != null && supportMapChildren.Map != System.Guid.Empty)
                                {
                                    siblingsMaps.Add(supportMapChildren.Map);
                                }
                            }

                            break;
                        }
                    }
                }
            }

            // Filter the maps from the siblings maps hierarchy to take only the validity support area.
            var resultMaps = new HashSet<System.Guid>(FairGuidComparer.Default);
            // The sibling maps are prefetched together before the FloorInfo check. Maps with no
            // FloorInfo are dropped from the result.
            PrefetchHelper.PrefetchEntitiesStandard(proxy,
                                                    siblingsMaps,
                                                    Synergis.Common.Enumerations.EntityType.Map,
                                                    ValidFlags.EntityExists);
            foreach (var siblingId in siblingsMaps)
            {
                var siblinMap = proxy.EntityManager.GetEntity<IBOMap>(siblingId);
                if (siblinMap?.FloorInfo != null)
                {
                    resultMaps.Add(siblingId);
                }
            }

            return resultMaps;
        }

        /// <summary>
        /// Computes the areas that are not directly bound to a location on the given map.
        /// </summary>
        /// <param name="proxy">Proxy to query the service</param>
        /// <param name="map">Map</param>
        /// <returns>Returns th List of IBOArea that are candidates</returns>
        public static HashSet<System.Guid> GetOrphanFloorData(IDatastoreProxy proxy, System.Guid map)
        {
            // Returns the floor entries of the map whose area, or system configuration, has no
            // child bound to this same map. Entries of any other entity type are ignored.
            var result = new HashSet<System.Guid>(new FairGuidComparer());

            // Get the map associated with the Guid
            var bomap = proxy.EntityManager.GetEntity<IBOMap>(map);
            if (bomap != null)
            {
                // FloorInfo is read without a null check once the map exists; its keys are the
                // candidate floor entities.
                PrefetchHelper.PrefetchEntitiesStandard(proxy,
                                                        bomap.FloorInfo.Keys,
                                                        ValidFlags.ValidityPeriod);
                foreach (var floorKV in bomap.FloorInfo)
                {
                    //USING DIRECTORY API TO GET THE RIGHT AREAS
                    var entity = proxy.EntityManager.GetEntity<IBOEntity>(floorKV.Key);
                    if (entity is IBOArea || entity is IBOSystemConfiguration)
                    {
                        PrefetchHelper.PrefetchEntitiesStandard(proxy,
                                                                entity.HierarchicalChildren,
                                                                ValidFlags.EntityExists);

                        var isBoundToLocation = false;
                        foreach (var child in entity.HierarchicalChildren)
                        {
                            var supportMaps = proxy.EntityManager.GetEntity<IBOSupportMaps>(child);

                            // One child whose support maps point at this map is enough to mark the
                            // floor as bound, so the search stops there.
                            if (supportMaps != null && supportMaps.Map == map)
                            {
                                isBoundToLocation = true;
                                break;
                            }
                        }

                        if (!isBoundToLocation)
                        {
                            result.Add(entity.EntityGuid);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an entity name.
        /// </summary>
        public static string GetEntityName(IDatastoreProxy proxy, System.Guid entityId)
        {
            // A missing proxy, an empty id or an unknown entity all give an empty string rather
            // than null.
            if (proxy == null || entityId == System.Guid.Empty)
            {
                return string.Empty;
            }
            var entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity == null)
            {
                return string.Empty;
            }

            return entity.Name;
        }

        /// <summary>
        /// Returns logical list of all entities that are linked to an entity.
        /// Most of the time the list will contain only the entity itself, but for a device, it will also contain its logical parent.
        /// </summary>
        /// <param name="proxy">Proxy to fetch entities</param>
        /// <param name="entityId">Entity id to use</param>
        /// <returns>Returns a list of entity guids</returns>
        public static List<System.Guid> GetLinkedEntities(IDatastoreProxy proxy, System.Guid entityId)
        {
            // The result always ends up containing entityId itself, added last unless a case below
            // already added it.
            if (proxy == null || entityId == System.Guid.Empty)
            {
                return new List<System.Guid>();
            }

            var result = new List<System.Guid>();

            var entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity != null)
            {
                // Each container type contributes its children. Types not listed add nothing
                // beyond the entity itself.
                switch (entity.Type)
                {
                    case Lantedor.Synergis.Common.Enumerations.EntityType.Area:
                        var area = proxy.EntityManager.GetEntity<IBOArea>(entityId);
                        if (area != null)
                        {
                            result.AddRange(area.Children);
                        }
                        break;
                    case Lantedor.Synergis.Common.Enumerations.EntityType.Door:
                        var door = proxy.EntityManager.GetEntity<IBODoor>(entityId);
                        if (door != null)
                        {
                            result.AddRange(door.Children);
                        }
                        break;
                    case Lantedor.Synergis.Common.Enumerations.EntityType.IntrusionArea:
                        var intrusionArea = proxy.EntityManager.GetEntity<IBOIntrusionArea>(entityId);
                        if (intrusionArea != null)
                        {
                            result.AddRange(intrusionArea.Children);
                        }
                        break;
                    case Lantedor.Synergis.Common.Enumerations.EntityType.Zone:
                        var zone = proxy.EntityManager.GetEntity<IBOZone>(entityId);
                        if (zone != null)
                        {
                            result.AddRange(zone.Children);
                        }
                        break;
                    case Lantedor.Synergis.Common.Enumerations.EntityType.Map:
                        // For a map, the first area or keypad zone whose access point group links
                        // to this map is found. That entity and its children are added ahead of
                        // the map id.
                        var filter = new List<Synergis.Common.Enumerations.EntityType>
                        {
                            Synergis.Common.Enumerations.EntityType.Area,
                            Synergis.Common.Enumerations.EntityType.KeypadZone
                        };
                        var accessPointGroup = new AccessPointGroupPageQuery(filter) { Links = new List<System.Guid> { entityId } };
                        var queryResults = proxy.EntityManager.ExecuteEntityQuery(accessPointGroup);
                        if (queryResults != null && queryResults.ResultCount > 0)
                        {
                            var first = queryResults.Results.FirstOrDefault();
                            var map = proxy.EntityManager.GetEntity<IBOSupportMaps>(first);
                            if (map != null)
                            {
                                result.Add(first);
                                result.AddRange(map.Children);
                            }
                        }
                        break;
                    case Lantedor.Synergis.Common.Enumerations.EntityType.Camera:
                    case Lantedor.Synergis.Common.Enumerations.EntityType.Reader:
                        // Cameras and readers contribute the devices of the unit loaded under the
                        // same id.
                        var unit = proxy.EntityManager.GetEntity<IBOUnit>(entityId);
                        if (unit != null)
                        {
                            result.AddRange(unit.Devices);
                        }
                        break;

                    case Lantedor.Synergis.Common.Enumerations.EntityType.Input:
                        //Verify if devices is a translatable.
                        var device = proxy.EntityManager.GetEntity<IBODevice>(entityId);
                        if (device != null)
                        {
                            // A translatable input also brings its physical parent, which is
                            // placed before the input. Because the input is added here, the final
                            // check does not add it again.
                            if (device is ITranslatableBODevice td)
                            {
                                result.Add(td.PhysicalParent);
                            }
                            result.Add(entityId);
                        }
                        break;
                }
            }

            if (!result.Contains(entityId))
            {
                result.Add(entityId);
            }

            return result;
        }

        /// <summary>
        /// Returns the pixel size of the map object rendered.
        /// </summary>
        /// <param name="view">View to output the real size, a map view expands / shrinks to fit the aspect ratio.</param>
        /// <returns>The real scaled size of the object</returns>
        public static System.Windows.Size GetMapObjectViewRealSize(IMapObjectView view)
        {
            // Starts from the view's rendered size and shrinks one side to the visible content's
            // aspect ratio. Other view types keep the raw size.
            System.Windows.Size viewSize = new System.Windows.Size(view.ActualWidth, view.ActualHeight);

            // Take care about maps
            if (view is Lantedor.Platform.Maps.Items.Map mv)
            {
                if (mv.Thumbnail is ImageSource imageSource)
                {
                    // Compute item's aspect ratio
                    var itemAspect = viewSize.Width / viewSize.Height;

                    // Compute source's aspect ratio
                    var sourceAspect = imageSource.Width / imageSource.Height;

                    // Compute ratio
                    var ratio = itemAspect / sourceAspect;

                    // A wider view loses width: 400 / 2 = 200, which gives 200 × 200. A taller
                    // view, such as 100 × 200 against a square source, has its height multiplied
                    // by the ratio 0.5, giving 100 × 100.
                    if (itemAspect > sourceAspect)
                    {
                        // Item's display is wider
                        viewSize.Width /= ratio;
                    }
                    else if (itemAspect < sourceAspect)
                    {
                        // Source's display is taller
                        viewSize.Height *= ratio;
                    }
                }
            }
            else if (view is ImageItem iv)
            {
                if (iv.Source is ImageSource isource)
                {
                    // Compute item's aspect ratio
                    var itemAspect = viewSize.Width / viewSize.Height;

                    // Compute source's aspect ratio
                    var sourceAspect = isource.Width / isource.Height;

                    // Compute ratio
                    var ratio = itemAspect / sourceAspect;

                    // Image items are corrected only when stretched uniformly. Other stretch modes
                    // fill the view, so its size is already the content size.
                    if (iv.Stretch == SWM.Stretch.Uniform)
                    {
                        if (itemAspect > sourceAspect)
                        {
                            // Item's display is wider
                            viewSize.Width /= ratio;
                        }
                        else if (itemAspect < sourceAspect)
                        {
                            // Source's display is taller
                            viewSize.Height *= ratio;
                        }
                    }
                }
            }

            return viewSize;
        }

        /// <summary>
        /// Gets the map status.
        /// </summary>
        /// <param name="storage">Tiles storage.</param>
        /// <param name="mapId">The map identifier.</param>
        /// <returns>Returns a map status</returns>
        public static MapStatusXml GetMapStatus(ITilesStorage storage, System.Guid mapId)
        {
            // GetOrAdd returns the same stored object to every caller for a given map, so this
            // lock also excludes SaveMapStatus on the same map.
            var lockObj = StatusLockMap.GetOrAdd(mapId, x => new object());
            lock (lockObj)
            {
                // The "N" format writes the id as 32 hex digits without hyphens, the same form
                // SaveMapStatus uses.
                var filename = System.IO.Path.Combine(mapId.ToString("N"), StatusFilename);
                // A missing file returns null. Read or deserialization errors are not caught and
                // reach the caller.
                if (storage.Exists(filename))
                {
                    using (var stream = storage.GetStream(filename, FileAccess.Read))
                    {
                        XmlReader reader = XmlReader.Create(stream);
                        XmlSerializer serializer = new XmlSerializer(typeof(MapStatusXml));
                        return serializer.Deserialize(reader) as MapStatusXml;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Saves the map status.
        /// </summary>
        /// <param name="storage">Tiles storage</param>
        /// <param name="mapId">Map identifier</param>
        /// <param name="status">Map status</param>
        /// <returns>Returns true if successful</returns>
        public static bool SaveMapStatus(ITilesStorage storage, System.Guid mapId, MapStatusXml status)
        {
            var success = true;

            // Shares the per-map lock with GetMapStatus, so a reader never sees a half-written
            // file for the same map.
            var lockObj = StatusLockMap.GetOrAdd(mapId, x => new object());
            lock (lockObj)
            {
                try
                {
                    var filename = System.IO.Path.Combine(mapId.ToString("N"), StatusFilename);
                    using (var stream = storage.GetStream(filename, FileAccess.Write))
                    {
                        // An empty namespace mapping stops the serializer from adding xmlns:xsi
                        // and xmlns:xsd attributes. Together with the omitted declaration, this
                        // keeps the file to the bare element tree.
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add("", "");

                        XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true };
                        XmlWriter writer = XmlWriter.Create(stream, settings);
                        XmlSerializer serializer = new XmlSerializer(typeof(MapStatusXml));
                        serializer.Serialize(writer, status, ns);
                    }
                }
                catch
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Converts tile XY coordinates into a QuadKey at a specified level of detail.
        /// </summary>
        /// <param name="tileX">Tile x-coordinate.</param>
        /// <param name="tileY">Tile y-coordinate.</param>
        /// <param name="levelOfDetail">Level of detail.</param>
        /// <returns>A string containing the QuadKey.</returns>
        public static string TileXyToQuadKey(int tileX, int tileY, int levelOfDetail)
        {
            System.Text.StringBuilder quadKey = new System.Text.StringBuilder();

            // One digit per level, from the most significant bit down. Bit i of X adds 1 and bit i
            // of Y adds 2, so each digit is 0 to 3.
            for (int i = levelOfDetail; i > 0; i--)
            {
                char digit = '0';
                // Example: tileX 3, tileY 5, level 3. Mask 4 gives Y only, digit '2'; mask 2 gives
                // X only, '1'; mask 1 gives both, '3'. The result is "213". Level 0 gives an empty
                // string.
                int mask = 1 << (i - 1);

                if ((tileX & mask) != 0)
                {
                    digit++;
                }

                if ((tileY & mask) != 0)
                {
                    digit++;
                    digit++;
                }
                quadKey.Append(digit);
            }
            return quadKey.ToString();
        }

        /// <summary>
        /// Returns the guid of a map that normally should display all the entities.
        /// </summary>
        public static System.Guid GetMapId(IDatastoreProxy proxy, System.Guid apgOrMapId)
        {
            // The id can name a support-maps entity (such as an access point group) or a map. For
            // the former, its attached map is used.
            var apg = proxy.EntityManager.GetEntity<IBOSupportMaps>(apgOrMapId);
            var map = proxy.EntityManager.GetEntity<IBOMap>(apg != null ? apg.Map : apgOrMapId);
            if (map != null)
            {
                return map.EntityGuid;
            }

            // When no map is found, the input id is returned unchanged.
            return apgOrMapId;
        }


        /// <summary>
        /// Gets the esri configurations.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="localProvidersOnly">Indicates whether only local providers must be taken into account.</param>
        /// <param name="esriEngine">The esri engine containing the layer specifications</param>
        /// <returns>Returns the list of <see cref="IEsriConfigurer" /></returns>
        public static List<IEsriConfigurer> GetEsriConfigurations(IWorkspace workspace, bool localProvidersOnly, IEsriEngine esriEngine)
        {
            // Returns null when there is no proxy or no map-management elements, so callers can
            // tell 'no configuration' from 'no servers'.
            var list = GetMapManagementElements(workspace, localProvidersOnly);
            if (list == null)
            {
                return null;
            }

            var configurers = new List<IEsriConfigurer>();
            IEsriConfigurer localConfiguer = null;

            foreach (var item in list)
            {
                var mapManagement = XmlMapManagement.Deserialize(item.Data);
                // Only the first ESRI provider of each element is read; other providers in the
                // same element are ignored.
                var provider = mapManagement?.MapProviders.FirstOrDefault(p => p.MappingType == MappingType.EsriMaps100);
                // Create external ESRI configurers
                if (provider?.MapServers != null)
                {
                    foreach (var server in provider.MapServers)
                    {
                        var configurer = esriEngine.CreateConfigurer(server.ServerUrl, server.UniqueId);
                        if (configurer != null)
                        {
                            configurer.Name = server.Name;
                            configurer.UseWebTokenAuthentication = s_enableArcgisTokenAuthentication;
                            configurer.PreferServerSide = PreferServerSide;
                            // Cardholder configuration and visitor desk applications always open
                            // ESRI configurers in design mode.
                            if (workspace.ApplicationType == ApplicationType.CardholderConfiguration || workspace.ApplicationType == ApplicationType.VisitorDesk)
                            {
                                configurer.IsInDesignMode = true;
                            }
                            // Flags are set before Initialize, so the configurer starts with its
                            // name, token setting and server-side preference already in place.
                            configurer.Initialize(server.ServerUrl, server.Username, server.Password, server.UseTokenAuthentication);
                            configurers.Add(configurer);
                        }
                    }
                }

                // Create local configurer
                if (localConfiguer == null)
                {
                    localConfiguer = esriEngine.CreateConfigurer("Default.ESRI.xml", EsriConstants.LocalLayersConfigurer);
                    if (localConfiguer != null)
                    {
                        configurers.Add(localConfiguer);
                    }
                }
            }

            return configurers;
        }

        /// <summary>
        /// Flattens the top-level layers of every configuration into tree items. When the
        /// configurations contain no local-layers entry, the tree view's own local-layers item is
        /// added.
        /// </summary>
        public static List<IMapTreeItem> BuildTreeViewFromConfiguration(List<ISpecificMapConfiguration> configuration, IMapTreeView mapTreeView)
        {
            var list = new List<IMapTreeItem>();
            foreach (var provider in configuration)
            {
                list.AddRange(CreateMapTreeItemsFromConfiguration(provider, mapTreeView));
            }

            if (mapTreeView != null)
            {
                var hasLocalLayers = configuration.Any(x => x.Id == EsriConstants.LocalLayersConfigurer);
                if (!hasLocalLayers)
                {
                    var localLayersItem = mapTreeView.GetLocalLayersItem(null);
                    if (localLayersItem != null)
                    {
                        list.Add(localLayersItem);
                    }
                }
            }

            // Items with a higher Priority (the layer ZIndex) come first. Ties keep their
            // insertion order because LINQ ordering is stable.
            return list.OrderByDescending(i => i.Priority).ToList();
        }

        public static IList<IMapTreeItem> CreateMapTreeItemsFromConfiguration(ISpecificMapConfiguration configuration, IMapTreeView mapTreeView, IMapTreeItem parent = null)
        {
            var lstItems = new List<IMapTreeItem>();

            // A null configuration or a configuration without layers yields an empty list.
            if (configuration?.Layers != null)
            {
                foreach (var mapLayer in configuration.Layers)
                {
                    lstItems.Add(CreateMapTreeItemFromCustomMapLayer(configuration.Id, mapLayer, mapTreeView, parent));
                }
            }

            return lstItems;
        }

        public static IMapTreeItem CreateMapTreeItemFromCustomMapLayer(Guid id, ICustomMapLayer mapLayer, IMapTreeView mapTreeView, IMapTreeItem parent = null)
        {
            // Sublayers are copied into a new list, so changes to the tree item do not touch the
            // layer's list.
            var childLayer = (mapLayer.SubLayers == null) ? new List<VisibleLayer>() : new List<VisibleLayer>(mapLayer.SubLayers);
            // A layer without a URL is shown as a folder. Any layer of the local-layers configurer
            // becomes a map gallery folder, whatever its URL.
            var type = (mapLayer.Url == null) ? MapTreeItemType.Folder : MapTreeItemType.Layer;
            if (id == EsriConstants.LocalLayersConfigurer)
            {
                type = MapTreeItemType.MapGalleryFolder;
            }
            return new EsriLayerMapTreeItem(id, parent, mapTreeView)
            {
                Id = mapLayer.Id,
                Title = mapLayer.Title,
                Path = mapLayer.Url,
                Type = type,
                IsChecked = mapLayer.IsDisplayed,
                MinScale = mapLayer.MinScale,
                MaxScale = mapLayer.MaxScale,
                Opacity = mapLayer.Opacity,
                RefreshRate = mapLayer.RefreshRateTs,
                Priority = mapLayer.ZIndex,
                VisibleLayers = childLayer
            };
        }

        /// <summary>
        /// Configures the map engine based on the workspace and the application type.
        /// </summary>
        /// <remarks>Maintains backward compatibility</remarks>
        public static void ConfigureMapEngine(IWorkspace workspace, IMapEngine mapEngine, bool localProvidersOnly = false)
        {
            // Only ESRI 100 engines are configured; other engines pass through unchanged.
            if (mapEngine is IEsri100Engine esriEngine)
            {
                List<IEsriConfigurer> configurations = GetEsriConfigurations(workspace, localProvidersOnly, esriEngine);
                // Configure is skipped when there is no configuration or no configurer, but the
                // license is still initialized.
                if (configurations != null && configurations.Count > 0)
                {
                    esriEngine.Configure(new Platform.Maps.Configuration.EsriV100Configuration(configurations));
                }

                InitializeEsriLicense(workspace, mapEngine);
            }
        }

        /// <summary>
        /// Gets the layer identifier for the specified entity type.
        /// </summary>
        /// <param name="type">The layer entity type.</param>
        /// <returns>The layer identifier <see cref="Guid" /> or <see cref="DefaultMapLayers.DefaultId" /></returns>
        public static Guid GetLayerIdForEntityType(Synergis.Common.Enumerations.EntityType type)
        {
            // Maps each listed entity type to a fixed layer id. Every other type, including
            // null-like defaults, shares DefaultMapLayers.DefaultId.
            switch (type)
            {
                case Synergis.Common.Enumerations.EntityType.AccessPoint:
                    return new Guid("{A30D01AD-8606-496B-B9E9-2FF61AC4BB00}");
                case Synergis.Common.Enumerations.EntityType.Area:
                    return new Guid("{9B870E9C-8F7C-4A11-BC65-E7EF4208C305}");
                case Synergis.Common.Enumerations.EntityType.IntrusionArea:
                    return new Guid("{D73719E6-6D0C-4DDD-8007-58F2D590CC1F}");
                case Synergis.Common.Enumerations.EntityType.Zone:
                    return new Guid("{7313624E-9B3E-431F-93D1-B83194FA21E0}");
                case Synergis.Common.Enumerations.EntityType.Doors:
                    return new Guid("{B2BE8FF3-A7DE-475B-A428-CC15FD88411C}");
                case Synergis.Common.Enumerations.EntityType.Output:
                    return new Guid("{3C080FC5-A7A4-4B25-A742-C86CF89057BD}");
                case Synergis.Common.Enumerations.EntityType.KeypadZone:
                    return new Guid("{7F338789-1CA7-42E9-98C8-D2BDA91F8390}");
                case Synergis.Common.Enumerations.EntityType.AccessPointGroup:
                    return new Guid("{2F0C2780-5310-4FC7-AB07-B326E4E499E0}");
                default:
                    return DefaultMapLayers.DefaultId;
            }
        }

        /// <summary>
        /// Validates the crop box bounds
        /// </summary>
        /// <param name="cropBox">crop box value</param>
        /// <returns>true if crop box is valid</returns>
        public static bool ValidateCropBox(Thickness cropBox)
        {
            // The Thickness holds fractions of the image. Top and Left must not be negative, Right
            // and Bottom must not exceed 1, and no side may be infinite or NaN.
            if (cropBox.Top < 0 || cropBox.Bottom > 1 || cropBox.Left < 0 || cropBox.Right > 1 ||
                double.IsInfinity(cropBox.Top) || double.IsInfinity(cropBox.Bottom) ||
                double.IsInfinity(cropBox.Left) || double.IsInfinity(cropBox.Right) ||
                double.IsNaN(cropBox.Top) || double.IsNaN(cropBox.Bottom) || double.IsNaN(cropBox.Left) || double.IsNaN(cropBox.Right))
            {
                return false;
            }

            // A box with all four sides at zero is rejected as well. For example, (0, 0, 0, 0)
            // returns false, while Left 0.1, Top 0.1, Right 0.9, Bottom 0.9 passes.
            if (Math.Abs(cropBox.Top) < double.Epsilon && Math.Abs(cropBox.Bottom) < double.Epsilon &&
               Math.Abs(cropBox.Left) < double.Epsilon && Math.Abs(cropBox.Right) < double.Epsilon)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the provider supported servers.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="mappingType">Type of the provider.</param>
        /// <returns>A list of server names</returns>
        public static List<string> GetProviderSupportedServers(IWorkspace workspace, MappingType mappingType)
        {
            // A null workspace or proxy leads to a null map management and thus an empty list.
            var mapManagement = GetSystemConfigMapManagement(workspace?.Proxy);
            if (mapManagement != null)
            {
                // Server names are gathered from every provider of the requested type, not only
                // the first one.
                var servers =
                    mapManagement.MapProviders.Where(m => m.MappingType == mappingType)
                        .SelectMany(p => p.MapServers)
                        .Select(s => s.Name);
                return servers.ToList();
            }

            return new List<string>();
        }

        public static IBORole GetMapManagerRole(IDatastoreProxy proxy)
        {
            // Queries roles whose external system type matches the map-management role and returns
            // the first one found. It returns null when the query fails.
            EntityPageQuery query = new EntityPageQuery();
            query.EntityTypes.Add(Synergis.Common.Enumerations.EntityType.Role, new byte[] { (byte)Lantedor.Sentinel.Common.Config.Define.RoleGuids.GetExternalSystemType(Lantedor.Sentinel.Common.Config.Define.RoleGuids.MapManagement) });
            var results = proxy.EntityManager.ExecuteEntityQuery(query);
            if (results != null && results.Successful)
            {
                return proxy.EntityManager.GetEntity<IBORole>(results.Results.FirstOrDefault());
            }

            return null;
        }

        /// <summary>
        /// Gets a rectangle around the map item, enlarged on each side by the given ratio of the item's size.
        /// </summary>
        public static LatLngRectangle GetRectRatioedOnMapItemSize(MapItem mapItem, double viewAreaZoomRatio)
        {
            // Starts from the item's centre point and grows to the item's extent, then widens
            // every side by viewAreaZoomRatio times the extent.
            var top = mapItem.Latitude;
            var bottom = mapItem.Latitude;
            var left = mapItem.Longitude;
            var right = mapItem.Longitude;

            if (mapItem is ShapeItem || mapItem is ShapedEntityItem)
            {
                List<Point> points;
                if (mapItem is ShapeItem shapeItem)
                {
                    points = shapeItem.Points;
                }
                else
                {
                    points = (mapItem as ShapedEntityItem).Points;
                }

                // Shape points hold longitude in X and latitude in Y, so the Y extremes give top
                // and bottom.
                if (points != null && points.Any())
                {
                    top = points.Select(p => p.Y).Max();
                    bottom = points.Select(p => p.Y).Min();
                    left = points.Select(p => p.X).Min();
                    right = points.Select(p => p.X).Max();
                }
            }
            else
            {
                var relativeHeight = mapItem.RelativeHeight;
                // A NaN size leaves that axis collapsed onto the centre, and the zoom ratio then
                // cannot widen it.
                if (!double.IsNaN(relativeHeight))
                {
                    top = mapItem.Latitude + relativeHeight / 2;
                    bottom = mapItem.Latitude - relativeHeight / 2;
                }

                var relativeWidth = mapItem.RelativeWidth;
                if (!double.IsNaN(relativeWidth))
                {
                    left = mapItem.Longitude - relativeWidth / 2;
                    right = mapItem.Longitude + relativeWidth / 2;
                }
            }

            var width = right - left;
            var height = top - bottom;
            // Example: centre (10, 20), height 2, width 4, ratio 0.5. The extent is top 11, bottom
            // 9, left 18, right 22. Widening gives top 12, bottom 8, left 16, right 24.
            left -= width * viewAreaZoomRatio;
            right += width * viewAreaZoomRatio;
            top += height * viewAreaZoomRatio;
            bottom -= height * viewAreaZoomRatio;

            // Arguments follow the order top, left, bottom, right.
            return new LatLngRectangle(top, left, bottom, right);
        }

        /// <summary>
        /// Returns the map objects located inside the view area.
        /// </summary>
        public static List<IMapObject> GetMapObjectsInView(IList<IMapObject> mapObjects, IMapEngine mapEngine, LatLngRectangle m_viewArea)
        {
            var result = new List<IMapObject>();
            foreach (var mapObject in mapObjects)
            {
                // Multi-point objects test themselves against the area. Single-point objects are
                // tested in pixels when the engine has a georeference, and otherwise in
                // coordinates.
                if (mapObject is IMultiplePoints multiplePoints)
                {
                    if (multiplePoints.IsPartOfArea(m_viewArea))
                    {
                        result.Add(mapObject);
                    }
                }
                else if (mapEngine?.GeoReference != null)
                {
                    var position = mapEngine.CoordinateToPixel(new Coordinate(mapObject.Latitude, mapObject.Longitude));
                    if (position.HasValue)
                    {
                        // The view corners are projected to pixels, and Min and Max accept them
                        // whichever way the engine orients its axes. If any projection fails, the
                        // object is left out.
                        var topLeft = mapEngine.CoordinateToPixel(m_viewArea.TopLeft);
                        var bottomRight = mapEngine.CoordinateToPixel(m_viewArea.BottomRight);
                        if (topLeft.HasValue && bottomRight.HasValue
                            && position.Value.X >= Math.Min(topLeft.Value.X, bottomRight.Value.X)
                            && position.Value.X <= Math.Max(topLeft.Value.X, bottomRight.Value.X)
                            && position.Value.Y >= Math.Min(topLeft.Value.Y, bottomRight.Value.Y)
                            && position.Value.Y <= Math.Max(topLeft.Value.Y, bottomRight.Value.Y))
                        {
                            result.Add(mapObject);
                        }
                    }
                }
                else if (m_viewArea.Contains(mapObject.Latitude, mapObject.Longitude))
                {
                    result.Add(mapObject);
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Orders points by their angle around a centre. The angle runs from -π to π in ascending
        /// order, which goes clockwise on screen in pixel space, where Y grows downward.
        /// </summary>
        private sealed class ClockwisePointComparer : System.Collections.Generic.Comparer<Point>
        {
            public System.Windows.Point IntersectPoint { get; }

            public ClockwisePointComparer(System.Windows.Point intersectPoint)
            {
                IntersectPoint = intersectPoint;
            }

            public override int Compare(System.Windows.Point a, System.Windows.Point b)
            {
                // Identical points compare equal without computing angles.
                if (a.X.Equals(b.X))
                {
                    if (a.Y.Equals(b.Y))
                    {
                        return 0;
                    }
                }

#pragma warning disable SA1321 // Accept extension for DI
                // Atan2 of the offset from the centre. For centre (0, 0), point (1, 0) has angle 0
                // and point (0, 1) has angle π/2, so (1, 0) sorts first.
                double A1 = Math.Atan2(a.Y - IntersectPoint.Y, a.X - IntersectPoint.X);
                double A2 = Math.Atan2(b.Y - IntersectPoint.Y, b.X - IntersectPoint.X);
#pragma warning restore SA1321

                if (A1 < A2)
                {
                    return -1;
                }
                else if (A2 < A1)
                {
                    return 1;
                }

                // Distinct points at the same angle from the centre also compare equal, so their
                // relative order after sorting is not defined.
                return 0;
            }
        }

        /// <summary>
        /// ImageMapBackgroundProvider config
        /// </summary>
        [ConfigurationClass(DefaultName = "imageMapBackgroundProvider")]
        public sealed class ImageMapBackgroundProviderConfiguration
        {
            /// <summary>
            /// Loaded once from the "GeneralSettings" section by the static constructor.
            /// MaxBackgroundImageSizeInMb falls back to 20 when it is not configured.
            /// </summary>
            public static ImageMapBackgroundProviderConfiguration Default { get; private set; }

            [ConfigurationProperty(DefaultValue = 20)]
            public int MaxBackgroundImageSizeInMb { get; set; }

            static ImageMapBackgroundProviderConfiguration()
            {
                Default = GlobalConfigurationManager.GetConfigurationSection<ImageMapBackgroundProviderConfiguration>("GeneralSettings");
            }
        }

        /// <summary>
        /// This function will initialize the map license.
        /// This is potentially a long process, because the first time validation can take up to 10 seconds.
        /// </summary>
        private static void InitializeEsriLicense(IWorkspace workspace, IMapEngine mapEngine)
        {
            // Only licensed ESRI engines get a license. The license fields are copied from the
            // first ESRI provider in the system map-management XML.
            if (mapEngine is IEsriLicensedMapEngine licensedMapEngine)
            {
                try
                {
                    var mapManagement = GetSystemConfigMapManagement(workspace?.Proxy);
                    var esriProvider = mapManagement?.MapProviders.FirstOrDefault(m => m.MappingType == MappingType.EsriMaps100);
                    if (esriProvider?.ArcGISLicense != null)
                    {
                        //Create the license object that will be used to initialize the map engine license.
                        var license = new EsriLicense
                        {
                            License = esriProvider.ArcGISLicense.License,
                            ClientId = esriProvider.ArcGISLicense.ClientId,
                            LicenseCode = esriProvider.ArcGISLicense.LicenseCode,
                            LicenseParameters = esriProvider.ArcGISLicense.LicenseParameters
                        };
                        licensedMapEngine.Initialize(license);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static List<SystemConfigData> GetMapManagementElements(IWorkspace workspace, bool localProvidersOnly)
        {
            // A workspace without a proxy gives null, which GetEsriConfigurations passes on.
            if (workspace.Proxy == null)
            {
                return null;
            }

            var list = workspace.Proxy.EntityManager.SystemConfiguration.GetSystemConfigElements(SystemConfigurationType.MapManagement);
            if (list == null)
            {
                return null;
            }

            // Local providers are those whose element owner is Guid.Empty; with the flag set,
            // elements owned by other entities are dropped.
            if (localProvidersOnly)
            {
                list = list.Where(item => item.Owner == System.Guid.Empty).ToList();
            }

            return list.Select(item => (SystemConfigData)item).ToList();
        }

        /// <summary>
        /// The prefetch runs in two passes. The first loads every requested entity by name only,
        /// with a default type, so that its real type becomes known. The second requests the wanted
        /// flags with that real type.
        /// </summary>
        private static void ExecutePrefetch(IDatastoreProxy proxy, IEnumerable<LantedorPrefetch.PrefetchQueryData> prefetchs)
        {
            var entities = new EntityGuidQuery();
            foreach (var item in prefetchs)
            {
                entities.AddQuery(item.Guid, default(Synergis.Common.Enumerations.EntityType), ValidFlags.NameOnly);
            }
            proxy.EntityManager.EntityQuery(entities);

            entities = new EntityGuidQuery();
            foreach (var item in prefetchs)
            {
                // Entities that the first pass did not find are left out of the second query.
                var entity = proxy.EntityManager.GetEntity<IBOEntity>(item.Guid);
                if (entity != null)
                {
                    entities.AddQuery(item.Guid, entity.Type, item.Flags);
                }
            }
            proxy.EntityManager.EntityQuery(entities);
        }

        private static IList<Tuple<Coordinate, IList<IMapObject>>> GeofenceImp(IDatastoreProxy proxy, Guid? mapId, IList<Coordinate> locations, bool supportsPolylines)
        {
            // Results are sized and filled from the input list, so index i of the result always
            // belongs to location i, even when no shape matches.
            var _locations = locations.ToList();
            var result = new Tuple<Coordinate, IList<IMapObject>>[locations.Count];
            for (var i = 0; i < _locations.Count; i++)
            {
                result[i] = new Tuple<Coordinate, IList<IMapObject>>(_locations[i], new List<IMapObject>());
            }

            // A null map id selects the default system map, which can itself be Guid.Empty. When
            // no map loads, every location keeps an empty list.
            var mapGuid = mapId ?? GetDefaultSystemMap(proxy);
            var map = proxy.EntityManager.GetEntity<IBOMap>(mapGuid);
            if (map != null)
            {
                var watch = new Stopwatch();
                watch.Start();

                var cachedMap = map.MapObjects;

                if (cachedMap != null)
                {
                    foreach (var mapObject in cachedMap)
                    {
                        // Only area, polygon, rectangle and ellipse map objects take part.
                        if (SupportsGeofence(mapObject.Type))
                        {
                            var mo = MapObjectFactory.CreateMapObject<MOShape>(proxy, mapGuid, mapObject);
                            if (mo != null)
                            {
                                // Polylines are included only when the caller asks for them. Every
                                // other shape type always passes this test.
                                if (!(mo is MOPolygon p) || supportsPolylines || !p.IsPolyline)
                                {
                                    // Shapes without an entity are skipped, so the results only
                                    // contain shapes tied to an entity.
                                    if (mo.EntityId != System.Guid.Empty)
                                    {
                                        if (mo is MORectangle rect)
                                        {
                                            double centerLatitude = rect.Latitude;
                                            double centerLongitude = rect.Longitude;
                                            double relativeHeight = rect.RelativeHeight / 2;
                                            double relativeWidth = rect.RelativeWidth / 2;
                                            // The rectangle corners are built from its centre plus
                                            // or minus half its size, with longitude as X and
                                            // latitude as Y, starting top-left and going
                                            // clockwise.
                                            List<System.Windows.Point> points = new List<System.Windows.Point>(4)
                                            {
                                                new System.Windows.Point(centerLongitude - relativeWidth, centerLatitude + relativeHeight),
                                                new System.Windows.Point(centerLongitude + relativeWidth, centerLatitude + relativeHeight),
                                                new System.Windows.Point(centerLongitude + relativeWidth, centerLatitude - relativeHeight),
                                                new System.Windows.Point(centerLongitude - relativeWidth, centerLatitude - relativeHeight)
                                            };

                                            foreach (var index in GeofenceFromPoints(_locations, points))
                                            {
                                                result[index].Item2.Add(mo);
                                            }
                                        }
                                        else if (mo is MOEllipse ellipse)
                                        {
                                            double centerLatitude = ellipse.Latitude;
                                            double centerLongitude = ellipse.Longitude;
                                            double height = ellipse.RelativeHeight / 2;
                                            double width = ellipse.RelativeWidth / 2;

                                            // Height and width here are the semi-axes, half the
                                            // stored relative size.
                                            foreach (int index in GeofenceFromEllipse(_locations, centerLatitude, centerLongitude, height, width))
                                            {
                                                result[index].Item2.Add(mo);
                                            }
                                        }
                                        else
                                        {
                                            // Other shapes are tested against their own point
                                            // list, which GeofenceFromPoints may extend with a
                                            // closing point.
                                            foreach (var index in GeofenceFromPoints(_locations, mo.Points))
                                            {
                                                result[index].Item2.Add(mo);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        s_logger.TraceInformation("Skipping shape without identity");
                                    }
                                }
                            }
                            else
                            {
                                s_logger.TraceError("Unable to build map object for geofence");
                            }
                        }
                    }
                }

                watch.Stop();
                // The elapsed time covers the scan of all map objects and is logged at performance
                // level.
                s_logger.TracePerformance($"Geofencing algorithm took {watch.ElapsedMilliseconds} ms.");
            }

            return result;
        }

        private static List<int> GeofenceFromEllipse(List<Coordinate> locations, double lat, double lng, double height, double width)
        {
            List<int> result = new List<int>();

            for (int i = 0; i < locations.Count; i++)
            {
                Coordinate c = locations[i];
                // The standard ellipse test (dx/a)² + (dy/b)² ≤ 1 uses longitude offsets over the
                // half-width and latitude offsets over the half-height. Example: centre (0, 0),
                // half-width 2, half-height 1, location longitude 1, latitude 0.5 gives 0.25 +
                // 0.25 = 0.5, so the location is inside.
                if (Math.Pow(c.Longitude - lng, 2) / Math.Pow(width, 2) + (Math.Pow(c.Latitude - lat, 2) / Math.Pow(height, 2)) <= 1)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        private static List<int> GeofenceFromPoints(List<Coordinate> locations, List<System.Windows.Point> points)
        {
            List<int> result = new List<int>();

            // Fewer than three points cannot form an area, so no location can match.
            if (points?.Count > 2)
            {
                System.Windows.Point firstPoint = points.First();
                System.Windows.Point lastPoint = points.Last();
                // The closing point is appended to the list that was passed in, so the caller's
                // shape points gain it. A list that is already closed is left as it is.
                if (firstPoint != lastPoint)
                {
                    // Close the polygon
                    points.Add(firstPoint);
                }

                for (int i = 0; i < locations.Count; i++)
                {
                    Coordinate location = locations[i];
                    // The location is tested with longitude as X and latitude as Y, matching the
                    // shape points.
                    var p = new System.Windows.Point(location.Longitude, location.Latitude);
                    if (GeoTools.Intersects(points, p))
                    {
                        result.Add(i);
                    }
                }
            }

            return result;
        }

        private static bool SupportsGeofence(System.Guid type)
        {
            // Only these four map object types are turned into shapes by GeofenceImp; all others
            // are ignored before any object is built.
            return type == EntityTypeId.Area || type == EntityTypeId.Polygon || type == EntityTypeId.Rectangle || type == EntityTypeId.Ellipse;
        }

        /// <summary>
        /// Parses a scale setting written as "scale=size".
        /// </summary>
        private static bool TryParseScale(string input, ref double scale, ref int size)
        {
            // Both outputs are zeroed first, so after a failed parse the caller's variables hold 0
            // or a partly parsed value, never their earlier defaults.
            scale = 0;
            size = 0;
            var success = false;
            if (!string.IsNullOrEmpty(input))
            {
                // Input must be exactly "scale=size", for example "0.5=32", which gives scale 0.5
                // and size 32. Any other number of '=' parts fails.
                var parts = input.Split('=');
                if (parts.Length == 2)
                {
                    success = true;
                    // The scale accepts only digits and a '.' point (no sign or exponent), and the
                    // size accepts a plain integer. Both must parse for the method to return true.
                    success &= double.TryParse(parts[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out scale);
                    success &= int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out size);
                }
            }

            return success;
        }
    }
}
