/*
 * Lets the user drag a rectangle over the image in the editor dialog and fill that region with
 * either a blurred copy of the image or a solid mask colour, optionally clipped to an ellipse.
 * Applying the tool draws the region onto a copy of the full source and raises ContentModified.
 * Mouse down, move and up on the dialog's canvas draw the rectangle; the rectangle is then handed
 * to an ImageSurfaceEditor so it can be moved and resized. Blurs are rendered off the UI thread on
 * a dedicated STA thread, and the last finished render is cached in m_lastImageRendered and reused
 * until the blur level moves by 2 or more. Most members dereference m_editorDlg, so Activate must
 * run first; ResetTool wires the handlers and Deactivate removes them.
 */
using Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls.SurfaceEditor;
using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;
using Lantedor.Windows.Controls.SurfaceEditor.Tools;
using Lantedor.Windows.Data.Converters;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Cursor = System.Windows.Input.Cursor;
using Image = System.Windows.Controls.Image;
using Matrix = System.Windows.Media.Matrix;
using Mouse = System.Windows.Input.Mouse;
using Rectangle = System.Windows.Shapes.Rectangle;
using ResizedEventArgs = Lantedor.Windows.Controls.SurfaceEditor.Thumbs.ResizedEventArgs;
using SmallImage = Lantedor.Sentinel.Common.Enumerations.Images.SmallImage;

namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    [ToolId("{E4005DBB-B8CA-4F71-AD87-AF4CAEB72ABB}")]
    internal sealed class BlurTool : IDashboardEquippedTool
    {
        #region Fields
        /// <summary>
        /// Created once in the constructor and shared with the dashboard. It supplies
        /// ShouldUseBlur, BlurValue, MaskColor and ShouldUseRectangleTool, and raises the apply,
        /// cancel and value-changed events handled below.
        /// </summary>
        private readonly BlurDashboard m_dashboard;

        /// <summary>
        /// Static, so it is shared by every BlurTool instance. Each StartBlurRendering call adds
        /// one source. StopRenderingInProgressIfAny cancels every source in the list, including
        /// those started by another instance.
        /// </summary>
        private static readonly List<System.Threading.CancellationTokenSource> CancellationTokens = new List<System.Threading.CancellationTokenSource>();
        /// <summary>
        /// Used for every RenderTargetBitmap here. At 96 DPI one device-independent unit equals one
        /// pixel, so sizes and offsets in units can be used directly as pixel counts.
        /// </summary>
        private const double DefaultDpi = 96.0;
        private Cursor m_croppingCursor;
        private ImageEditorDlg m_editorDlg;

        /// <summary>
        /// Cache of the last completed render: the blurred bitmap, the blur level it was made at,
        /// and the ScaleFactor used to shrink the source. An empty instance has a null
        /// BlurredImage, which makes RenderRequired return true against it.
        /// </summary>
        private BlurImageRequest m_lastImageRendered = new BlurImageRequest();
        /// <summary>
        /// Canvas point where the current drag began. Every mouse move sizes the rectangle relative
        /// to this point.
        /// </summary>
        private Point m_pointOfOrigin;

        /// <summary>
        /// True while StartBlurRendering waits for a render. It is read by IsProcessing,
        /// UpdateBlurEffect and ReevaluateProcessingMessageVisibility, and cleared in
        /// StartBlurRendering's finally block and in StopRenderingInProgressIfAny.
        /// </summary>
        public volatile bool IsRendering;
        /// <summary>
        /// True while the rectangle is being drawn or, in blur mode, while mouse capture is inside
        /// the dialog. While it is set, UpdateBlurEffect shows a cheap placeholder fill instead of
        /// cropping the blurred bitmap.
        /// </summary>
        public volatile bool IsDrawing;
        #endregion

        #region Constructors
        /// <summary>
        /// Only the dashboard is created here. The editor dialog, surface editor and event wiring
        /// are all set up later in Activate.
        /// </summary>
        public BlurTool()
        {
            m_dashboard = new BlurDashboard(this);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// True while the dialog shows its waiting state or a blur render is still in flight.
        /// </summary>
        public bool IsProcessing => m_editorDlg.IsWaiting || IsRendering;

        public Cursor CroppingCursor
        {
            get
            {
                // The cursor is loaded on the first get and the same instance is reused
                // afterwards; ResetTool assigns it to the canvas.
                if (m_croppingCursor == null)
                {
                    m_croppingCursor = ImageProvider.GetCursor(SmallImage.Cursor_Tool_PlatformCommon_BlurCursor);
                }

                return m_croppingCursor;
            }
        }

        public ToolDashboard Dashboard => m_dashboard;

        /// <summary>
        /// Deactivate assigns this null to the canvas cursor, which lets the canvas use the cursor
        /// it inherits from its parent.
        /// </summary>
        public Cursor DefaultCursor => null;

        public BitmapSource OriginalSource => m_editorDlg.OriginalSource;
        #endregion

        #region Internal Properties

        /// <summary>
        /// Null until the first mouse down. While drawing, it is a child of the canvas; on mouse up
        /// it moves into ImageSurfaceEditor. Its Canvas.Left, Canvas.Top, Width and Height are in
        /// zoomed display units, so dividing by ZoomFactor gives source pixels.
        /// </summary>
        internal Rectangle BlurredImageRectangle { get; private set; }

        /// <summary>
        /// Falls back to an empty 0 x 0 Size when no dialog is attached.
        /// </summary>
        internal Size CurrentSourceResolution => m_editorDlg?.CurrentSourceResolution ?? new Size();

        internal bool IsImageDisplayed => m_editorDlg.IsImageDisplayed;

        internal Size OriginalSourceResolution => m_editorDlg?.OriginalSourceResolution ?? new Size();

        internal BitmapSource Source => m_editorDlg?.Source;

        /// <summary>
        /// Gets the zoom factor of the image displayed.
        /// </summary>
        internal double ZoomFactor => m_editorDlg?.ImageZoom.ZoomFactor ?? 1;

        private Image Image => m_editorDlg?.ImageZoom.Image;

        /// <summary>Drawing surface</summary>
        private Canvas ImageSurfaceCanvas => m_editorDlg?.ImageSurfaceCanvas;

        /// <summary>
        /// Setter only. It removes every child of the canvas before adding the new value, so the
        /// canvas holds at most one element placed by this tool. It does nothing when there is no
        /// canvas.
        /// </summary>
        private UIElement ImageSurfaceCanvasChild
        {
            set
            {
                if (ImageSurfaceCanvas != null)
                {
                    ImageSurfaceCanvas.Children.Clear();
                    ImageSurfaceCanvas.Children.Add(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the image surface editor displayed on the Image Editor surface.
        /// </summary>
        private ImageSurfaceEditor ImageSurfaceEditor { get; set; }

        /// <summary>
        /// Same pattern as ImageSurfaceCanvasChild: the surface editor keeps only the one element
        /// passed in.
        /// </summary>
        private UIElement ImageSurfaceEditorChild
        {
            set
            {
                if (ImageSurfaceEditor != null)
                {
                    ImageSurfaceEditor.Children.Clear();
                    ImageSurfaceEditor.AddChild(value);
                }
            }
        }

        /// <summary>
        /// The same object as ImageZoom, used here for its actual size when sizing the mask.
        /// </summary>
        private ImageZoom ImageViewbox => m_editorDlg?.ImageZoom;
        #endregion

        #region Events
        /// <summary>
        /// Raised only by GenerateModification, carrying the composited bitmap at the source's
        /// pixel size.
        /// </summary>
        public event EventHandler<ContentModifiedEventArgs> ContentModified;

        public event EventHandler CroppingBoxAdded;

        public event EventHandler<MovedEventArgs> CroppingBoxMoved;

        public event EventHandler CroppingBoxRemoved;

        public event EventHandler<ResizedEventArgs> CroppingBoxResized;
        #endregion

        #region Callbacks

        /// <summary>
        /// Passes the composited bitmap built by GenerateModification to any ContentModified
        /// subscribers.
        /// </summary>
        private void OnContentModified(BitmapSource newContent)
        {
            if (ContentModified != null)
            {
                ContentModified(this, new ContentModifiedEventArgs(newContent, true));
            }
        }

        private void OnApplyRequested(object sender, EventArgs e)
        {
            GenerateModification();
        }

        /// <summary>
        /// Removes the rectangle, its handlers and the mask. The image itself is left untouched.
        /// </summary>
        private void OnCancelRequested(object sender, EventArgs e)
        {
            ClearSurfaceEditor();
        }

        /// <summary>
        /// UpdateImage runs first, so a cached blur made at the old level stays visible until a new
        /// render finishes. A new render is then started only when the level has moved enough from
        /// the cached one.
        /// </summary>
        private void OnDashboardValueChanged(object sender, EventArgs e)
        {
            UpdateImage();

            if (m_dashboard.ShouldUseBlur && Source != null)
            {
                // Source is dereferenced here after the null check above.
                var blurImageRequest = new BlurImageRequest(Source.Clone(), m_dashboard.BlurValue, ZoomFactor);
                // Example: with a cached blur at level 10, a new value of 11 reuses the cache,
                // while 12 triggers a render.
                if (blurImageRequest.RenderRequired(m_lastImageRendered))
                {
                    StartBlurRendering(blurImageRequest);
                }
            }
        }

        private void OnCroppingBoxAdded()
        {
            // Moves the mask hole so it matches the newly added rectangle.
            MaskHoleAdjust();

            // Give the focus back to the apply button so that the effect can
            // be rendered without going back in the dashboard.
            m_dashboard.GiveFocusToApplyButton(false);

            if (CroppingBoxAdded != null)
            {
                CroppingBoxAdded(this, EventArgs.Empty);
            }
        }

        private void OnCroppingBoxMoved(object sender, MovedEventArgs e)
        {
            // Keeps the moved rectangle inside the image boundaries before the mask hole and the
            // blurred fill are recomputed from its position.
            m_editorDlg.ClipToBoundaries(BlurredImageRectangle, false);
            MaskHoleAdjust();

            // Give the focus back to the apply button so that the effect can
            // be rendered without going back in the dashboard.
            m_dashboard.GiveFocusToApplyButton(false);

            // The blurred fill is a crop taken at the rectangle's position, so it has to be
            // cropped again after every move.
            UpdateBlurEffect();

            CroppingBoxMoved?.Invoke(this, e);
        }

        private void OnCroppingBoxRemoved()
        {
            if (CroppingBoxRemoved != null)
            {
                CroppingBoxRemoved(this, EventArgs.Empty);
            }
        }

        private void OnCroppingBoxResized(object sender, ResizedEventArgs e)
        {
            // OnMouseMoveImgSurface calls this handler with ResizeAxis.Both on every move.
            // Clipping is therefore skipped while drawing and done once on mouse up instead.
            if (e.Axis != ResizeAxis.Both)
            {
                m_editorDlg.ClipToBoundaries(BlurredImageRectangle, true);
            }

            MaskHoleAdjust();

            // Give the focus back to the apply button so that the effect can
            // be rendered without going back in the dashboard.
            m_dashboard.GiveFocusToApplyButton(false);

            // Refreshes the fill and the ellipse clip for the new size. The clip geometry holds
            // fixed numbers and does not follow the size by itself.
            UpdateImage();

            if (CroppingBoxResized != null)
            {
                CroppingBoxResized(this, e);
            }
        }

        /// <summary>
        /// Handles a double click over the rectangle.
        /// </summary>
        /// <param name="sender">Cropping rectangle</param>
        /// <param name="e">Event arguments</param>
        private void OnCroppingRectangleMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on the rectangle applies the effect immediately, the same as the
            // dashboard's apply button.
            GenerateModification();

            e.Handled = true;
        }

        private void OnViewChanged(object sender, ViewChangedEventArgs e)
        {
            if (BlurredImageRectangle != null)
            {
                // Rescales the rectangle from the old zoom to the new one so it keeps covering the
                // same image region. Example: Left 50 at zoom 0.5 becomes 50 / 0.5 * 2 = 200 at
                // zoom 2.
                if (e.OldZoom != e.NewZoom)
                {
                    // We continue to apply the blur to the same region
                    double left = (Canvas.GetLeft(BlurredImageRectangle) / e.OldZoom) * e.NewZoom;
                    double top = (Canvas.GetTop(BlurredImageRectangle) / e.OldZoom) * e.NewZoom;
                    double width = BlurredImageRectangle.Width / e.OldZoom * e.NewZoom;
                    double height = BlurredImageRectangle.Height / e.OldZoom * e.NewZoom;

                    // An old zoom of 0 yields Infinity or NaN (0 / 0). Such components are left
                    // unchanged rather than assigned.
                    if (!Double.IsInfinity(left) && !Double.IsNaN(left))
                    {
                        Canvas.SetLeft(BlurredImageRectangle, left);
                    }

                    if (!Double.IsInfinity(top) && !Double.IsNaN(top))
                    {
                        Canvas.SetTop(BlurredImageRectangle, top);
                    }

                    if (!Double.IsInfinity(width) && !Double.IsNaN(width))
                    {
                        BlurredImageRectangle.Width = width;
                    }

                    if (!Double.IsInfinity(height) && !Double.IsNaN(height))
                    {
                        BlurredImageRectangle.Height = height;
                    }
                }
            }

            // Deferred through the dialog's dispatcher, so MaskHoleAdjust reads the scroll and
            // viewbox offsets after this handler returns rather than during it.
            m_editorDlg.Dispatcher.BeginInvoke(new Action(MaskHoleAdjust));

            // Dropping the cached bitmap makes UpdateBlurEffect start a fresh render at the
            // current zoom, because each render's size depends on the zoom factor.
            if (e.ForceRefresh)
            {
                m_lastImageRendered.BlurredImage = null;
                UpdateBlurEffect();
            }
        }
        #endregion

        #region Callbacks canvas

        /// <summary>Canvas listener - Mouse down event</summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event argument</param>
        private void OnMouseDownImgSurface(object sender, MouseButtonEventArgs e)
        {
            // Starts a new rectangle. Any previous rectangle is removed first; ClearSurfaceEditor
            // also hides the mask, which is then shown again over the whole view.
            IsDrawing = true;

            ClearSurfaceEditor();
            MaskDisplay();

            // Create the rectangle
            BlurredImageRectangle = new Rectangle();
            // A 1 x 1 starting size gives the rectangle a non-zero size before the first mouse
            // move arrives.
            BlurredImageRectangle.Width = 1;
            BlurredImageRectangle.Height = 1;

            // Determine the position
            m_pointOfOrigin = Mouse.GetPosition(ImageSurfaceCanvas);

            // Display the rectangle on the canvas
            ImageSurfaceCanvasChild = BlurredImageRectangle;

            // Set the position into the canvas
            Canvas.SetLeft(BlurredImageRectangle, m_pointOfOrigin.X);
            Canvas.SetTop(BlurredImageRectangle, m_pointOfOrigin.Y);
            // Move and up handlers are attached only for the duration of the drag and are removed
            // again on mouse up.
            MaskHoleAdjust();

            // Set the mouse event handlers
            SubscribeForCroppingBoxCreationSizing();

            // Capture the mouse so that the canvas keeps receiving the mouse events
            Mouse.Capture(ImageSurfaceCanvas);

            // Handling the preview event stops the routed event here, so other handlers below the
            // canvas do not also react to the click.
            e.Handled = true;
        }

        /// <summary>Canvas listener - Mouse move event</summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event argument</param>
        private void OnMouseMoveImgSurface(object sender, MouseEventArgs e)
        {
            // Example: origin (100, 80) and pointer (60, 120) give Left 60, Top 80 and a 40 x 40
            // size, because a negative extent moves that edge to the pointer and flips the sign.
            IsDrawing = true;

            // Get the mouse pos
            Point mosuePos = Mouse.GetPosition(ImageSurfaceCanvas);

            // The pointer is clamped at 0 so the rectangle cannot start left of or above the
            // canvas.
            if (mosuePos.X < 0.0)
            {
                mosuePos.X = 0.0;
            }

            if (mosuePos.Y < 0.0)
            {
                mosuePos.Y = 0.0;
            }

            // determine width and height based on the pos
            double sizeX = mosuePos.X - m_pointOfOrigin.X;
            double sizeY = mosuePos.Y - m_pointOfOrigin.Y;
            Canvas.SetLeft(BlurredImageRectangle, m_pointOfOrigin.X);
            Canvas.SetTop(BlurredImageRectangle, m_pointOfOrigin.Y);

            if (sizeX < 0.0)
            {
                Canvas.SetLeft(BlurredImageRectangle, mosuePos.X);
                sizeX = -sizeX;
            }

            if (sizeY < 0.0)
            {
                Canvas.SetTop(BlurredImageRectangle, mosuePos.Y);
                sizeY = -sizeY;
            }

            // cap to the max limit
            var rectLeft = (double)BlurredImageRectangle.GetValue(Canvas.LeftProperty);
            // Caps the right edge at one unit past the canvas width. Example: canvas width 500,
            // left 480 and sizeX 40 give 500 - 480 + 1 = 21. The NaN check covers an unset
            // Canvas.Left.
            if (!Double.IsNaN(rectLeft) && sizeX + rectLeft > ImageSurfaceCanvas.Width + 1)
            {
                sizeX = ImageSurfaceCanvas.Width - rectLeft + 1;
            }

            var rectTop = (double)BlurredImageRectangle.GetValue(Canvas.TopProperty);
            if (!Double.IsNaN(rectTop) && sizeY + rectTop > ImageSurfaceCanvas.Height + 1)
            {
                sizeY = ImageSurfaceCanvas.Height - rectTop + 1;
            }

            // Apply the size the rectangle
            BlurredImageRectangle.Width = sizeX;
            BlurredImageRectangle.Height = sizeY;

            // Apply the effect
            OnCroppingBoxResized(this, new ResizedEventArgs(new Rect(), new Rect(), ResizeAxis.Both, ChangeOrigin.Modify));

            e.Handled = true;
        }

        /// <summary>Canvas listener - Mouse up event</summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event argument</param>
        private void OnMouseUpImgSurface(object sender, MouseButtonEventArgs e)
        {
            // Release the mouse
            ImageSurfaceCanvas.ReleaseMouseCapture();

            IsDrawing = false;

            // Remove the canvas listeners
            UnsubscribeForCroppingBoxCreationSizing();

            // Clipping happens once here, after the drag, because it was skipped on every move.
            m_editorDlg.ClipToBoundaries(BlurredImageRectangle, true);

            // Remove the Rectangle element as a visual and logical Canvas child
            // and put it in the ImageZoomer editor instead.
            ImageSurfaceCanvasChild = ImageSurfaceEditor;
            ImageSurfaceEditorChild = BlurredImageRectangle;

            var adornerLayer = AdornerLayer.GetAdornerLayer(ImageSurfaceEditor);

            // Disable adorner layer when zooming is in progress
            if(adornerLayer != null)
            {
                // NotConverter inverts IsZooming, so the move and resize handles stop receiving
                // the mouse while a zoom is in progress.
                var binding = new Binding("IsZooming") { Source = m_editorDlg, Converter = new NotConverter() };
                adornerLayer.SetBinding(UIElement.IsHitTestVisibleProperty, binding);
            }            

            // Set the listeners for the modifications of the cropping box
            SubscribeForCroppingBoxModifications();

            // Snap the cropping rectangle to the nearest grid-line
            SnapCroppingRectangle(1, 1);

            // The surface editor receives the displayed image and its source before the rectangle
            // is announced and its fill is computed.
            ImageSurfaceEditor.Image = Image;
            ImageSurfaceEditor.Source = Source;

            OnCroppingBoxAdded();
            UpdateImage();
            e.Handled = true;
        }

        private void OnWindowSizeChanged(object sender, EventArgs e)
        {
            // Removes the rectangle, stops any render and forgets the cached blur, so the next
            // blur request renders from scratch.
            ClearSurfaceEditor();
            StopRenderingInProgressIfAny();
            m_lastImageRendered.BlurredImage = null;
        }
        #endregion

        #region public Methods
        /// <summary>
        /// Stops every render in flight. If a finished blur exists, the dashboard value reverts to
        /// the level of that blur so the control matches what is shown.
        /// </summary>
        public void CancelRendering()
        {
            StopRenderingInProgressIfAny();

            if (m_lastImageRendered.BlurredImage != null)
            {
                m_dashboard.BlurValue = m_lastImageRendered.BlurLevel;
            }
        }

        public void ReevaluateApply()
        {
            // Dashboard returns m_dashboard, so this forwards the re-evaluation to the
            // BlurDashboard.
            if (Dashboard is BlurDashboard backgroundDashboard)
            {
                backgroundDashboard.ReevaluateApply();
            }
        }
        #endregion

        #region Interface Implementation

        public void Activate(ImageEditorDlg editorDlg)
        {
            // Must run before most other members, which read the dialog through m_editorDlg. The
            // reference is kept after Deactivate.
            m_editorDlg = editorDlg;

            // Create an drawing surface 
            ImageSurfaceEditor = new ImageSurfaceEditor();
            ImageSurfaceEditor.IsEditable = true;
            ImageSurfaceEditor.Focusable = true;
            ImageSurfaceEditor.AllowDrop = false;
            ImageSurfaceEditor.AllowDragging = true;
            ImageSurfaceEditor.Visibility = Visibility.Visible;
            ImageSurfaceEditor.Background = new SolidColorBrush(Colors.Transparent);
            ImageSurfaceEditor.IsRotationEnabled = false;
            ImageSurfaceEditor.IsMoveEnabled = true;
            ImageSurfaceEditor.AllowDragOutOfView = false;
            ImageSurfaceEditor.IgnoreAR();

            // The editor's own rectangle tool handles moving and resizing the rectangle once it
            // has been handed over on mouse up.
            ImageSurfaceEditor.ActiveTool = ImageSurfaceEditor.GetTool(ToolIds.RectangleTool);

            // Set the bindings
            Binding binding = new Binding("Width") { Source = m_editorDlg.ImageSurfaceCanvas };
            ImageSurfaceEditor.SetBinding(FrameworkElement.WidthProperty, binding);
            binding = new Binding("Height") { Source = m_editorDlg.ImageSurfaceCanvas };
            ImageSurfaceEditor.SetBinding(FrameworkElement.HeightProperty, binding);

            m_dashboard.Activate(this);

            // ResetTool removes any rectangle, stops renders, wires the dashboard, dialog and
            // mouse-down handlers, and sets the cropping cursor.
            ResetTool();

            // Starts blurring the whole image straight away, so a blurred fill can be ready by the
            // time the first rectangle is drawn.
            if (m_dashboard.ShouldUseBlur && Source != null)
            {
                var blurImageRequest = new BlurImageRequest(m_editorDlg.Source.Clone(), m_dashboard.BlurValue, ZoomFactor);
                StartBlurRendering(blurImageRequest);
            }
        }

        public void Deactivate()
        {
            // Renders are stopped first so no pending render updates the image after the tool is
            // torn down.
            StopRenderingInProgressIfAny();
            ClearSurfaceEditor();
            m_dashboard.Deactivate();

            UnsubscribeFromAll();
            ImageSurfaceCanvas.Cursor = DefaultCursor;

            ImageSurfaceEditor?.Dispose();

            // Resetting the cache makes the next Activate render a blur again instead of reusing
            // one from the previous session.
            m_lastImageRendered = new BlurImageRequest();
        }

        public void GenerateModification()
        {
            // Does nothing unless a rectangle sits in the surface editor and a source image
            // exists.
            if (ImageSurfaceEditor.Children.Count > 0 && BlurredImageRectangle != null && Source != null)
            {
                // Grab the content of the rectangle
                BitmapSource source = ExtractImageToBlur();
                double scale = ZoomFactor;

                // The blurred crop comes from a bitmap at display size (source times zoom), so
                // dividing by the zoom turns it into source pixels. Example: a 200 x 100 crop at
                // zoom 2 becomes 100 x 50. A mask crop is already taken in source pixels, so only
                // its size is used.
                double width = source.PixelWidth;
                double height = source.PixelHeight;

                var rectangle = new Rectangle();

                // If we blur, render a new image.
                if (m_dashboard.ShouldUseBlur)
                {
                    rectangle.Fill = new ImageBrush(source);

                    height /= scale;
                    width /= scale;
                }
                else
                {
                    rectangle.Fill = new SolidColorBrush(m_dashboard.MaskColor);
                }
                

                // Keeps at least one pixel each way for the RenderTargetBitmap below. Example: 1.5
                // display units at zoom 2 gives 0.75, which would otherwise truncate to 0.
                if (width < 1)
                {
                    width = 1;
                }

                if (height < 1)
                {
                    height = 1;
                }

                // Clips to the ellipse inscribed in the region. Example: 200 x 100 gives center
                // (100, 50) with radii 100 and 50.
                if (!m_dashboard.ShouldUseRectangleTool)
                {
                    rectangle.Clip = new EllipseGeometry(new Point(width / 2, height / 2), width / 2, height / 2);
                }

                // The rectangle is never part of a visual tree, so it needs an explicit measure
                // and arrange to get a size; without them it renders nothing.
                var size = new Size(width, height);
                rectangle.Measure(size);
                rectangle.Arrange(new Rect(size));

                // The casts truncate, so a width of 12.7 renders as 12 pixels.
                var target = new RenderTargetBitmap((int)width, (int)height, DefaultDpi, DefaultDpi, PixelFormats.Default);
                target.Render(rectangle);

                // Now overlay the blurred section
                DrawingVisual dv = new DrawingVisual();

                RenderTargetBitmap blurred;
                using (DrawingContext ctx = dv.RenderOpen())
                {
                    // Draw the rectangle at without padding
                    var left = (int)(Canvas.GetLeft(BlurredImageRectangle) / scale);
                    var top = (int)(Canvas.GetTop(BlurredImageRectangle) / scale);

                    // The full source is drawn at its pixel size first, then the processed region
                    // is drawn over it at the same pixel coordinates. At 96 DPI the overlay lines
                    // up with source pixels.
                    ctx.DrawImage(Source.Clone(), new Rect(0, 0, Source.PixelWidth, Source.PixelHeight));
                    ctx.DrawImage(target, new Rect(left, top, width, height));
                }

                // Draw the resulting image
                blurred = new RenderTargetBitmap(
                    Source.PixelWidth,
                    Source.PixelHeight,
                    DefaultDpi,
                    DefaultDpi,
                    PixelFormats.Default);

                blurred.Render(dv);

                // The cached blur was made from the old image, so it is discarded before the new
                // content is announced and the tool resets for the next rectangle.
                m_lastImageRendered = new BlurImageRequest();
                ClearSurfaceEditor();
                OnContentModified(blurred);
                ResetTool();

                DisposeAndClearCancellationTokens();
            }
        }

        /// <summary>
        /// Disposes every token source in the shared list without cancelling it, tolerating ones
        /// already disposed, then empties the list.
        /// </summary>
        private void DisposeAndClearCancellationTokens()
        {
            foreach (var cancellationToken in CancellationTokens)
            {
                try
                {
                    cancellationToken.Dispose();
                }
                catch (ObjectDisposedException)
                {
                    //already disposed
                }
            }
            CancellationTokens.Clear();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Serves both as a render request (a shrunk, frozen copy of the source plus a level) and
        /// as the cache entry for a finished render (BlurredImage, BlurLevel and ScaleFactor). The
        /// parameterless constructor gives an empty entry with both bitmaps null.
        /// </summary>
        public class BlurImageRequest
        {
            public BitmapSource Source { get; }

            public RenderTargetBitmap BlurredImage { get; set; }

            public double BlurLevel { get; }

            public double ScaleFactor { get; set; }

            /// <summary>
            /// Scales the source by ScaleFactor * zoom so the blur is made at display resolution,
            /// capped at 750 pixels on the longest side. Example: 3000 x 2000 at zoom 0.5 gives
            /// 1500 &gt; 750, so ScaleFactor is 0.5 and the transform 0.25 yields 750 x 500.
            /// Freezing lets the render thread read it. A null source leaves Source null and
            /// ScaleFactor 0.
            /// </summary>
            public BlurImageRequest(BitmapSource source, double blurLevel, double zoomFactor)
            {
                if (source != null)
                {
                    ScaleFactor = FindScaleFactor(source, zoomFactor);
                    var modifiedSource = new TransformedBitmap(source, new ScaleTransform(ScaleFactor * zoomFactor, ScaleFactor * zoomFactor));
                    Source = modifiedSource;
                    Source.Freeze();
                }

                BlurLevel = blurLevel;
            }

            /// <summary>
            /// At its call in StartBlurRendering the source is null, so the chained constructor
            /// only records BlurLevel; the bitmap and ScaleFactor are stored here.
            /// </summary>
            public BlurImageRequest(BitmapSource source, double blurLevel, RenderTargetBitmap blurredImage, double scaleFactor) : this(source, blurLevel, scaleFactor)
            {
                BlurredImage = blurredImage;
                ScaleFactor = scaleFactor;
            }

            public BlurImageRequest()
            {
            }

            /// <summary>
            /// Only the cached bitmap's presence and the level difference count; zoom and source
            /// are not compared. Example: 10 vs 11.5 differ by 1.5, so no render is needed, while
            /// 10 vs 12 requires one.
            /// </summary>
            public bool RenderRequired(BlurImageRequest compared)
            {
                if (compared.BlurredImage == null || Math.Abs(BlurLevel - compared.BlurLevel) >= 2)
                {
                    return true;
                }

                return false;
            }

            public const int MaximumBlurredImagePixel = 750;

            /// <summary>
            /// Returns 1 when the zoomed longest side fits within 750 pixels, otherwise 750 divided
            /// by that side. Example: 1000 pixels at zoom 1.2 gives 1200, so the factor is 0.625.
            /// </summary>
            private static double FindScaleFactor(BitmapSource source, double zoomFactor)
            {
                double scaleFactor = 1;

                double maxPixel = Math.Max(source.PixelWidth, source.PixelHeight) * zoomFactor;
                if (maxPixel > MaximumBlurredImagePixel)
                {
                    scaleFactor = MaximumBlurredImagePixel / maxPixel;
                }
                return scaleFactor;
            }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Async void, so callers do not wait for it. It first cancels every render in flight, then
        /// returns early, refreshing the fill, when the cache already covers the request.
        /// </summary>
        private async void StartBlurRendering(BlurImageRequest renderingRequest)
        {
            StopRenderingInProgressIfAny();

            if (!renderingRequest.RenderRequired(m_lastImageRendered))
            {
                UpdateImage();
                return;
            }

            IsRendering = true;
            ReevaluateProcessingMessageVisibility();

            // The token is checked only after the render completes. Cancelling it does not stop
            // the STA thread; it only causes the finished result to be discarded.
            System.Threading.CancellationTokenSource tokenSource = new System.Threading.CancellationTokenSource();
            CancellationTokens.Add(tokenSource);
            try
            {
                // StartNew with an async lambda yields a task of a task. The outer task completes
                // as soon as the lambda reaches its first await, so Result hands over the inner
                // render task, which is then awaited without blocking the UI thread.
                var blurredImage = await System.Threading.Tasks.Task.Factory.StartNew(async () =>
                {
                    var richBitmap = await StartSTATask(renderingRequest);
                    richBitmap.Freeze();
                    return richBitmap;

                }, tokenSource.Token).Result;

                // Once another call has disposed this source, reading Token throws
                // ObjectDisposedException, which is handled below.
                if (!tokenSource.Token.IsCancellationRequested)
                {
                    // Only the level, the bitmap and the scale factor are kept; the request's
                    // source copy is not stored in the cache.
                    m_lastImageRendered = new BlurImageRequest(null, renderingRequest.BlurLevel, blurredImage, renderingRequest.ScaleFactor);
                    UpdateImage();
                }
            }
            catch (ObjectDisposedException)
            {
                // Do not dispose the cancellation token.
                // This occurs when the tokenSource was disposed during the execution of the task (Workspace closing)
                tokenSource = null;
            }
            catch (Exception)
            {
                //task was cancelled
            }
            finally
            {
                // Runs on success, cancellation and failure alike, so the processing flag and the
                // waiting state are never left set by this render.
                IsRendering = false;
                m_editorDlg.StopWaiting();
                tokenSource?.Dispose();
            }
        }

        /// <summary>
        /// WPF elements and effects need an STA thread, so each call starts one dedicated thread
        /// and completes the returned task through the TaskCompletionSource. Exceptions are passed
        /// to the task instead of being thrown on that thread.
        /// </summary>
        public static System.Threading.Tasks.Task<RenderTargetBitmap> StartSTATask(BlurImageRequest renderingRequest)
        {
            var tcs = new System.Threading.Tasks.TaskCompletionSource<RenderTargetBitmap>();
            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    //Function called instead of Visual.CacheMode because when View changes, we invalidate the iamgecontroller which will
                    //set the brush to null and thus the effect to null on our target bitmap in a task
                    var blurEffect = new BlurEffect();
                    blurEffect.KernelType = KernelType.Gaussian;
                    blurEffect.RenderingBias = RenderingBias.Quality;
                    // The radius is half the dashboard level; for example, level 20 gives a radius
                    // of 10.
                    blurEffect.Radius = renderingRequest.BlurLevel / 2;

                    //Render the target bitmap with inverse scaling
                    var darkRectangle = new Rectangle();
                    darkRectangle.Width = renderingRequest.Source.PixelWidth;
                    darkRectangle.Height = renderingRequest.Source.PixelHeight;
                    darkRectangle.Fill = new ImageBrush(renderingRequest.Source);
                    darkRectangle.Effect = blurEffect;
                    // The rectangle has no parent, so layout is forced to give it its size before
                    // it is rendered.
                    ForceUpdate(darkRectangle, renderingRequest.Source.PixelWidth, renderingRequest.Source.PixelHeight);

                    var target = new RenderTargetBitmap(renderingRequest.Source.PixelWidth, renderingRequest.Source.PixelHeight, DefaultDpi, DefaultDpi, PixelFormats.Default);
                    target.Render(darkRectangle);
                    // Freezing lets the bitmap be used on the UI thread, which did not create it.
                    target.Freeze();
                    tcs.SetResult(target);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }

            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        /// <summary>
        /// Retrieve the visible portion of the image
        /// </summary>
        /// <returns>The image to be blurred.</returns>
        private BitmapSource ExtractImageToBlur()
        {
            // Returns null while the rectangle is still on the canvas and has not yet been handed
            // to the editor.
            if (ImageSurfaceEditor.Children.Count == 0)
            {
                return null;
            }

            BitmapSource bitmapSource;
            double left = Canvas.GetLeft(BlurredImageRectangle);
            double top = Canvas.GetTop(BlurredImageRectangle);
            double width = BlurredImageRectangle.Width;
            double height = BlurredImageRectangle.Height;

            // The cached blur is scaled back up by 1 / ScaleFactor to display size, so display
            // coordinates index it directly. Example: ScaleFactor 0.5 with a 750 x 500 render
            // gives 1500 x 1000.
            if (m_dashboard.ShouldUseBlur && m_lastImageRendered.BlurredImage != null)
            {
                double invertedScale = 1 / m_lastImageRendered.ScaleFactor;
                if (invertedScale != 1) // If < MaximumPixelImage
                {
                    bitmapSource = new TransformedBitmap(m_lastImageRendered.BlurredImage, new ScaleTransform(invertedScale, invertedScale));
                }
                else
                {
                    bitmapSource = m_lastImageRendered.BlurredImage;
                }
            }
            else
            {
                // Without a cached blur, the crop comes from the source, so the display
                // coordinates are converted to source pixels through the zoom.
                bitmapSource = Source.Clone();

                left /= ZoomFactor;
                top /= ZoomFactor;

                width /= ZoomFactor;
                height /= ZoomFactor;
            }

            if (bitmapSource != null)
            {
                // Coordinates are truncated to integers before the crop rectangle is built; the
                // crop is frozen so it can be shared.
                var croppedBitmap = new CroppedBitmap(bitmapSource, m_editorDlg.CreateRectangleSafe(bitmapSource, (int)left, (int)top, (int)width, (int)height));
                croppedBitmap.Freeze();
                return croppedBitmap;
            }

            return null;
        }

        private void StopRenderingInProgressIfAny()
        {
            // Cancels every source in the shared list, then disposes and clears them. An awaiting
            // StartBlurRendering discards its result once the render thread finishes.
            foreach (var cancellationToken in CancellationTokens)
            {
                try
                {
                    cancellationToken.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    //already disposed
                }
            }
            DisposeAndClearCancellationTokens();
            IsRendering = false;
            m_editorDlg.StopWaiting();
        }

        private static void ForceUpdate(FrameworkElement element, int width, int height)
        {
            // Measure, arrange and UpdateLayout give a parentless element its final size so it can
            // be rendered to a bitmap.
            var size = new Size(width, height);
            element.Measure(size);
            element.Arrange(new Rect(0, 0, width, height));
            element.UpdateLayout();
        }

        private void ReevaluateProcessingMessageVisibility()
        {
            // Mask mode never shows the waiting state.
            if (!m_dashboard.ShouldUseBlur)
            {
                m_editorDlg.StopWaiting();
                return;
            }

            // In blur mode the waiting state is shown only for an in-flight render while a
            // rectangle exists and the user is not drawing. This method never hides it in blur
            // mode; StartBlurRendering and StopRenderingInProgressIfAny do.
            if (!m_editorDlg.IsWaiting && IsRendering && !IsDrawing && BlurredImageRectangle != null)
            {
                m_editorDlg.StartWaiting();
            }
        }

        /// <summary>
        /// Chooses the blur or mask update based on the dashboard. It does nothing before the first
        /// rectangle is drawn.
        /// </summary>
        private void UpdateImage()
        {
            if (BlurredImageRectangle != null)
            {
                if (m_dashboard.ShouldUseBlur)
                {
                    UpdateBlurEffect();
                }
                else
                {
                    UpdateMaskEffect();
                }
            }
        }

        private void UpdateMaskEffect()
        {
            if(BlurredImageRectangle == null)
            {
                return;
            }

            if (!m_dashboard.ShouldUseBlur)
            {
                // Switching to mask mode cancels blur renders and replaces the fill with the
                // opaque mask colour.
                StopRenderingInProgressIfAny();

                BlurredImageRectangle.Effect = null;
                BlurredImageRectangle.Opacity = 1;
                BlurredImageRectangle.Fill = new SolidColorBrush(m_dashboard.MaskColor);          
            }

            ApplyRectangleOrCircleShape();
        }

        private void UpdateBlurEffect()
        {
            if(BlurredImageRectangle == null)
            {
                return;
            }

            if (m_dashboard.ShouldUseBlur)
            {
                ReevaluateProcessingMessageVisibility();

                // Without a cached blur, a render is started unless one is already running. The
                // method then returns early, leaving the fill and the clip as they were.
                if (m_lastImageRendered.BlurredImage == null)
                {
                    if (!IsRendering && Source != null) 
                    {
                        var blurRequest = new BlurImageRequest(Source.Clone(), m_dashboard.BlurValue, ZoomFactor);

                        if (blurRequest.RenderRequired(m_lastImageRendered))
                        {
                            StartBlurRendering(blurRequest);
                        }
                    }

                    return;
                }

                // Cropping the blurred bitmap is done only when the user is not dragging. During a
                // drag the fill is a transparent rectangle, or for the ellipse a translucent white
                // at opacity 0.2.
                if (!IsDrawing)
                {
                    BlurredImageRectangle.Opacity = 1;

                    var bitmap = ExtractImageToBlur();
                    BlurredImageRectangle.Fill = new ImageBrush(bitmap);
                }
                else
                {
                    if (m_dashboard.ShouldUseRectangleTool)
                    {
                        BlurredImageRectangle.Fill = Brushes.Transparent;
                    }
                    else
                    {
                        BlurredImageRectangle.Fill = Brushes.White;
                        BlurredImageRectangle.Opacity = 0.2;
                    }
                }              
            }

            ApplyRectangleOrCircleShape();
        }

        private void ApplyRectangleOrCircleShape()
        {
            if (BlurredImageRectangle == null)
            {
                return;
            }

            if (!m_dashboard.ShouldUseRectangleTool)
            {
                // The clip is rebuilt from the current size on every update, because the geometry
                // holds fixed numbers. Example: 200 x 100 gives center (100, 50) with radii 100
                // and 50.
                BlurredImageRectangle.Clip = new EllipseGeometry(new Point(BlurredImageRectangle.Width / 2, BlurredImageRectangle.Height / 2), BlurredImageRectangle.Width / 2, BlurredImageRectangle.Height / 2);
            }
            else
            {
                BlurredImageRectangle.Clip = null;
            }
        }

        private void ClearSurfaceEditor()
        {
            // Remove the canvas listeners
            UnsubscribeForCroppingBoxModifications();

            ImageSurfaceEditor.Children.Clear();
            ImageSurfaceCanvas.Children.Clear();

            OnCroppingBoxRemoved();
            MaskHide();
        }

        private void MaskDisplay()
        {
            m_editorDlg.IsMaskVisible = true;

            // The mask covers the whole viewbox area; MaskHoleAdjust then cuts the rectangle's
            // hole into it.
            var rc = new Rect(0, 0, ImageViewbox.ActualWidth, ImageViewbox.ActualHeight);
            m_editorDlg.m_mask.Rect = rc;
        }

        private void MaskHide()
        {
            m_editorDlg.IsMaskVisible = false;
        }

        private void MaskHoleAdjust()
        {
            if (BlurredImageRectangle == null)
            {
                return;
            }

            // Converts the canvas position to mask coordinates by subtracting the scroll offset
            // and adding the viewbox offset. Example: Left 300, scroll 120 and viewbox offset 20
            // give 200.
            double x = Canvas.GetLeft(BlurredImageRectangle) - m_editorDlg.ImageZoom.ScrollViewerOffsetX + m_editorDlg.ImageZoom.ViewboxOffsetX;
            double y = Canvas.GetTop(BlurredImageRectangle) - m_editorDlg.ImageZoom.ScrollViewerOffsetY + m_editorDlg.ImageZoom.ViewboxOffsetY;

            m_editorDlg.m_maskHole.Rect = new Rect(x, y, BlurredImageRectangle.Width, BlurredImageRectangle.Height);
        }

        /// <summary>
        /// Resets the tool to its initial conditions.
        /// </summary>
        private void ResetTool()
        {
            ClearSurfaceEditor();
            StopRenderingInProgressIfAny();

            // Removing every handler before adding them again stops repeated calls, from Activate
            // and after each apply, from attaching the same handler twice.
            UnsubscribeFromAll();

            // Set the listeners
            SubscribeFromDashboard();
            SubscribeFromEditorDlg();
            SubscribeForCroppingBoxCreationOrigin();

            // Change the cursor to a cropping cursor
            ImageSurfaceCanvas.Cursor = CroppingCursor;
        }

        /// <summary>
        /// Snap the cropping rectangle to the nearest grid line according to the ratio given.
        /// </summary>
        /// <param name="widthRatio">Width ratio.</param>
        /// <param name="heightRatio">Height ratio.</param>
        private void SnapCroppingRectangle(double widthRatio, double heightRatio)
        {
            // Builds the placement from the rectangle's canvas position and size; the editor snaps
            // it and applies the snapped placement.
            var cropped = new Rect(Canvas.GetLeft(BlurredImageRectangle), Canvas.GetTop(BlurredImageRectangle), BlurredImageRectangle.Width, BlurredImageRectangle.Height);
            ImageSurfaceEditor.SnapElementToVirtualGrid(widthRatio, heightRatio, cropped, out Rect updatedElementPlacement);
            ImageSurfaceEditor.AdjustSelectedElement(updatedElementPlacement);
        }
        #endregion

        #region Subscribe/Unsubscribe

        /// <summary>
        /// Subscribes for the creation of the cropping box.
        /// </summary>
        private void SubscribeForCroppingBoxCreationOrigin()
        {
            if (ImageSurfaceCanvas != null)
            {
                ImageSurfaceCanvas.PreviewMouseLeftButtonDown += OnMouseDownImgSurface;
            }
        }

        /// <summary>
        /// Subscribes for the creation of the cropping box.
        /// </summary>
        private void SubscribeForCroppingBoxCreationSizing()
        {
            if (ImageSurfaceCanvas != null)
            {
                ImageSurfaceCanvas.PreviewMouseMove += OnMouseMoveImgSurface;
                ImageSurfaceCanvas.PreviewMouseLeftButtonUp += OnMouseUpImgSurface;
            }
        }

        /// <summary>
        /// Subscribes for the customization of the existing cropping box.
        /// </summary>
        private void SubscribeForCroppingBoxModifications()
        {
            if (ImageSurfaceEditor != null)
            {
                ImageSurfaceEditor.SelectedElementMoved += OnCroppingBoxMoved;
                ImageSurfaceEditor.SelectedElementResized += OnCroppingBoxResized;
                ImageSurfaceEditor.SelectedElementMouseDoubleClick += OnCroppingRectangleMouseDoubleClick;
            }

            if(m_editorDlg != null)
            {
                // Capture changes inside the dialog are tracked only while a rectangle is being
                // edited.
                m_editorDlg.IsMouseCaptureWithinChanged += ImageSurfaceEditor_IsMouseCaptureWithinChanged;
            }
        }

        /// <summary>
        /// Tracks whether an area is being drawn or moved, and refreshes the image once it is released.
        /// </summary>
        private void ImageSurfaceEditor_IsMouseCaptureWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(m_dashboard.ShouldUseBlur)
            {
                // NewValue is true while capture is inside the dialog, for example while a handle
                // is being dragged. On release the real blurred fill is restored.
                IsDrawing = (bool)e.NewValue;
                if (!IsDrawing)
                {
                    ReevaluateProcessingMessageVisibility();
                    UpdateImage();
                }
            }
        }

        /// <summary>Subscribes to the Dashboard specific events.</summary>
        private void SubscribeFromDashboard()
        {
            if (m_dashboard != null)
            {
                m_dashboard.ApplyRequested += OnApplyRequested;
                m_dashboard.CancelRequested += OnCancelRequested;
                m_dashboard.DashboardValueUpdated += OnDashboardValueChanged;
            }
        }

        /// <summary>Subscribes to the ImageEditorDlg specific events.</summary>
        private void SubscribeFromEditorDlg()
        {
            if (m_editorDlg != null)
            {
                m_editorDlg.ViewChanged += OnViewChanged;
                m_editorDlg.WindowSizeChanged += OnWindowSizeChanged;
            }
        }

        /// <summary>
        /// Unsubscribes for the creation of the cropping box.
        /// </summary>
        private void UnsubscribeForCroppingBoxCreationSizing()
        {
            if (ImageSurfaceCanvas != null)
            {
                ImageSurfaceCanvas.PreviewMouseMove -= OnMouseMoveImgSurface;
                ImageSurfaceCanvas.PreviewMouseLeftButtonUp -= OnMouseUpImgSurface;
            }
        }

        /// <summary>
        /// Unsubscribes for the customization of the existing cropping box.
        /// </summary>
        private void UnsubscribeForCroppingBoxModifications()
        {
            if (ImageSurfaceEditor != null)
            {
                ImageSurfaceEditor.SelectedElementMoved -= OnCroppingBoxMoved;
                ImageSurfaceEditor.SelectedElementResized -= OnCroppingBoxResized;
                ImageSurfaceEditor.SelectedElementMouseDoubleClick -= OnCroppingRectangleMouseDoubleClick;
            }

            if (m_editorDlg != null)
            {
                m_editorDlg.IsMouseCaptureWithinChanged -= ImageSurfaceEditor_IsMouseCaptureWithinChanged;
            }
        }

        private void UnsubscribeFromAll()
        {
            // Removes every handler this tool attaches. Some are removed by more than one helper;
            // removing a handler that is not attached has no effect.
            UnsubscribeFromImageSurfaceEditor();
            UnsubscribeFromImageSurfaceCanvas();
            UnsubscribeForCroppingBoxModifications();
            UnsubscribeForCroppingBoxCreationSizing();
            UnsubscribeFromDashboard();
            UnsubscribeFromEditorDlg();
        }

        /// <summary>Unsubscribes from the Dashboard specific events.</summary>
        private void UnsubscribeFromDashboard()
        {
            if (m_dashboard != null)
            {
                m_dashboard.ApplyRequested -= OnApplyRequested;
                m_dashboard.CancelRequested -= OnCancelRequested;
                m_dashboard.DashboardValueUpdated -= OnDashboardValueChanged;
            }
        }

        /// <summary>Unsubscribes from the ImageEditorDlg specific events.</summary>
        private void UnsubscribeFromEditorDlg()
        {
            if (m_editorDlg != null)
            {
                m_editorDlg.ViewChanged -= OnViewChanged;
                m_editorDlg.WindowSizeChanged -= OnWindowSizeChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from the ImageSurfaceCanvas specific events.
        /// </summary>
        private void UnsubscribeFromImageSurfaceCanvas()
        {
            if (ImageSurfaceCanvas != null)
            {
                ImageSurfaceCanvas.PreviewMouseLeftButtonDown -= OnMouseDownImgSurface;
                ImageSurfaceCanvas.PreviewMouseMove -= OnMouseMoveImgSurface;
                ImageSurfaceCanvas.PreviewMouseLeftButtonUp -= OnMouseUpImgSurface;
            }

            if (m_editorDlg != null)
            {
                m_editorDlg.IsMouseCaptureWithinChanged -= ImageSurfaceEditor_IsMouseCaptureWithinChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from the ImageSurfaceEditor specific events.
        /// </summary>
        private void UnsubscribeFromImageSurfaceEditor()
        {
            if (ImageSurfaceEditor != null)
            {
                ImageSurfaceEditor.SelectedElementMoved -= OnCroppingBoxMoved;
                ImageSurfaceEditor.SelectedElementResized -= OnCroppingBoxResized;
                ImageSurfaceEditor.SelectedElementMouseDoubleClick -= OnCroppingRectangleMouseDoubleClick;
            }
        }
        #endregion
    }
}
