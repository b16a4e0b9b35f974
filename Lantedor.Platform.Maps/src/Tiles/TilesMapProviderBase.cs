using System;
using System.IO;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Maps.Helpers;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsPresentation;
using Lantedor.Themes;

namespace Lantedor.Platform.Maps.Tiles
{
    /// <summary>
    /// Tiles are resolved in a fixed order: main cache folder, then fallback cache folder, then the
    /// derived class. GetTileImage is sealed, so derived providers supply only the last step and
    /// cannot change that order.
    /// </summary>
    public abstract class TilesMapProviderBase : GMapProvider, IMapProvider, IDisposable
    {
        /// <summary>
        /// Gets or sets the cache folder.
        /// </summary>
        /// <value>
        /// The cache folder.
        /// </value>
        /// <exception cref="ArgumentNullException"></exception>
        public string CacheFolder
        {
            get { return m_cacheFolder; }
            protected set
            {
                // Empty strings are rejected like null, and both throw ArgumentNullException, so a
                // cache folder is never blank once set.
                if (string.IsNullOrEmpty(value)) {
                    throw new ArgumentNullException();
                }
                m_cacheFolder = value;
            }
        }

        /// <summary>
        /// Gets or sets the fallback cache folder.
        /// </summary>
        /// <value>
        /// The fallback cache folder.
        /// </value>
        /// <exception cref="ArgumentNullException"></exception>
        public string FallbackCacheFolder
        {
            get { return m_fallbackCacheFolder; }
            protected set
            {
                if (string.IsNullOrEmpty(value)) {
                    throw new ArgumentNullException();
                }
                m_fallbackCacheFolder = value;
            }
        }

        // The folder where the map provider stores the downloaded tiles.
        private string m_cacheFolder = MapsHelper.CacheFolder;
        // The fallback folder where the map provider loads the tiles, if no tiles are found in the 
        // primary folder.
        private string m_fallbackCacheFolder = MapsHelper.FallbackCacheFolder;
        /// <summary>
        /// When true, GetTileImage skips both cache folders and always calls GetImage.
        /// </summary>
        protected bool m_skipCache;

        /// <summary>
        /// Gets a value indicating whether this instance is geo localized.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is geo localized; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsGeoLocalized { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is an image.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is an image; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsImage { get; }

        public abstract double GetScale();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TilesMapProviderBase"/> class.
        /// </summary>
        protected TilesMapProviderBase()
            : this(Guid.Empty)
        {
        }

        protected TilesMapProviderBase(Guid id)
            : base(false, id)
        {
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="TilesMapProviderBase"/> class.
        /// </summary>
        ~TilesMapProviderBase()
        {
            // False, so an override releases only unmanaged resources when run from the finalizer.
            Dispose(false);
        }

        protected abstract PureImage GetImage(GPoint pos, int zoom);

        /// <summary>
        /// Gets the tile image.
        /// </summary>
        /// <param name="pos">The pos.</param>
        /// <param name="zoom">The zoom.</param>
        /// <returns></returns>
        public sealed override PureImage GetTileImage(GPoint pos, int zoom)
        {
            // The main folder is checked first, so a tile present in both folders is always read
            // from the main one.
            if (!m_skipCache) {
                // First try to get the tile image from the main cache folder.
                PureImage img = LoadFromFile(CacheFolder, pos, zoom);
                if (img != null) {
                    return img;
                }

                // Then, try to get it from the fallback cache foler. This is a second chance folder where the tiles
                // can be loaded locally (on a computer with no internet connection).
                img = LoadFromFile(FallbackCacheFolder, pos, zoom);
                if (img != null) {
                    return img;
                }
            }

            // If no tile were retrieved from the caches, call the derived class
            // to return an image (from the network or something else).
            return GetImage(pos, zoom);
        }

        /// <summary>
        /// Loads the tile image from the file.
        /// </summary>
        /// <param name="cacheFolder">The cache folder.</param>
        /// <param name="pos">The pos.</param>
        /// <param name="zoom">The zoom.</param>
        /// <returns>The <see cref="PureImage"/>, <c>null</c> if not found.</returns>
        private PureImage LoadFromFile(string cacheFolder, GPoint pos, int zoom)
        {
            PureImage img = null;

            // Cache lookups use the file-path form (isUri false), so the path is built with
            // Path.Combine.
            string imagePath = MakeTileImageUrl(cacheFolder, pos, zoom, false);

            // A missing file returns null without a read attempt, so the caller moves on to the
            // next source.
            if (File.Exists(imagePath))
            {
                img = LoadFromFile(imagePath);
            }
            return img;
        }


        /// <summary>
        /// Loads the cache image from file path.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>The <see cref="PureImage"/>,, <c>null</c> if not able to load the file.</returns>
        private static PureImage LoadFromFile(string filePath)
        {
            PureImage img = null;

            // Any read or decode failure leaves img null, so a corrupt cached file counts as a
            // miss rather than an error.
            try
            {
                byte[] data = File.ReadAllBytes(filePath);
                img = ((GMapImageProxy)GMapImageProxy.Instance).FromArray(data);
            }
            catch
            {
            }
            return img;
        }

        /// <summary>
        /// Makes the tile image URL.
        /// </summary>
        /// <param name="baseUri">The base URI.</param>
        /// <param name="pos">The pos.</param>
        /// <param name="zoom">The zoom.</param>
        /// <param name="isUri">if set to <c>true</c> [is URI].</param>
        /// <returns></returns>
        protected string MakeTileImageUrl(string baseUri, GPoint pos, int zoom, bool isUri)
        {
            // NOTE: The file extension is to ensure that the files are safe in the cached folder.
            // GoogleTiles is sensitive to file extensions (like .tmp) and sometimes fails to cache tile properly.
            string extension = ".png";
            // The tile coordinates are cast to int before the quadkey is built, and the file name
            // is the quadkey plus ".png".
            string quadKey = MapsHelper.TileXyToQuadKey((int)pos.X, (int)pos.Y, zoom) + extension;

            if (isUri)
            {
                // A slash is added only when missing, so "base" and "base/" both give
                // "base/<quadkey>.png".
                return baseUri + (baseUri.EndsWith("/") ? string.Empty : "/") + quadKey;
            }

            return Path.Combine(baseUri, quadKey);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer no longer runs, so Dispose(false) is never
            // called for this instance.
            GC.SuppressFinalize(this);
        }
    }
}
