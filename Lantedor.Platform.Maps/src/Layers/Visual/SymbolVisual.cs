using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.XmlBusinessObjects;
using Lantedor.Threading;

namespace Lantedor.Platform.Maps.Layers.Visual
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using ExternalSystem = Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
    /// <summary>
    /// Visual element to be used where 'MapSymbol' data-object will be needed to be rendered.
    /// </summary>
    public sealed class SymbolVisual : KmlVisual
    {
        private readonly MapSymbol m_symbol;


        /// <summary>
        /// The m_image source
        /// </summary>
        private ImageSource m_imageSource;

        /// <summary>
        /// The m_buffer
        /// </summary>
        private static readonly Dictionary<string, ImageSource> s_bufferHash = new Dictionary<string, ImageSource>();
        /// <summary>
        /// The m_buffer URI
        /// </summary>
        private static readonly Dictionary<string, ImageSource> s_bufferUri = new Dictionary<string, ImageSource>();

        /// <summary>
        /// Our cleanup timer for <see cref="s_bufferUri"/>.
        /// </summary>
        private static readonly Timer s_uriCleanupTimer;

        /// <summary>
        /// Cryptographyc calculations of image, required to get small hash to store into buffer.
        /// </summary>
        private static readonly MD5 s_md5 = MD5.Create();

        /// <summary>
        /// Default image for map symbol when image is not defined
        /// </summary>
        private static readonly BitmapSource s_defaultImage = ImageProvider.GetImageSource( Images.SmallImage.MapSymbol );

        /// <summary>
        /// Freezing the shared default image lets it be handed out from the worker thread that runs
        /// GetImageSource and drawn on the UI thread.
        /// </summary>
        static SymbolVisual()
        {
            s_defaultImage.Freeze();
            // Every minute the URI cache is emptied, so failed downloads are retried and remote
            // icons are fetched again; the content-hash cache is never cleared.
            s_uriCleanupTimer = new Timer(OnUriCleanupTimerTick, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Gets the coordinate.
        /// </summary>
        /// <value>The coordinate.</value>
        public Coordinate Coordinate { get; private set; }

        /// <summary>
        /// Gets the map symbol.
        /// </summary>
        /// <value>The map symbol.</value>
        public MapSymbol MapSymbol
        {
            get { return m_symbol; }
        }

        /// <summary>
        /// Gets the name to display in bubble.
        /// This is a workaround, since SymbolVisual is not a UIElement, GMap.NET is unable to display bubble section.
        /// </summary>
        public string Name
        {
            get
            {
                // Returns an empty string for bubbles when no symbol is held.
                return m_symbol == null ? string.Empty : m_symbol.Name;
            }
        }

        /// <summary>
        /// Gets the description to display in bubble.
        /// This is a workaround, since SymbolVisual is not a UIElement, GMap.NET is unable to display bubble section.
        /// </summary>
        public string Description
        {
            get
            {
                return m_symbol == null ? string.Empty : m_symbol.Description;
            }
        }

        /// <summary>
        /// Called when our <see cref="s_uriCleanupTimer"/> ticks.
        /// </summary>
        /// <param name="state">The state.</param>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Timer callbacks throw exceptions" )]
        private static void OnUriCleanupTimerTick( Object state )
        {
            // Clear the URI hash tables also
            lock ( s_bufferUri )
            {
                s_bufferUri.Clear();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolVisual"/> class.
        /// </summary>
        /// <param name="symbol">The symbol.</param>
        /// <param name="mapObject">The ItemData object.</param>
        public SymbolVisual( MapSymbol symbol, IMapObject mapObject )
            : base(mapObject)
        {
            m_symbol = symbol;
            m_coordinate = new Coordinate(m_symbol.LatLng.Latitude, m_symbol.LatLng.Longitude);
        }

        /// <summary>
        /// Determinates and applies the visual visibility on the map.
        /// </summary>
        public override void ApplyVisibility()
        {
            // Passing null works because RepositionVisual only uses DesiredPosition.
            RepositionVisual(null);
        }

        /// <summary>
        /// Measures the size and the desired position of the visual.
        /// <seealso cref="RepositionVisual"/>
        /// </summary>
        /// <param name="mapEngine"></param>
        public override void MeasurePosition( IMapEngine mapEngine )
        {
            //assume visual is not in view area
            var visualPosition = Rect.Empty;

            // The placeholder is 16x16 at the projected point; the hotspot shift is applied later
            // in InternalRender once the real image size is known.
            if ( mapEngine != null )
            {
                var geoLocation = Location;

                if ( mapEngine.IsPositionVisible( geoLocation ) )
                {
                    var pt = mapEngine.CoordinateToPixel( geoLocation );
                    if ( pt != null )
                    {
                        // Handle hotspot after visual rendering (we need the image size).
                        visualPosition = new Rect( pt.Value, new Size( 16, 16 ) );
                    }
                }
            }

            DesiredPosition = visualPosition;

            // Marks the measured position as not yet applied; RepositionVisual sets it back to
            // true.
            IsPositionValid = false;
        }


        /// <summary>
        /// Positions the visual using common logic.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        public override void RepositionVisual( IMapEngine mapEngine )
        {
            Rect position = DesiredPosition;

            // An empty rect means the symbol is off screen or not projectable, so the visual is
            // cleared and collapsed.
            if ( !position.IsEmpty )
            {
                Visibility = System.Windows.Visibility.Visible;

                RenderVisual( new Point( position.X, position.Y ), true );

                VisualOpacity = 1.0;
            }
            else
            {
                RenderVisual( new Point( position.X, position.Y ), false );

                Visibility = System.Windows.Visibility.Collapsed;
            }

            IsPositionValid = true;
        }

        /// <summary>
        /// Renders the visual.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <param name="isVisible">if set to <c>true</c> [is visible].</param>
        public void RenderVisual( Point pt, bool isVisible )
        {
            if ( isVisible && m_mapEngine != null && Visibility == System.Windows.Visibility.Visible )
            {
                if ( m_imageSource == null )
                {
                    // If we're currently checking hashes, make sure it doesn't happen in parallel for the same object to
                    // avoid double support calls. Because thumbnails are small, the thread is pretty fast actually.
                    DispatcherThreadPool.Default.ClearPendingTasks( this );

                    // The icon is loaded on a pool thread because it may involve a blocking
                    // download; drawing is then marshalled back to the dispatcher.
                    DispatcherThreadPool.Default.Enqueue( new Task(() =>
                            {
                                m_imageSource = GetImageSource( m_symbol.IconUri );

                                AsyncLowPriorityInternalRender();
                            } ), this, DispatcherThreadPool.Priority.LowPriority );
                }
                else
                {
                    AsyncLowPriorityInternalRender();
                }
            }
            else
            {
                // If we're currently checking hashes/loading an URI, make sure it doesn't happen in parallel for the same object to
                // avoid double support calls. Because thumbnails are small, the thread is pretty fast actually.
                DispatcherThreadPool.Default.ClearPendingTasks( this );

                // No point just rendering null..
                using ( RenderOpen() )
                {
                }
            }
        }

        /// <summary>
        /// Async render internal
        /// </summary>
        private void AsyncLowPriorityInternalRender()
        {
            // InternalRender calls RenderOpen, which must run on the visual's dispatcher thread,
            // so it is queued there rather than called from the worker.
            Dispatcher.BeginInvoke( new Action( InternalRender ), DispatcherPriority.Render );
        }

        /// <summary>
        /// Internal image rendering
        /// </summary>
        private void InternalRender()
        {
            var ptOrigin = m_mapEngine.CoordinateToPixel( m_coordinate );

            if ( ptOrigin != null && m_imageSource != null )
            {
                double width = m_imageSource.Width;
                double height = m_imageSource.Height;

                if ( m_symbol.IconUri != null )
                {
                    // Only a non-unit scale changes the size; the image is first capped at 32
                    // pixels per side, e.g. a 64x64 icon with scale 0.5 becomes 16x16, while scale
                    // 1 keeps the native size uncapped.
                    if ( !m_symbol.IconUri.Scale.Equals( 1 ) )
                    {
                        width = Math.Min( width, 32 ) * m_symbol.IconUri.Scale;
                        height = Math.Min( height, 32 ) * m_symbol.IconUri.Scale;
                    }
                }

                using ( DrawingContext drawingContext = RenderOpen() )
                {
                    // The hotspot offsets depend on the final scaled width and height, so the size
                    // must be settled before the rectangle is built.
                    var finalRect = new Rect( GetXPos( ptOrigin.Value.X, width ), GetYPos( ptOrigin.Value.Y, height ), width, height );
                    drawingContext.DrawImage( m_imageSource, finalRect );
                }
            }
        }

        /// <summary>
        /// Gets the image source.
        /// </summary>
        /// <param name="mapIcon">The map icon.</param>
        /// <returns>SymbolVisual.</returns>
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Best effort." )]
        public static ImageSource GetImageSource( MapIcon mapIcon )
        {
            // Falls back to the default image when the icon is null, uninitialized, or its data is
            // empty.
            ImageSource target = s_defaultImage;
            byte[] buffer;

            try
            {
                if ( mapIcon != null && mapIcon.IsInitialized() )
                {
                    if ( mapIcon.IsUri )
                    {
                        lock ( s_bufferUri )
                        {
                            // A hit returns straight away; a null entry stored after a failed
                            // load yields the default image until the next cleanup tick.
                            ImageSource cached;
                            if ( s_bufferUri.TryGetValue( mapIcon.IconUri, out cached ) )
                            {
                                return cached ?? target;
                            }
                        }

                        var client = new WebClient();
                        buffer = client.DownloadData( mapIcon.IconUri );
                    }
                    else
                    {
                        buffer = mapIcon.IconEmbedded;
                    }

                    if ( buffer != null && buffer.Length != 0 )
                    {
                        lock ( s_bufferHash )
                        {
                            // compute MD5 hash.
                            string hash = Convert.ToBase64String( s_md5.ComputeHash( buffer ) );

                            if ( !s_bufferHash.TryGetValue( hash, out target ) )
                            {
                                var img = new BitmapImage();
                                img.BeginInit();
                                // The stream is left to the BitmapImage; it is read during
                                // EndInit, and Freeze makes the result usable from any thread.
                                img.StreamSource = new MemoryStream( buffer );
                                img.EndInit();
                                img.Freeze();

                                target = img;

                                s_bufferHash.Add( hash, target );
                            }

                        }

                        if ( mapIcon.IsUri )
                        {
                            lock ( s_bufferUri )
                            {
                                if ( !s_bufferUri.ContainsKey( mapIcon.IconUri ) )
                                {
                                    // Another thread may have added the same URI while this one
                                    // downloaded, so the key is checked before adding.
                                    s_bufferUri.Add( mapIcon.IconUri, target );
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure, whether download, decode or hashing, leaves target at its current
                // value; for URIs a null entry is remembered so the download is not retried on
                // every render.
                if ( mapIcon != null && mapIcon.IsUri )
                {
                    lock ( s_bufferUri )
                    {
                        if ( !s_bufferUri.ContainsKey( mapIcon.IconUri ) )
                        {
                            s_bufferUri.Add( mapIcon.IconUri, null );
                        }
                    }
                }
            }

            return target;
        }


        #region helpers

        /// <summary>
        /// Gets the coordinate.
        /// </summary>
        /// <returns>Coordinate.</returns>
        private Coordinate GetCoordinate()
        {
            // Rebuilds Coordinate from the symbol's current latitude and longitude on each call.
            Coordinate = new Coordinate(m_symbol.LatLng.Latitude, m_symbol.LatLng.Longitude);

            return Coordinate;
        }

        /// <summary>
        /// Gets the X pos.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="width">The width.</param>
        /// <returns>The X position</returns>
        private double GetXPos( double x, double width )
        {
            double xpos = x;

            if ( m_symbol.IconUri != null )
            {
                double hotSpotX = m_symbol.IconUri.HotSpotX * m_symbol.IconUri.Scale;

                switch(m_symbol.IconUri.HotSpotXUnits)
                {
                    case ExternalSystem.HotSpotUnits.Pixels:
                        // Pixels are measured from the left edge, e.g. x=100 with hotspot 8 at
                        // scale 1 puts the left edge at 92.
                        xpos = xpos - hotSpotX;
                        break;

                    case ExternalSystem.HotSpotUnits.Fraction:
                        xpos = xpos - width * m_symbol.IconUri.HotSpotX;
                        break;

                    case ExternalSystem.HotSpotUnits.InsetPixels:
                        // Inset pixels are measured from the right edge, so the image starts a
                        // full width left of the point plus the inset.
                        xpos = xpos - width + hotSpotX;
                        break;
                }
            }

            return xpos;
        }

        /// <summary>
        /// Gets the Y pos.
        /// </summary>
        /// <param name="y">The y.</param>
        /// <param name="height">The height.</param>
        /// <returns>The Y position</returns>
        private double GetYPos( double y, double height )
        {
            double ypos = y;

            if ( m_symbol.IconUri != null )
            {
                double hotSpotY = m_symbol.IconUri.HotSpotY * m_symbol.IconUri.Scale;

                switch(m_symbol.IconUri.HotSpotYUnits)
                {
                    case ExternalSystem.HotSpotUnits.Pixels:
                        // Y pixels are counted from the bottom edge of the image, e.g. y=100,
                        // height 32, hotspot 4 puts the top at 72.
                        ypos = ypos - height + hotSpotY;
                        break;

                    case ExternalSystem.HotSpotUnits.Fraction:
                        // The fraction is taken from the bottom, so 0 aligns the bottom of the
                        // image with the point and 1 aligns the top.
                        ypos = ypos - height + m_symbol.IconUri.HotSpotY * height;
                        break;

                    case ExternalSystem.HotSpotUnits.InsetPixels:
                        // Y inset pixels are counted from the top edge.
                        ypos = ypos - hotSpotY;
                        break;
                }
            }

            return ypos;
        }
        #endregion
    }
}
