using Lantedor.Diagnostics.Logging;
using Lantedor.Net.Security;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Storage;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Common.Enumerations;
using GMap.NET;
using GMap.NET.MapProviders;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.Claims;
using Lantedor.Synergis.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Provides a custom Tile map for the map control
    /// </summary>
    public sealed class TilesMapProvider : TilesMapProviderBase
    {
        /// <summary>
        /// Unique Identifier of the provider
        /// </summary>
        private readonly Guid m_id = Guid.NewGuid();

        /// <summary>
        /// The ID of the map handled by this provider. If the map has no version (cannot be uploaded, i.e. MP12), we use its Entity guid.
        /// This way we can still differentiate it even if we save it multiple times.
        /// </summary>
        public override Guid Id
        {
            // Not a fresh guid per instance: the constructor overwrites it with the map version,
            // or the entity guid when the map has no version.
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// The base URI of the map server currently serving the tiles.
        /// </summary>
        private string m_cachedBaseUri;

        /// <summary>
        /// The URL prefix of the map tiles on the map servers.
        /// </summary>
        private readonly string m_mapUriPrefix;

        /// <summary>
        /// Event is fired when an error occurs
        /// </summary>
        public event EventHandler<string> Error;

        /// <summary>
        /// Gets or sets a value indicating whether this map provider is geo localized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is geo localized; otherwise, <c>false</c>.
        /// </value>
        public override bool IsGeoLocalized
        {
            get
            {
                return m_isGeoLocalized;
            }
            // Swaps the projection together with the flag, matching the choice the constructor
            // makes, so flag and projection stay consistent.
            set
            {
                m_isGeoLocalized = value;
                if (m_isGeoLocalized)
                {
                    m_projection = NonRestrictedMercatorProjection.Instance;
                }
                else
                {
                    m_projection = new ImageProjection(m_maxZoom);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is image.
        /// </summary>
        /// <value>True if it's an image</value>
        public override bool IsImage { get { return true; } }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return ProviderName; }
        }

        /// <summary>
        /// Gets the overlays.
        /// </summary>
        /// <value>The overlays.</value>
        public override GMapProvider[] Overlays
        {
            get
            {
                if (m_overlays == null)
                {
                    // Created lazily; the provider is its own single overlay.
                    m_overlays = new GMapProvider[] { this };
                }
                return m_overlays;
            }
        }

        /// <summary>
        /// Gets the projection.
        /// </summary>
        /// <value>The projection.</value>
        public override PureProjection Projection
        {
            get
            {
                return m_projection;
            }
        }

        /// <summary>
        /// The base URI currently being served by the provider.
        /// </summary>
        public string CurrentBaseUri
        {
            get
            {
                return m_cachedBaseUri;
            }
        }

        /// <summary>
        /// Static object to lock on when trying to retrieve the current Tiles serveur
        /// </summary>
        private static readonly object s_tileServerfetchLock = new object();

        /// <summary>
        /// Tiles Provider Name, uncorrelated with any other name.
        /// </summary>
        private const string ProviderName = "Maps tiles provider";

        private readonly int m_timeout;

        private static ILogger s_logger;

        private GMapProvider[] m_overlays;

        private readonly int m_maxZoom;

        private bool m_isGeoLocalized;

        private double m_scaleFactor;

        private PureProjection m_projection;

        /// <summary>
        /// Used for subscription/unsubscription to events.
        /// </summary>
        private IDatastoreProxy m_proxy;

        /// <summary>
        /// The guid of the map handled by this provider.
        /// </summary>
        private Guid m_mapGuid;

        /// <summary>
        /// The certificate of the service that serves the tiles.
        /// </summary>
        static private X509Certificate2 m_tileServerCertificate;

        /// <summary>
        /// Initializes
        /// </summary>
        static TilesMapProvider()
        {
            s_logger = GlobalLogManager.GetClassLogger(typeof(TilesMapProvider));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TilesMapProvider"/> class.
        /// </summary>
        /// <param name="prefix">The URL prefix.</param>
        /// <param name="proxy">The Proxy</param>
        /// <param name="map">The IBOMap</param>
        /// <param name="isGeoLocalized">True if the map is Geo Localized, false otherwise</param>
        /// <param name="scaleFactor">The scale factor to override the default scale.</param>
        /// <param name="maxZoom">The maximum zoom level.</param>
        public TilesMapProvider(string prefix, IDatastoreProxy proxy, IBOMap map, bool isGeoLocalized, double scaleFactor, int maxZoom)
            : base(GetId(map))
        {
            Guard.ArgumentNotNull(map, "map");
            Guard.ArgumentNotNull(proxy, "proxy");

            m_proxy = proxy;
            m_mapGuid = map.EntityGuid;
            // The base constructor and this field both use the version-or-guid id, so providers
            // for different uploaded versions of one map stay distinct.
            m_id = GetId(map);
            m_scaleFactor = scaleFactor;
            m_isGeoLocalized = isGeoLocalized;
            m_maxZoom = maxZoom;

            // Adds a trailing slash so the map id is appended as its own path segment; an empty or
            // null prefix is left without one.
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("/"))
            {
                prefix += "/";
            }

            string mapId = map.EntityGuid.ToString("N");
            m_mapUriPrefix = $"{prefix}{mapId}";
            m_cachedBaseUri = null;

            CacheFolder = Path.Combine(MapsHelper.CacheFolder, mapId);
            FallbackCacheFolder = Path.Combine(MapsHelper.FallbackCacheFolder, mapId);

            m_tileServerCertificate = ExtractTileServerCertificate();
            // Set after the pinned certificate is loaded so the first validation has something to
            // compare against.
            ServerCertificateValidationCallback = OnValidateRemoteCertificate;

            var uiAppConfig = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            // In milliseconds; falls back to 30 seconds when there is no UI configuration.
            m_timeout = uiAppConfig?.Maps.TileRequestTimeout ?? 30000;

            SubscribeProxy();

            var mapStatus = MapsHelper.GetMapStatus(new FolderTilesStorage(MapsHelper.CacheFolder), map.EntityGuid);
            // No status on disk means nothing to compare, so the cache is used; a version mismatch
            // bypasses it because the tiles belong to an older upload.
            if (mapStatus != null && map.Version != mapStatus.Version)
            {
                // skip cache if map cache is not up to date
                m_skipCache = true;
            }

            // Same choice as the IsGeoLocalized setter, which is not called here because the field
            // is assigned directly.
            if (m_isGeoLocalized)
            {
                m_projection = NonRestrictedMercatorProjection.Instance;
            }
            else
            {
                m_projection = new ImageProjection(maxZoom);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes only on explicit dispose; otherwise the proxy's event keeps this
                // provider reachable.
                UnsubscribeProxy();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the scale of the window.
        /// </summary>
        /// <returns>The scale factor</returns>
        public override double GetScale()
        {
            return m_scaleFactor;
        }

        internal void SetScale(double scaleFactor)
        {
            m_scaleFactor = scaleFactor;
        }

        protected override Dictionary<string, string> GetAdditionalWebRequestHeaders()
        {
            // With no token the request goes out without the header rather than failing here.
            AccessTokenResult tokenResult = m_proxy.SecurityTokenManager.EnsureHasGlobalPrivileges();
            
            if (tokenResult != null)
            {
                string token = tokenResult.TokenAsString;
                return new Dictionary<string, string> { { "Authentication", "Bearer " + token } };
            }

            return null;
        }

        /// <summary>
        /// Returns the given IBOMap's ID (or version).
        /// </summary>
        /// <param name="map">The given map.</param>
        private static Guid GetId(IBOMap map)
        {
            Guard.ArgumentNotNull(map, nameof(map));

            return map.Version != Guid.Empty ? map.Version : map.EntityGuid;
        }

        /// <summary>
        /// Subscribes to the EntityManager when entities are invalidated.
        /// </summary>
        private void SubscribeProxy()
        {
            if (m_proxy != null)
            {
                m_proxy.EntityManager.EntityInvalidated += OnEntityManagerEntityInvalidated;
            }
        }

        /// <summary>
        /// Unsubscribes to the EntityManager when entities are invalidated.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (m_proxy != null)
            {
                m_proxy.EntityManager.EntityInvalidated -= OnEntityManagerEntityInvalidated;
            }
        }

        /// <summary>
        /// Extracts the map tile server certificate from the role and Certificate table.
        /// </summary>
        private X509Certificate2 ExtractTileServerCertificate()
        {
            // Goes from the map manager role to its current server and that server's certificate;
            // any missing link yields null, which no failing certificate then matches.
            IBORole currentServerRole = m_proxy?.EntityManager.GetEntity<IBORole>(m_proxy.EntityManager.SystemConfiguration.MapManagerId);
            if (currentServerRole != null)
            {
                var server = m_proxy.EntityManager.GetEntity<IBOServer>(currentServerRole.CurrentServer);
                if (server != null)
                {
                    return m_proxy.WFCertificate.GetCertificate(server.ServerCertificate, false);
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the desired tile image from the given point and zoom coordinates.
        /// </summary>
        /// <param name="pos">The point of the image.</param>
        /// <param name="zoom">The current Zoom.</param>
        /// <returns>The Map Image is it exists, null otherwise.</returns>
        protected override PureImage GetImage(GPoint pos, int zoom)
        {
            PureImage result = null;

            // Check if a tile server was previously found and is still online.
            if (m_cachedBaseUri != null)
            {
                // Tile fetches from all providers are serialized by this static lock, so a slow
                // server delays every map.
                lock (s_tileServerfetchLock)
                {
                    // Re-checked under the lock because another thread may have cleared the server
                    // after a failure.
                    if (m_cachedBaseUri != null)
                    {
                        result = RetrieveImage(pos, zoom);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
            }

            // No tile server was found, search for one within the location candidates.
            lock (s_tileServerfetchLock)
            {
                // While the process waited to obtain the lock, another thread found a valid tile server,
                // this inner if statement is to avoid repeating the search for a tile server once a thread has found one.
                if (m_cachedBaseUri != null)
                {
                    result = RetrieveImage(pos, zoom);
                }
                else
                {
                    // Blocks on the async probe while holding the lock; probe tasks run on the
                    // thread pool and do not need this lock, so this does not deadlock.
                    var response = ProbeMapServersAsync(pos, zoom).Result;
                    // Null when no server answered, so the next tile request probes again.
                    m_cachedBaseUri = response.serverUri;
                    result = response.result;
                }
            }

            return result;
        }

        /// <summary>
        /// Probes the different map servers in parallel, after the first valid response is returned, the other task is cancelled.
        /// </summary>
        /// <param name="pos">The point to find the image at.</param>
        /// <param name="zoom">The image's zoom.</param>
        /// <returns>A tuple that contains the uri of the responsive server and the retrieved image.</returns>
        private async Task<(string serverUri, PureImage result)> ProbeMapServersAsync(GPoint pos, int zoom)
        {
            PureImage result = null;

            var map = m_proxy.EntityManager.GetEntity<IBOMap>(m_mapGuid);
            if (map == null)
            {
                return (null, result);
            }

            var listOfServerUris = map.ServerUris;
            // A map with no server addresses is an error surfaced to the caller, unlike an unknown
            // map, which just yields no image.
            if (listOfServerUris.Count == 0)
            {
                throw new Exception(TLanguage.GetString(15401));
            }

            var cancelSource = new System.Threading.CancellationTokenSource();
            var runningTasks = new List<Task<string>>();
            foreach (var serverUri in listOfServerUris)
            {
                // Always HTTPS, so the certificate callback applies to every probe.
                var uri = "https://" + serverUri + "/" + m_mapUriPrefix;

                var probeTask = Task.Run(() =>
                {
                    string foundUri = null;
                    var url = MakeTileImageUrl(uri, pos, zoom, true);
                    try
                    {
                        // Every probe writes the same captured variable, so the image returned may
                        // come from a different server than the winning URI if several answer.
                        result = GetTileImageUsingHttp(url);
                        foundUri = uri;
                    }
                    catch (WebException ex)
                    {
                        if (ex.InnerException is AuthenticationException)
                        {
                            s_logger.TraceDebug("Authentication for " + url + " failed.", ex);
                            // Authentication failures are reported to the user; other failures are
                            // only logged, since another server may still answer.
                            Error?.Invoke(this, TLanguage.GetString(13770)); // "Authentication error."
                        }
                        else
                        {
                            s_logger.TraceDebug("Connection to " + url + " failed.", ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        s_logger.TraceDebug("Connection to " + url + " failed.", ex);
                    }
                    return Task.FromResult(foundUri);
                }, cancelSource.Token);

                runningTasks.Add(probeTask);
            }

            while (runningTasks.Any())
            {
                var finishedTask = await Task.WhenAny(runningTasks);
                // A null result means that server failed; it is dropped and the loop waits for the
                // rest, ending with no server when all fail.
                if (finishedTask.Result != null)
                {
                    var finalResult = result;
                    var foundUri = finishedTask.Result;

                    // A map server was responsive, cancel the other task.
                    cancelSource.Cancel();

                    return (foundUri, finalResult);
                }
                else
                {
                    runningTasks.Remove(finishedTask);
                }
            }

            return (null, result);
        }

        /// <summary>
        /// Retrieves an image from a valid map server
        /// </summary>
        /// <param name="pos">The point</param>
        /// <param name="zoom">The zoom</param>
        /// <returns>The found image or null if no image was found.</returns>
        private PureImage RetrieveImage(GPoint pos, int zoom)
        {
            var url = MakeTileImageUrl(m_cachedBaseUri, pos, zoom, true);

            try
            {
                return GetTileImageUsingHttp(url);
            }
            catch (WebException webEx)
            {
                if (webEx.InnerException is AuthenticationException)
                {
                    Error?.Invoke(this, TLanguage.GetString(13770)); // "Authentication error."
                }

                // A 404 means this server no longer holds the map, so it is forgotten and an error
                // is thrown instead of returning an empty tile.
                var webResponse = webEx.Response as HttpWebResponse;
                if (webResponse != null && webResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    m_cachedBaseUri = null;
                    throw new Exception(TLanguage.GetString(12467));
                }

                // Other web errors keep the cached server, treating them as transient for this
                // tile.
                s_logger.TraceDebug("Connection to " + url + " failed.", webEx);
            }
            catch (Exception ex)
            {
                // Non-web failures drop the cached server so the next request probes again.
                m_cachedBaseUri = null;
                s_logger.TraceDebug("Connection to " + url + " failed.", ex);
            }

            return null;
        }

        /// <summary>
        /// Handles event when an entity has been updated
        /// </summary>
        private void OnEntityManagerEntityInvalidated(object sender, EntityInvalidatedEventArgs args)
        {
            // The role is looked up once per event; with no role only the system configuration
            // check below can apply.
            IBORole role = m_proxy?.EntityManager.GetEntity<IBORole>(m_proxy.EntityManager.SystemConfiguration.MapManagerId);
            foreach (var serverUpdate in args.Updates)
            {
                // The map manager role's current data changed, so both the chosen server and the
                // pinned certificate may be stale.
                if (role != null && serverUpdate.EntityGuid == role.EntityGuid &&
                    serverUpdate.ValidFlag.HasFlag(ValidFlags.Current))
                {
                    m_cachedBaseUri = null;
                    m_tileServerCertificate = ExtractTileServerCertificate();
                }

                // The current server entity changed, so its certificate is reloaded; the cached
                // URI is kept.
                if (role != null && serverUpdate.EntityGuid == role.CurrentServer &&
                    serverUpdate.IsFlagSet(ValidFlags.FriendlyName))
                {
                    m_tileServerCertificate = ExtractTileServerCertificate();
                }

                // System configuration changes can change server addresses, so the next request
                // probes again.
                if (serverUpdate.EntityGuid == Guids.SystemConfiguration &&
                    serverUpdate.IsFlagSet(ValidFlags.FriendlyName))
                {
                    m_cachedBaseUri = null;
                }
            }
        }

        /// <summary>
        /// Checks if the current map server is trusted
        /// </summary>
        private static bool OnValidateRemoteCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors policyErrors)
        {
            if (cert == null)
            {
                s_logger.TraceWarning("Certificate validation failed. Received certificate is null!");
                return false;
            }
            // A certificate that passes normal chain validation is accepted without comparing it
            // to the pinned one.
            if (policyErrors == SslPolicyErrors.None)
            {
                s_logger.TraceDebug("Certificate validation successful: no policy errors found. The certificate is trusted.");
                return true;
            }

            var certificate = cert as X509Certificate2 ?? new X509Certificate2(cert);
            // Otherwise only an exact match with the map manager's pinned certificate is accepted;
            // MapsCertificateManager is not consulted here.
            bool isTrusted = TlsUtil.CertificateEquals(certificate, m_tileServerCertificate);

            if (!isTrusted)
                s_logger.TraceWarning($"Certificate validation failed. Received certificate: {TlsUtil.ToShortString(certificate)}{Environment.NewLine}Server certificate: {TlsUtil.ToShortString(m_tileServerCertificate)}");

            return isTrusted;
        }
    }
}
