/*
 * Cuts one source bitmap into 256-pixel PNG tiles for zoom levels 1 to the configured maximum, and
 * records each finished level in a status file. A caller first calls one of the public Initialize
 * overloads, then Start. Start gets the full image, either the given bitmap or one the background
 * provider generates per level, rotated and cropped. RenderLevel fills a shared priority queue
 * with one GenerateTileAction per tile, followed by an UpdateStatusAction for the level.
 * StartCrunchingTasks then drains the queue on parallel workers in ExecuteQueue, raising
 * ProgressChanged as tasks finish and Completed at the end, while Stop cancels the run through the
 * shared CancellationTokenSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Extensions;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Threading;

namespace Lantedor.Platform.Maps.Tiles {
    /// <summary>
    /// Owns one crunch run per map id; the map id also names the storage folder that holds the
    /// tiles, the thumbnail and the status.
    /// </summary>
    public sealed class MapCruncher : IDisposable {
        /// <summary>
        /// Renders and saves a single 256x256 tile by drawing the whole scaled level image shifted
        /// so that only this tile's window falls inside the tile bounds.
        /// </summary>
        public sealed class GenerateTileAction : CruncherTask {
            private readonly string m_outputFilePath;
            private readonly int m_level;
            private readonly Point m_resolution;
            private readonly BitmapSource m_source;
            private readonly Point m_squaringOffset;
            private readonly int m_xTileIndex;
            private readonly int m_yTileIndex;
            /// <summary>
            /// The resolution and squaring offset are the per-level values from
            /// CalculateRenderingResolution and CalculateRenderingSquaringOffset, shared by every
            /// tile of that level.
            /// </summary>
            public GenerateTileAction(BitmapSource source, ITilesStorage storage, string outputFilePath, int level,
                int xTileIndex, int yTileIndex, Point resolution, Point squaringOffset) : base(storage) {
                m_source = source;
                m_outputFilePath = outputFilePath;
                m_level = level;
                m_xTileIndex = xTileIndex;
                m_yTileIndex = yTileIndex;
                m_resolution = resolution;
                m_squaringOffset = squaringOffset;
            }

            /// <summary>
            /// Tile (x, y) sees the window starting at x*256, y*256 of the scaled image. For
            /// example, tile (1, 0) draws the image starting at X = -256 plus the squaring offset,
            /// so its columns 256 to 511 land inside the tile.
            /// </summary>
            public DrawingVisual CreateTileDrawing() {
                var dv = new DrawingVisual();
                using(var dc = dv.RenderOpen()) {
                    // The transparent rectangle fixes the drawing bounds at 0,0 to 256,256, so the
                    // image drawn at negative offsets is clipped to the tile when rendered.
                    dc.DrawRectangle(Brushes.Transparent, new Pen(), new Rect(0, 0, 256, 256));
                    // Every tile of a level shares the same source bitmap instance, so access to
                    // it is serialized across workers.
                    lock(m_source) {
                        dc.DrawImage(m_source,
                            new Rect(
                                -256 * m_xTileIndex + (int)m_squaringOffset.X,
                                -256 * m_yTileIndex + (int)m_squaringOffset.Y,
                                (int)m_resolution.X,
                                (int)m_resolution.Y
                            ));
                    }
                }
                return dv;
            }
            /// <summary>
            /// Returns true when cancelled before starting, so a cancelled task is not counted as
            /// an error by ExecuteQueue.
            /// </summary>
            public override bool Execute(CancellationToken token) {
                bool success = true;
                try {
                    if(token.IsCancellationRequested)
                        return true;
                    // Tiles already in storage are skipped, which lets a rerun resume a partly
                    // crunched map.
                    if(!m_storage.Exists(m_outputFilePath)) {
                        // The rendering and encoding run on the DispatcherThreadPool at Lowest
                        // priority; failures inside this task set success to false and rethrow
                        // there.
                        DispatcherThreadPool.Default.Run(new Task(() => {
                            DrawingVisual drawingVisual = CreateTileDrawing();
                            // The target is 256x256 at 96 DPI, so one pixel maps to one
                            // device-independent unit and the tile rectangle covers it exactly.
                            RenderTargetBitmap renderTarget = new RenderTargetBitmap(256, 256, 96, 96, PixelFormats.Default);
                            renderTarget.Render(drawingVisual);

                            // The first render may produce a transparent bitmap, so the tile could not be saved.
                            // Rendering the same target a second time works; the cause is unknown.
                            // This has been seen with tiles stored on network file shares.
                            if(m_level <= 3 && IsBitmapEmpty(renderTarget)) {
                                Console.WriteLine("An empty first level bitmap has been detected. Try re-rendering it...");
                                renderTarget.Render(drawingVisual);
                            }

                            // The bitmap and frame are frozen so they can be read from whichever
                            // thread the encoder runs on.
                            renderTarget.Freeze();
                            var frame = BitmapFrame.Create(renderTarget);
                            frame.Freeze();
                            var pngEncoder = new PngBitmapEncoder();
                            pngEncoder.Frames.Add(frame);
                            // Checked again after the render so a cancelled run does not open a
                            // new tile file for writing.
                            if(token.IsCancellationRequested) {
                                return;
                            }
                            try {
                                // The stream opened for writing is disposed right after the PNG is
                                // written, so the file is closed before the next tile runs.
                                using(var output = m_storage.GetStream(m_outputFilePath, FileAccess.Write)) {
                                    pngEncoder.Save(output);
                                }
                            } catch(IOException) {
                                success = false;
                                throw;
                            }
                        })
                        , null, DispatcherThreadPool.Priority.Lowest);
                    }
                } catch(Exception e) {
                    // Any failure is written to the console and rethrown, so the worker in
                    // ExecuteQueue marks the run as failed.
                    success = false;
                    Console.WriteLine(e);
                    throw;
                }

                return success;
            }
            public override string ToString() {
                return string.Format("{0} : X:{1} / Y:{2}", GetType().Name, m_xTileIndex, m_yTileIndex);
            }

            /// <summary>
            /// Copies all pixels into a byte buffer and returns true only when every byte is zero,
            /// meaning fully transparent black; it stops at the first nonzero byte.
            /// </summary>
            private bool IsBitmapEmpty(BitmapSource source) {
                var stride = source.PixelWidth * (source.Format.BitsPerPixel + 7) / 8;
                var imageSize = stride * source.PixelHeight;

                var isEmpty = true;
                var pixels = new byte[imageSize];
                source.CopyPixels(pixels, stride, 0);

                foreach(var aByte in pixels) {
                    if(aByte != 0) {
                        isEmpty = false;
                        break;
                    }
                }

                return isEmpty;
            }
        }

        /// <summary>
        ///     Update the status of this crunch in the status file
        /// </summary>
        public sealed class UpdateStatusAction : CruncherTask {
            /// <summary>
            /// The level this action records as completed in the status file.
            /// </summary>
            private readonly int m_level;
            private readonly Guid m_mapId;
            private readonly Guid m_version;

            /// <summary>
            /// Writes a status recording the map version and that levels up to the given one are
            /// complete; RenderLevel and CheckAllTilesLoaded read this value.
            /// </summary>
            public UpdateStatusAction(Guid mapId, Guid version, int level, ITilesStorage storage) : base(storage) {
                m_mapId = mapId;
                m_version = version;
                m_level = level;
            }

            /// <summary>
            ///     Execute the action
            /// </summary>
            public override bool Execute(CancellationToken token) {
                // A cancelled action returns true without writing, so the level stays unrecorded
                // and is queued again on the next Start.
                if(token.IsCancellationRequested) {
                    return true;
                }
                // The lock is static, so status writes from every cruncher in the process are
                // serialized.
                lock(s_lock) {
                    var statusXml = new MapStatusXml {
                        Version = m_version,
                        LevelCompleted = m_level
                    };
                    return MapsHelper.SaveMapStatus(m_storage, m_mapId, statusXml);
                }
            }

            private static readonly object s_lock = new object();
        }

        /// <summary>
        /// Base for queued work: each task holds the storage and returns false from Execute when it
        /// fails.
        /// </summary>
        public abstract class CruncherTask {
            protected readonly ITilesStorage m_storage;

            protected CruncherTask(ITilesStorage storage) {
                m_storage = storage;
            }
            public abstract bool Execute(CancellationToken token);
        }

        /// <summary>
        /// File name of the per-map status document.
        /// </summary>
        public const string StatusFileName = "status.xml";

        /// <summary>
        /// Seconds after which ProgressChanged fires again even if the whole percentage has not
        /// moved.
        /// </summary>
        private const int ProgressChangeThreshold = 30;

        /// <summary>
        ///     stopping watch for showing crunch progress
        /// </summary>
        private readonly Stopwatch m_lastProgressWatch = new Stopwatch();
        private readonly ILogger m_logger;
        /// <summary>
        ///     Stopwatch used for the remaining duration computations
        /// </summary>
        private readonly Stopwatch m_processingTimeStopWatch = new Stopwatch();
        /// <summary>
        /// Holds tile and status tasks for all levels; RenderLevel fills it and ExecuteQueue
        /// workers dequeue from it under a lock on the queue itself.
        /// </summary>
        private readonly PriorityQueue<CruncherTask> m_crunchQueue = new PriorityQueue<CruncherTask>();
        /// <summary>
        /// Fractions of the image size; CropImage multiplies each side by the pixel width or
        /// height.
        /// </summary>
        private Thickness m_cropBox;
        private BitmapSource m_fullImage;
        private bool m_isDisposed;
        private int m_lastProgress;
        private List<string> m_layers;
        private Guid m_mapId;
        private Guid m_version;
        private int m_maxZoomLevel;
        private int m_processedImagesCount;
        private IMapBackgroundProvider m_provider;
        private double m_rotation;
        private bool m_saveThumbnail;
        private int m_sourceDocumentPageId;
        private TaskScheduler m_taskScheduler;
        private CancellationTokenSource m_cancellationToken;
        private ITilesStorage m_storage;
        private int m_totalImageCount;
        private TimeSpan m_remainingTime = TimeSpan.Zero;
        /// <summary>
        /// These defaults are overwritten by every Initialize overload.
        /// </summary>
        private int m_dpi = 512;
        private int m_backgroundColor = -1;

        public Guid MapId {
            get { return m_mapId; }
        }

        public int ProcessedImagesCount {
            get { return m_processedImagesCount; }
        }

        public TimeSpan RemainingTime {
            get { return m_remainingTime; }
        }

        public BitmapSource Thumbnail {
            get { return m_fullImage; }
        }

        public int TotalImageCount {
            get { return m_totalImageCount; }
        }

        /// <summary>
        /// Raised from the crunching background task, or directly from Start when nothing needs
        /// crunching or the image fails to load.
        /// </summary>
        public event EventHandler<CruncherCompletedEventArgs> Completed;

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public event EventHandler Started;

        /// <summary>
        /// Only sets the map id and logger; Initialize must be called before Start.
        /// </summary>
        public MapCruncher(Guid mapId) {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);
            m_logger.TraceInformation("Creating MapCruncher.");
            m_mapId = mapId;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~MapCruncher() {
            Dispose(false);
        }

        /// <summary>
        /// Only the managed path does work: it cancels any running crunch through Stop and disposes
        /// the provider and logger once, guarded by m_isDisposed.
        /// </summary>
        private void Dispose(bool disposing) {
            if(!this.m_isDisposed && disposing) {
                this.m_isDisposed = true;

                Stop();

                this.m_provider?.Dispose();
                this.m_provider = null;

                if(this.m_logger != null)
                    this.m_logger.Dispose();
            }
        }

        /// <summary>
        /// Stops the processing stopwatch and clears the remaining time before notifying listeners
        /// with the map id, the current full image as thumbnail and the result.
        /// </summary>
        private void OnCompleted(bool success) {
            if(success)
                this.m_logger.TraceInformation("MapCruncher: crunch completed");
            else
                this.m_logger.TraceWarning("MapCruncher: crunch stopped with error");
            this.m_processingTimeStopWatch.Stop();
            this.m_remainingTime = TimeSpan.Zero;
            this.Completed?.Invoke(this, new CruncherCompletedEventArgs(this.MapId, this.Thumbnail, success));
        }

        /// <summary>
        /// Called after each executed task to update the estimate and possibly notify.
        /// </summary>
        private void OnProgressChanged() {
            // Remaining time scales elapsed time by the ratio of unprocessed to processed tiles.
            // Example: 84 tiles, 21 processed after 10 s gives 63 / 21 * 10 s = 30 s.
            this.m_remainingTime = new TimeSpan((long)((this.m_totalImageCount - this.m_processedImagesCount) / (double)this.m_processedImagesCount * this.m_processingTimeStopWatch.Elapsed.Ticks));
            // Whole-number percentage of tiles dequeued so far, e.g. 21 of 84 gives 25.
            int currentProgress = (int)((this.m_processedImagesCount / (double)this.m_totalImageCount) * 100);

            // Fires when the percentage changed or when more than ProgressChangeThreshold seconds
            // passed since the last report.
            if(currentProgress != this.m_lastProgress || this.m_lastProgressWatch.Elapsed.TotalSeconds > ProgressChangeThreshold) {
                if(this.ProgressChanged != null) {
                    this.ProgressChanged(this, new ProgressChangedEventArgs(currentProgress, null));
                }
                this.m_logger.TracePerformance("MapCrunch progress: " + currentProgress);
                this.m_lastProgress = currentProgress;
                this.m_lastProgressWatch.Reset();
            }
        }

        private void OnStarted() {
            this.m_logger.TraceInformation("MapCruncher: crunch started");
            // Starts the watch that the progress threshold in OnProgressChanged measures against.
            this.m_lastProgressWatch.Start();
            this.Started?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Size in pixels of the whole image at a level, which spans 2^level tiles of 256 per side.
        /// Example: base (1, 0.5) at level 1 gives 512x256.
        /// </summary>
        public Point CalculateRenderingResolution(int level, Point resolutionBase) {
            Point res = new Point();
            res.X = (int)Math.Round(256 * resolutionBase.X * Math.Pow(2, level));
            res.Y = (int)Math.Round(256 * resolutionBase.Y * Math.Pow(2, level));
            this.m_logger.TracePerformance("CalculateRenderingResolution: rendering resolution is {0}x{1}", res.X, res.Y);
            return res;
        }

        /// <summary>
        /// Scales the level-0 squaring offset by 2^level. Example: base Y 64 at level 1 gives an
        /// offset of 128, centring a 256-high image in the 512 square.
        /// </summary>
        public Point CalculateRenderingSquaringOffset(int level, Point squaringBase) {
            Point res = new Point();
            res.X = (int)(squaringBase.X * Math.Pow(2, level));
            res.Y = (int)(squaringBase.Y * Math.Pow(2, level));
            this.m_logger.TracePerformance("CalculateRenderingSquaringOffset: rendering squaring offset is {0}x{1}", res.X, res.Y);
            return res;
        }

        /// <summary>
        /// Returns the image size relative to its longer side, so the longer side is 1. Example:
        /// 2000x1000 gives (1, 0.5); a square image gives (1, 1).
        /// </summary>
        public Point CalculateResolutionBaseCoordinates(double width, double height) {
            Point res = new Point(1, 1);
            if(width > height) {
                res.Y = height / (double)width;
            } else if(width < height) {
                res.X = width / (double)height;
            }
            this.m_logger.TracePerformance("CalculateResolutionBaseCoordinates: resolution base is {0}x{1}", res.X, res.Y);
            return res;
        }

        /// <summary>
        /// Offset, in a 256 square, that centres the shorter side. Example: 2000x1000 gives Y = 0.5
        /// * (1000 * 256) / 2000 = 64 and X = 0; a square image gives (0, 0).
        /// </summary>
        public Point CalculateSquaringBaseCoordinates(double width, double height) {
            Point res = new Point(0, 0);
            if(width > height) {
                res.Y = 0.5 * ((width - height) * 256) / (double)width;
            } else if(width < height) {
                res.X = 0.5 * ((height - width) * 256) / (double)height;
            }
            this.m_logger.TracePerformance("CalculateSquaringBaseCoordinates: squaring base is {0}x{1}", res.X, res.Y);
            return res;
        }

        /// <summary>
        /// Check if the map is already crunched correctly
        /// </summary>
        /// <returns>True if all tiles are available, false otherwise.</returns>
        public bool CheckAllTilesLoaded() {
            bool allTilesLoaded = false;
            m_logger.TraceInformation("Checking if all tiles are loaded.");
            var mapStatus = MapsHelper.GetMapStatus(m_storage, m_mapId);
            if (mapStatus != null) {
                m_logger.TraceInformation("MapStatus indicates level completed {0}", mapStatus.LevelCompleted);
                // Only an exact match with the configured maximum level counts as fully crunched.
                allTilesLoaded = mapStatus.LevelCompleted == m_maxZoomLevel;
            }
            return allTilesLoaded;
        }

        /// <summary>
        /// Sums the tile counts 4^i for levels 1 to maxZoomLevel. Example: max 3 gives 4 + 16 + 64
        /// = 84; zero or less gives 0.
        /// </summary>
        public int GetImageCount(int maxZoomLevel) {
            double retVal = 0;
            for(int i = 1; i < maxZoomLevel + 1; i++) {
                retVal += Math.Pow(2, 2 * i);
            }
            this.m_logger.TracePerformance("GetImageCount: zoom lever={0} --> Count={1}", maxZoomLevel, retVal);
            return (int)retVal;
        }

        /// <summary>
        /// Fixed-image setup: the given bitmap is used for every level, rotated and then cropped
        /// here once.
        /// </summary>
        public void Initialize(BitmapSource fullImage, ITilesStorage storage, Guid version, int maxZoomLevel, Thickness cropBox, int dpi, int backgroundColor, double rotation, bool saveThumbnail, int sourceDocumentPageId = 0) {
            m_fullImage = fullImage;
            Initialize(storage, null, version, maxZoomLevel, cropBox, dpi, backgroundColor, rotation, saveThumbnail, sourceDocumentPageId);
            this.RotateImage();
            this.CropImage();
        }

        /// <summary>
        /// Provider setup: the provider loads the file behind fileKey, and Start later asks it for
        /// the image per level. A missing file is only logged.
        /// </summary>
        public async Task Initialize(IMapBackgroundProvider provider, ITilesStorage storage, TaskScheduler taskScheduler, Guid version, string fileKey, int maxZoomLevel, Thickness cropBox, int dpi, int backgroundColor, double rotation, bool saveThumbnail, List<string> activeLayers, int sourceDocumentPageId = 0) {
            m_provider = provider;
            m_layers = activeLayers;
            Initialize(storage, taskScheduler, version, maxZoomLevel, cropBox, dpi, backgroundColor, rotation, saveThumbnail, sourceDocumentPageId);
            var fileAccessPath = storage.GetFileAccess(fileKey);
            if (File.Exists(fileAccessPath)) {
                await provider.LoadFileAsync(fileAccessPath);
            } else {
                m_logger.TraceError("MapCruncher: Initialize filepath doesn't exist ({0})", fileAccessPath);
            }
        }
        /// <summary>
        /// Writes the current full image as thumbnail.png in the map folder; IO failures are logged
        /// and not rethrown.
        /// </summary>
        public void SaveThumbnail() {
            this.m_logger.TraceInformation("Saving Thumbnail");
            if(this.m_fullImage != null) {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(this.m_fullImage));
                try {
                    // The "N" format gives the map id as 32 hex digits without hyphens, the same
                    // folder name RenderLevel uses.
                    string thumbnailPath = Path.Combine(this.m_mapId.ToString("N"), "thumbnail.png");
                    using(Stream stream = this.m_storage.GetStream(thumbnailPath, FileAccess.Write)) {
                        encoder.Save(stream);
                    }
                } catch(IOException exception) {
                    m_logger.TraceError(exception);
                }
            }
        }
        /// <summary>
        ///     Crunch map background image into multiple tiles by starting tasks
        /// </summary>
        public async Task<bool> Start(bool force = false) {
            // Never set to true in this method, so only rotation or cropping triggers
            // ReplaceAfterTransform below.
            bool zoomLevelChanged = false;
            this.m_logger.TraceInformation("Starting");
            // First we should check if all levels are already crunched for this version
            if(!force && this.CheckAllTilesLoaded()) {
                this.m_logger.TraceInformation("MapCruncher: Map already crunched");
                this.OnStarted();
                this.OnCompleted(true);
                return true;
            }

            this.m_logger.TraceInformation("Not all tiles are available. Crunch required.");

            // if the full image is not provided and the provider is set, 
            // we can get the full image from the provider 
            if(m_fullImage == null && m_provider != null) {
                // Upper bound for the zoom requested from the provider; it is lowered after
                // failures and then applies to every later level.
                int zoomLevel = m_maxZoomLevel;
                for(int level = 1; level < m_maxZoomLevel + 1; level++) {
                    // Provider did not already produce a 'full image', so we request it from the provider
                    if(m_fullImage == null || m_provider.SupportsZoomLevel) {
                        // Retries generation at a lower zoom after each failure. Example: max 5,
                        // level 3 fails, so zoomLevel becomes 3, then 2, and levels 3 to 5 all
                        // request zoom 2.
                        while (true) {
                            try {
                                // Levels below the cap request their own zoom.
                                int currentZoom = Math.Min(level, zoomLevel);
                                var source = await this.m_provider.GenerateImageAsync(new DocumentPage(this.m_sourceDocumentPageId), this.m_dpi, this.m_backgroundColor, this.m_layers, currentZoom);
                                this.m_fullImage = source;
                            } catch(Exception e) {
                                zoomLevel = Math.Min(level, zoomLevel);
                                // Without zoom support, or at zoom 1, a failure ends the crunch
                                // with a failed Completed event.
                                if(m_provider.SupportsZoomLevel && zoomLevel > 1) {
                                    this.m_logger.TraceWarning(e, "MapCruncher: Failed to load image to crunch. Retrying with a lower zoom level: " + (--zoomLevel));
                                    continue;
                                }
                                this.m_logger.TraceError(e, "MapCruncher: Error while loading image to crunch");
                                this.OnStarted();
                                this.OnCompleted(false);
                                return false;
                            }
                            break;
                        }
                        // The non-short-circuit | ensures both rotation and cropping are applied
                        // before the transformed bitmap is baked in.
                        if(this.m_fullImage != null) {
                            if (zoomLevelChanged | this.RotateImage() | this.CropImage())
                                this.ReplaceAfterTransform();
                        }
                    }

                    // Stops queuing further levels when no image was produced; the check below
                    // then reports failure.
                    if(this.m_fullImage == null)
                        break;

                    // Bases are computed per generated image, since each level may have a
                    // different image size.
                    Point resolutionBase = this.CalculateResolutionBaseCoordinates(this.m_fullImage.PixelWidth, this.m_fullImage.PixelHeight);
                    Point squaringBase = this.CalculateSquaringBaseCoordinates(this.m_fullImage.PixelWidth, this.m_fullImage.PixelHeight);
                    // Tiles hold this level's image, so later replacements of m_fullImage do not
                    // affect queued tiles.
                    this.RenderLevel(level, this.m_crunchQueue, resolutionBase, squaringBase, this.m_fullImage);
                }
            } else if(this.m_fullImage != null) {
                // A fixed image has one size, so the same bases serve all levels.
                Point resolutionBase = this.CalculateResolutionBaseCoordinates(this.m_fullImage.PixelWidth, this.m_fullImage.PixelHeight);
                Point squaringBase = this.CalculateSquaringBaseCoordinates(this.m_fullImage.PixelWidth, this.m_fullImage.PixelHeight);
                for(int level = 1; level < this.m_maxZoomLevel + 1; level++) {
                    this.RenderLevel(level, this.m_crunchQueue, resolutionBase, squaringBase, this.m_fullImage);
                }
            }

            // Reached when neither an image nor a provider was set, or the provider returned no
            // image.
            if(this.m_fullImage == null) {
                this.m_logger.TraceWarning("MapCruncher: Failed to load image to crunch");
                this.OnStarted();
                this.OnCompleted(false);
                return false;
            }

            if(this.m_saveThumbnail)
                this.SaveThumbnail();

            // The total counts every level, so the estimate includes levels that RenderLevel
            // skipped.
            this.m_totalImageCount = this.GetImageCount(this.m_maxZoomLevel);
            this.m_processedImagesCount = 0;
            this.m_lastProgress = 0;

            this.OnStarted();
            // The queue was filled above; the returned task completes after all workers finish.
            return await this.StartCrunchingTasks(m_crunchQueue);
        }

        /// <summary>
        ///     Transformation applied on the image need to be replaced within the backed image
        ///     In order to be later crumched in the tiles
        /// </summary>
        private void ReplaceAfterTransform() {
            // Encodes the transformed image to PNG in memory and decodes it back, so later tiles
            // read plain pixels rather than re-running the rotation or crop.
            if(this.m_fullImage == null) return;

            try {
                Stream stream = new MemoryStream();
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(this.m_fullImage));
                encoder.Save(stream);
                stream.Position = 0;

                BitmapImage frozenImage = new BitmapImage();
                frozenImage.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the decoded image can be frozen
                // and shared across threads.
                frozenImage.CacheOption = BitmapCacheOption.OnLoad;
                frozenImage.StreamSource = stream;
                frozenImage.EndInit();
                frozenImage.Freeze();

                this.m_fullImage = frozenImage;
            } catch(Exception exception) {
                Console.WriteLine(exception);
                throw;
            }
        }

        /// <summary>
        /// Cancels the token of the current run; the workers check it between tasks, so a task
        /// already executing finishes first.
        /// </summary>
        public void Stop() {
            this.m_logger.TraceInformation("MapCruncher: Stopping all cruncher thread");
            if(this.m_cancellationToken != null) {
                this.m_cancellationToken.Cancel();
                this.m_cancellationToken = null;
            }
            this.m_logger.TraceInformation("MapCruncher: Stopped all cruncher thread");
        }

        /// <summary>
        /// Builds a quadkey-style name with one digit per level, from the most significant bit
        /// down: 1 for an X bit, 2 for a Y bit. Example: tile (1, 2) at level 2 gives "21".
        /// </summary>
        private static string GetTileName(int tileX, int tileY, int level) {
            var sb = new System.Text.StringBuilder();

            for(int i = level; i > 0; i--) {
                char digit = '0';
                int mask = 1 << (i - 1);
                if((tileX & mask) != 0) {
                    digit++;
                }
                if((tileY & mask) != 0) {
                    digit++;
                    digit++;
                }
                sb.Append(digit);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Cuts the crop box out of the current image and returns true when the crop box is valid.
        /// An invalid box or a missing image returns false and leaves the image unchanged.
        /// </summary>
        private bool CropImage() {
            if(m_fullImage == null) {
                return false;
            }
            try {
                if(!MapsHelper.ValidateCropBox(m_cropBox)) {
                    return false;
                }

                // Example: Left 0.1 and Right 0.9 on a 1000-pixel-wide image give minX 100 and
                // width 800.
                double minX = m_cropBox.Left * m_fullImage.PixelWidth;
                double minY = m_cropBox.Top * m_fullImage.PixelHeight;
                double width = Math.Abs(m_cropBox.Right - m_cropBox.Left) * m_fullImage.PixelWidth;
                double height = Math.Abs(m_cropBox.Bottom - m_cropBox.Top) * m_fullImage.PixelHeight;
                m_fullImage = new CroppedBitmap(m_fullImage, new Int32Rect((int)minX, (int)minY, (int)width, (int)height));
                m_fullImage.Freeze();
            } catch(Exception e) {
                this.m_logger.TraceError("MapCruncher: Exception while cropping image : " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Runs queued tasks on parallel workers and returns true only when no task failed and the
        /// run was not cancelled.
        /// </summary>
        private bool ExecuteQueue(PriorityQueue<CruncherTask> queue, CancellationToken token) {
            bool errorOccured = false;
            // Tiles hold it shared while they run; a status action, which records its level
            // complete, holds it alone, so it runs once the tiles taken before it are done.
            var levelLock = new ReaderWriterLockSlim();
            // Each worker dequeues and runs tasks until the queue is down to its last item, an
            // error escapes, or the token is cancelled.
            Action pFunc = () => {
                try {
                    while(!token.IsCancellationRequested) {
                        bool isLastIteration;
                        CruncherTask task = null;
                        lock(queue) {
                            int count = queue.Count;
                            // A worker that takes the last item, or finds the queue empty, ends
                            // its loop after this pass.
                            isLastIteration = count <= 1;
                            if(count > 0) {
                                task = queue.Dequeue();
                                if(task is GenerateTileAction) {
                                    // Tile tasks are counted when dequeued, before they run, so
                                    // progress runs slightly ahead of completed tiles.
                                    ++this.m_processedImagesCount;
                                }
                                // Taken in queue order, while no other worker can dequeue.
                                if(task is UpdateStatusAction) {
                                    levelLock.EnterWriteLock();
                                } else {
                                    levelLock.EnterReadLock();
                                }
                            }
                        }
                        try {
                            // After a failed task no level is recorded complete, as its tiles
                            // may be missing.
                            if(task != null && !token.IsCancellationRequested && !(errorOccured && task is UpdateStatusAction)) {
                                if(!task.Execute(token)) {
                                    errorOccured = true;
                                }
                                OnProgressChanged();
                            }
                        } catch {
                            // Set before the lock is let go, so a waiting status action sees it.
                            errorOccured = true;
                            throw;
                        } finally {
                            if(task is UpdateStatusAction) {
                                levelLock.ExitWriteLock();
                            } else if(task != null) {
                                levelLock.ExitReadLock();
                            }
                        }
                        if(isLastIteration) {
                            break;
                        }
                    }
                } catch(Exception e) {
                    errorOccured = true;
                    Console.WriteLine(e.Message);
                    this.m_logger.TraceError(e);
                }
            };
            // One worker per logical processor.
            var processorCount = Environment.ProcessorCount;
            // With a scheduler from the provider overload, workers are tasks on that scheduler;
            // otherwise Parallel.For starts one iteration per queued task, limited to the
            // processor count, each running a worker loop.
            if(m_taskScheduler != null) {
                var tasks = new List<Task>();
                for(int i = 0; i < processorCount; i++) {
                    var task = Task.Factory.StartNew(pFunc, token, TaskCreationOptions.AttachedToParent, this.m_taskScheduler);
                    tasks.Add(task);
                }
                try {
                    Task.WaitAll(tasks.ToArray());
                } catch(AggregateException) {
                    // The workers catch their own errors, so only workers that Stop cancelled
                    // before they started end here; the run is reported as stopped below.
                }
            } else {
                Action<int, ParallelLoopState> body = (a, b) => {
                    pFunc();
                };
                var parallelOptions = new ParallelOptions {
                    CancellationToken = token,
                    MaxDegreeOfParallelism = processorCount
                };
                try {
                    Parallel.For(0, queue.Count, parallelOptions, body);
                } catch(OperationCanceledException) {
                    // Stop cancelled the loop; the run is reported as stopped below.
                }
            }

            // All workers have ended here, so no one still holds the lock.
            levelLock.Dispose();
            // A run that Stop cancelled has not made every tile, so it does not report success.
            return !errorOccured && !token.IsCancellationRequested;
        }

        /// <summary>
        /// Stores settings shared by both public overloads; it does not touch the image.
        /// </summary>
        private void Initialize(ITilesStorage storage, TaskScheduler taskScheduler, Guid version, int maxZoomLevel, Thickness cropBox, int dpi, int backgroundColor, double rotation, bool saveThumbnail, int sourceDocumentPageId = 0) {
            this.m_storage = storage;
            this.m_taskScheduler = taskScheduler;
            this.m_version = version;
            this.m_maxZoomLevel = maxZoomLevel;
            this.m_cropBox = cropBox;
            this.m_dpi = dpi;
            this.m_backgroundColor = backgroundColor;
            this.m_rotation = rotation;
            this.m_saveThumbnail = saveThumbnail;
            this.m_sourceDocumentPageId = sourceDocumentPageId;
        }

        /// <summary>
        /// Queues every tile of one level in row-major order, then the status task for that level.
        /// </summary>
        private void RenderLevel(int level, PriorityQueue<CruncherTask> queue, Point resolutionBase, Point squaringBase, BitmapSource fullSnapshot) {
            this.m_logger.TraceInformation("Generate render actions: zoom level {0} for map {1}", level, this.m_mapId);
            // Level n has 2^n tiles per side; level 3 gives 8x8 = 64 tiles.
            double tilesCountPerRow = Math.Pow(2, level);
            string mapRelativePath = this.m_mapId.ToString("N");

            Point renderingResolution = this.CalculateRenderingResolution(level, resolutionBase);
            Point renderingSquaringOffset = this.CalculateRenderingSquaringOffset(level, squaringBase);

            var mapStatus = MapsHelper.GetMapStatus(this.m_storage, this.m_mapId);
            // A level that the status file already records as complete is not queued again.
            if(mapStatus != null && mapStatus.LevelCompleted >= level) {
                this.m_logger.TraceInformation("Level {0} already exists for map {1}", level, this.m_mapId);
                return;
            }

            // Levels 1 to 4 queue at Normal priority and deeper levels at Low.
            QueuePriorities priority = level < 5 ? QueuePriorities.Normal : QueuePriorities.Low;
            for(int yTileIndex = 0; yTileIndex < tilesCountPerRow; yTileIndex++) {
                for(int xTileIndex = 0; xTileIndex < tilesCountPerRow; xTileIndex++) {
                    // Each tile's name comes from its indices and level, so a tile keeps the same
                    // file path on every run.
                    string tileName = GetTileName(xTileIndex, yTileIndex, level);
                    string tileFilename = string.Format("{0}.png", tileName);
                    string tileOutputPath = Path.Combine(mapRelativePath, tileFilename);
                    this.m_logger.TracePerformance("  Generate action for '{0}' ", tileOutputPath);
                    queue.Enqueue(priority, new GenerateTileAction(fullSnapshot, this.m_storage, tileOutputPath, level, xTileIndex, yTileIndex, renderingResolution, renderingSquaringOffset));
                }
            }
            this.m_logger.TracePerformance("  Generate update status action for map {0} level {1}", this.m_mapId, level);

            // Queued after all of the level's tiles with the same priority; ExecuteQueue's write
            // lock makes it wait for tiles already taken.
            queue.Enqueue(priority, new UpdateStatusAction(this.m_mapId, this.m_version, level, this.m_storage));
        }

        /// <summary>
        /// Any nonzero angle wraps the current image in a frozen rotated copy; returns true only
        /// when it did.
        /// </summary>
        private bool RotateImage() {
            if(this.m_rotation != 0d) {
                this.m_fullImage = new TransformedBitmap(this.m_fullImage, new RotateTransform(this.m_rotation));
                m_fullImage.Freeze();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the run's cancellation source and runs ExecuteQueue on a background task that
        /// reports Completed; returns null when disposed.
        /// </summary>
        private Task<bool> StartCrunchingTasks(PriorityQueue<CruncherTask> queue) {
            if(m_isDisposed) {
                return null;
            }

            this.m_cancellationToken = new CancellationTokenSource();

            Func<bool> pFunc = () => {
                this.m_processingTimeStopWatch.Start();
                bool success = this.ExecuteQueue(queue, this.m_cancellationToken.Token);
                // A forced full collection runs after the queue is done, before Completed is
                // raised.
                GC.Collect(2, GCCollectionMode.Forced);
                this.OnCompleted(success);
                return success;
            };

            // The token only cancels the task if Stop is called before it starts; later
            // cancellation is handled inside ExecuteQueue.
            return Task.Factory.StartNew(pFunc, m_cancellationToken.Token);
        }
    }
}
