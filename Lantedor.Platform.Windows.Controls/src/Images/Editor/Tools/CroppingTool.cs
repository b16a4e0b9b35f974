namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Windows.Controls;
    using Lantedor.Windows.Controls.SurfaceEditor;
    using Lantedor.Windows.Controls.SurfaceEditor.Tools;
    using Lantedor.Windows.Data.Converters;

    using Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards;
    using SourceChangedEventArgs = Lantedor.Platform.Windows.Controls.Images.Editor.SourceChangedEventArgs;

    /// <summary>
    /// Provides cropping tools.
    /// </summary>
    [ToolId("{969EE295-9292-4C30-87BA-8C51C0A563BA}")]
    internal sealed class CroppingTool : IDashboardEquippedTool, IConfigurableTool
    {
        /// <summary>
        /// Created once in the constructor and kept for the tool's whole life, so its subscriptions
        /// must be removed rather than recreated.
        /// </summary>
        private readonly CroppingDashboard m_dashboard;
        private Cursor m_croppingCursor;
        /// <summary>
        /// Set on the first Activate and never cleared. Most members below read through it and need
        /// an activation first.
        /// </summary>
        private ImageEditorDlg m_editorDlg;
        /// <summary>
        /// The canvas point where the drag started. The box grows from here in either direction.
        /// </summary>
        private Point m_pointOfOrigin;

        /// <summary>
        /// Initializes a new instance of the <see cref="CroppingTool"/> class.
        /// </summary>
        public CroppingTool()
        {
            m_dashboard = new CroppingDashboard(this);
        }

        /// <summary>
        /// Gets the cropping cursor.
        /// </summary>
        public Cursor CroppingCursor => m_croppingCursor = m_croppingCursor ?? ImageProvider.GetCursor(Images.SmallImage);

        /// <summary>
        /// Gets the dashboard used by this tool
        /// </summary>
        public ToolDashboard Dashboard => m_dashboard;

        /// <summary>
        /// Gets the default cursor.
        /// Returns null because the default cursor gets set from the caller.
        /// </summary>
        public Cursor DefaultCursor => null;

        /// <summary>
        /// Gets the real unscaled unzoomed Source.
        /// </summary>
        public BitmapSource OriginalSource => m_editorDlg.OriginalSource;

        /// <summary>
        /// Gets the current cropping rectangle.
        /// </summary>
        internal Rectangle CroppingRectangle { get; private set; }

        /// <summary>
        /// Gets the current real source resolution.
        /// </summary>
        internal Size CurrentSourceResolution => m_editorDlg?.CurrentSourceResolution ?? new Size();

        /// <summary>
        /// Gets the ratio of the size in height of the source relative to the image surface size.
        /// This property is there to allow to rescale a position of the mouse to the original of the source.
        /// </summary>
        internal double HeightRatio => Source.PixelHeight / ImageSurfaceCanvas.ActualHeight;

        /// <summary>
        /// Gets a value indicating whether there is an image shown in the editor dialog.
        /// </summary>
        internal bool IsImageDisplayed => m_editorDlg.IsImageDisplayed;

        /// <summary>
        /// Gets the real original source resolution, unscaled.
        /// </summary>
        internal Size OriginalSourceResolution => m_editorDlg?.OriginalSourceResolution ?? new Size();

        /// <summary>
        /// Gets the source of the editor dialog.
        /// </summary>
        internal BitmapSource Source => m_editorDlg?.Source;

        /// <summary>
        /// Gets the ratio of the size in width of the source relative to the image surface size.
        /// This property is there to allow to rescale a position of the mouse to the original of the source.
        /// </summary>
        internal double WidthRatio => Source.PixelWidth / ImageSurfaceCanvas.ActualWidth;

        /// <summary>
        /// Gets the current zoom factor.
        /// </summary>
        internal double ZoomFactor => m_editorDlg?.ImageZoom.ZoomFactor ?? 1.0;

        /// <summary>
        /// Gets the image that is displayed in the editor dialog.
        /// </summary>
        private Image Image => m_editorDlg?.ImageZoom.Image;

        /// <summary>
        /// Gets the canvas that is displayed over the image in the editor dialog.
        /// </summary>
        private Canvas ImageSurfaceCanvas => m_editorDlg?.ImageSurfaceCanvas;

        /// <summary>
        /// Gets or sets the child of the image surface canvas.
        /// </summary>
        private UIElement ImageSurfaceCanvasChild
        {
            // Reads index 0, so it expects the canvas to hold at least one child.
            get
            {
                return ImageSurfaceCanvas?.Children[0];
            }

            set
            {
                if (ImageSurfaceCanvas != null)
                {
                    // Clearing first keeps the canvas at a single child, so the getter's index 0
                    // is always the value set here.
                    ImageSurfaceCanvas.Children.Clear();
                    ImageSurfaceCanvas.Children.Add(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the image surface editor that is displayed above the image in the editor dialog.
        /// </summary>
        private ImageSurfaceEditor ImageSurfaceEditor { get; set; }

        /// <summary>
        /// Gets or sets the cropping box of the image surface editor.
        /// </summary>
        private UIElement ImageSurfaceEditorCroppingBox
        {
            get
            {
                return ImageSurfaceEditor?.Children[0];
            }

            set
            {
                if (ImageSurfaceEditor != null)
                {
                    // Clearing first leaves the cropping box as the editor's only child, which the
                    // getter reads at index 0.
                    ImageSurfaceEditor.Children.Clear();
                    ImageSurfaceEditor.AddChild(value);
                }
            }
        }

        /// <summary>
        /// Gets the viewbox of the editor dialog.
        /// </summary>
        private ImageZoom ImageViewbox => m_editorDlg?.ImageZoom;

        /// <summary>
        /// Gets or sets the original source when the editor dialog initializes the tool.
        /// </summary>
        private BitmapSource SourceOnActivation { get; set; }

        /// <summary>
        /// Event raised when the content is modified after the cropping tool returns the cropped image.
        /// </summary>
        public event EventHandler<ContentModifiedEventArgs> ContentModified;

        /// <summary>
        /// Event raised when a cropping box is added to the image.
        /// </summary>
        public event EventHandler CroppingBoxAdded;

        /// <summary>
        /// Event raised when the cropping box is moved on the image.
        /// </summary>
        public event EventHandler<MovedEventArgs> CroppingBoxMoved;

        /// <summary>
        /// Event raised when the cropping box is removed from the image.
        /// </summary>
        public event EventHandler CroppingBoxRemoved;

        /// <summary>
        /// Event raised when the cropping box is resized on the image.
        /// </summary>
        public event EventHandler<ResizedEventArgs> CroppingBoxResized;

        /// <summary>
        /// Event raised when an image is displayed.
        /// </summary>
        public event EventHandler ImageDisplayedChanged;

        /// <summary>
        /// Event raised when the source of the editor dialog is changed.
        /// </summary>
        public event EventHandler<SourceChangedEventArgs> SourceChanged;

        /// <summary>
        /// Event raised when the content is modified after the cropping tool returns the cropped image.
        /// </summary>
        private void OnContentModified(BitmapSource newContent)
        {
            if (ContentModified != null)
            {
                ContentModified(this, new ContentModifiedEventArgs(newContent, true));
            }
        }

        /// <summary>
        /// Handler for Apply requested.
        /// </summary>
        private void OnApplyRequested(object sender, EventArgs e)
        {
            GenerateModification();
        }

        /// <summary>
        /// Handler for Cancel requested.
        /// </summary>
        private void OnCancelRequested(object sender, EventArgs e)
        {
            ClearSurfaceEditor();
        }

        /// <summary>
        /// Event raised when a cropping box is added to the image.
        /// </summary>
        private void OnCroppingBoxAdded()
        {
            UpdateAspectRatioParameters(m_dashboard.IsCroppingProportionsLocked);
            UpdateAspectRatioParameters(m_dashboard.IsCroppingProportionsLocked);
            MaskHoleAdjust();
            m_dashboard.GiveFocusToApplyButton(false);

            if (CroppingBoxAdded != null)
            {
                CroppingBoxAdded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event fired when the cropping box is moving.
        /// This is the event handler for the thumb dragging.
        /// This is not to be confused with dragging *out*.
        /// </summary>
        /// <param name="sender">Contains references to the sender.</param>
        /// <param name="e">Contains additional information about the moving.</param>
        private void OnCroppingBoxMoved(object sender, MovedEventArgs e)
        {
            // The box is clipped before the mask hole is moved, so the hole follows the clipped
            // position.
            m_editorDlg.ClipToBoundaries(CroppingRectangle, false);
            MaskHoleAdjust();
            m_dashboard.GiveFocusToApplyButton(false);

            if (CroppingBoxMoved != null)
            {
                CroppingBoxMoved(this, e);
            }
        }

        /// <summary>
        /// Event raised when a cropping box is removed from the image.
        /// </summary>
        private void OnCroppingBoxRemoved()
        {
            if (CroppingBoxRemoved != null)
            {
                CroppingBoxRemoved(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Event fired when the cropping box is resizing.
        /// This is the event handler for the thumb dragging.
        /// This is not to be confused with dragging *out*.
        /// </summary>
        /// <param name="sender">Contains references to the sender.</param>
        /// <param name="e">Contains additional information about the resizing.</param>
        private void OnCroppingBoxResized(object sender, ResizedEventArgs e)
        {
            // Clipping comes first here too. Creation drags also route through this handler, so
            // the same rule holds while drawing.
            m_editorDlg.ClipToBoundaries(CroppingRectangle, true);
            MaskHoleAdjust();
            m_dashboard.GiveFocusToApplyButton(false);

            if (CroppingBoxResized != null)
            {
                CroppingBoxResized(this, e);
            }
        }

        /// <summary>
        /// Event fired when the cropping rectangle size value change
        /// This is the event handler for the textbox edition.
        /// </summary>
        /// <param name="sender">Contains references to the sender.</param>
        /// <param name="args">Contains additional information about the size value change.</param>
        private void OnCroppingBoxSizeValueChanged(object sender, CroppingBoxSizeValueChangedEventArgs args)
        {
            // Only the edited axis takes the new value. The other dimension is kept from the
            // current rectangle.
            switch (args.ChangeDirection)
            {
                case ValueChangedDirection.Width:
                    ImageSurfaceEditor.AdjustSelectedElementSize((double)args.NewValue, CroppingRectangle.Height, ResizeAxis.Horizontal);

                    break;

                case ValueChangedDirection.Height:
                    ImageSurfaceEditor.AdjustSelectedElementSize(CroppingRectangle.Width, (double)args.NewValue, ResizeAxis.Vertical);

                    break;

                default:
                    // Any direction other than width or height is rejected.
                    throw new NotSupportedException("New size is not Width nor Height");
            }
        }

        /// <summary>
        /// Handler when the rectangle inside the cropping section is double clicked.
        /// </summary>
        private void OnCroppingRectangleMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            GenerateModification();
            // Marked handled so the double click that applies the crop goes no further.
            e.Handled = true;
        }

        /// <summary>
        /// Event fired when an image is visible.
        /// </summary>
        /// <param name="sender">Contains references to the sender.</param>
        /// <param name="eventArgs">Contains additional information about the new image visibility source.</param>
        private void OnImageDisplayedChanged(object sender, EventArgs eventArgs)
        {
            if (ImageDisplayedChanged != null)
            {
                ImageDisplayedChanged(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initializes cropping box creation
        /// This is MouseLeftButtonDown
        /// </summary>
        private void OnMouseDownImgSurface(object sender, MouseButtonEventArgs e)
        {
            // Any earlier box is discarded, so at most one cropping box exists at a time.
            ClearSurfaceEditor();
            MaskDisplay();

            // Creates cropping box
            CroppingRectangle = new Rectangle();
            // A nonzero starting size gives the box an extent before the first mouse move arrives.
            CroppingRectangle.Width = 1;
            CroppingRectangle.Height = 1;

            // set TagOfOrigin
            m_pointOfOrigin = Mouse.GetPosition(ImageSurfaceCanvas);

            // put the cropping box in the image surface
            ImageSurfaceCanvasChild = CroppingRectangle;

            // Both corners start at the press point. Mouse moves may later shift left or top.
            Canvas.SetLeft(CroppingRectangle, m_pointOfOrigin.X);
            Canvas.SetTop(CroppingRectangle, m_pointOfOrigin.Y);
            MaskHoleAdjust();

            // Move and button-up handlers are attached only for the length of one drag and are
            // removed on mouse up.
            SubscribeForCroppingBoxCreationSizing();

            // Keep the mouse event sent to this ImageSurfaceCanvas even if the mouse is moving outside
            Mouse.Capture(ImageSurfaceCanvas);
            // Handled keeps the press from reaching elements under the canvas.
            e.Handled = true;
        }

        /// <summary>
        /// Create a sized cropping box as the mouse moves
        /// This is MouseMove
        /// </summary>
        private void OnMouseMoveImgSurface(object sender, MouseEventArgs e)
        {
            // Get the current mouse position
            var tempMousePos = Mouse.GetPosition(ImageSurfaceCanvas);
            // The box is normalised to a positive size. For example, origin (100, 50) and mouse
            // (60, 80) give left 60, width 40, and height 30.
            var mouseDeltaX = tempMousePos.X - m_pointOfOrigin.X;
            var mouseDeltaY = tempMousePos.Y - m_pointOfOrigin.Y;
            Canvas.SetLeft(CroppingRectangle, m_pointOfOrigin.X);
            Canvas.SetTop(CroppingRectangle, m_pointOfOrigin.Y);

            // If negative, set new left/top, and make positive.
            if (mouseDeltaX < 0)
            {
                Canvas.SetLeft(CroppingRectangle, tempMousePos.X);
                mouseDeltaX = -mouseDeltaX;
            }

            if (mouseDeltaY < 0)
            {
                Canvas.SetTop(CroppingRectangle, tempMousePos.Y);
                mouseDeltaY = -mouseDeltaY;
            }

            // Size the cropping box to difference between...
            //  Mouse position, and where the click initiated the cropping box.
            CroppingRectangle.Width = mouseDeltaX;
            CroppingRectangle.Height = mouseDeltaY;

            // Called directly so clipping and the mask hole track the box while it is drawn. The
            // rectangles are empty and the origin is marked as code.
            OnCroppingBoxResized(this, new ResizedEventArgs(new Rect(), new Rect(), ResizeAxis.Cross, ChangeOrigin.Code));
            e.Handled = true;
        }

        /// <summary>
        /// Finish cropping box creation.
        /// Transfer canvas to the image surface editor tool to pass on cropping box mod events
        /// This is MouseLeftButtonUp.
        /// </summary>
        private void OnMouseUpImgSurface(object sender, MouseButtonEventArgs e)
        {
            // Capture and the sizing handlers are dropped before the box is handed over, so later
            // moves no longer resize it through this path.
            ImageSurfaceCanvas.ReleaseMouseCapture();
            UnsubscribeForCroppingBoxCreationSizing();

            m_editorDlg.ClipToBoundaries(CroppingRectangle, true);
            // Order matters here. The surface editor must replace the canvas content before the
            // box becomes the editor's child.
            ImageSurfaceCanvasChild = ImageSurfaceEditor;
            ImageSurfaceEditorCroppingBox = CroppingRectangle;

            var adornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(ImageSurfaceEditor);

            if (adornerLayer != null)
            {
                // The adorner layer stops taking hits while the dialog's IsZooming is true,
                // because the binding inverts it.
                var binding = new System.Windows.Data.Binding("IsZooming");
                binding.Source = m_editorDlg;
                binding.Converter = new NotConverter();
                adornerLayer.SetBinding(UIElement.IsHitTestVisibleProperty, binding);
            }

            // From here on, moves and resizes come from the surface editor's events instead of raw
            // mouse handlers.
            SubscribeForCroppingBoxModifications();

            // Snaps the finished box to the editor's virtual grid with a ratio of 1 on both axes.
            SnapCroppingRectangle(1, 1);

            ImageSurfaceEditor.Image = Image;
            ImageSurfaceEditor.Source = Source;
            // Raised after snapping, so an aspect ratio locked here uses the snapped size.
            OnCroppingBoxAdded();
            e.Handled = true;
        }

        /// <summary>
        /// Event fired when the source is changed by the editor dialog.
        /// </summary>
        /// <param name="sender">Contains references to the sender.</param>
        /// <param name="e">Contains additional information about the source change.</param>
        private void OnSourceChanged(object sender, SourceChangedEventArgs e)
        {
            if (SourceChanged != null)
            {
                SourceChanged(sender, e);
            }

            // Any source change drops the current box and rebuilds all subscriptions.
            ResetTool();
        }

        /// <summary>
        /// View change event handler.
        /// </summary>
        private void OnViewChanged(object sender, ViewChangedEventArgs e)
        {
            // If the old zoom and the new zoom are the same, no need to adjust
            // If they're different, and the CroppingRectangle exist
            // Then adjust the CroppingRectangle by adding a zooming factor to it (assuming the view was changed because of a new zoom factor)
            if (CroppingRectangle != null && (e.OldZoom != e.NewZoom) && e.OldZoom > 0 && e.NewZoom > 0)
            {
                // Position and size scale with the zoom change. For example, a left of 40 at zoom
                // 2 becomes 60 at zoom 3. Zero zooms are skipped to avoid dividing by zero.
                var left = Canvas.GetLeft(CroppingRectangle) / e.OldZoom * e.NewZoom;
                var top = Canvas.GetTop(CroppingRectangle) / e.OldZoom * e.NewZoom;
                var width = (CroppingRectangle.Width / e.OldZoom) * e.NewZoom;
                var height = (CroppingRectangle.Height / e.OldZoom) * e.NewZoom;

                Canvas.SetLeft(CroppingRectangle, left);
                Canvas.SetTop(CroppingRectangle, top);
                CroppingRectangle.Width = width;
                CroppingRectangle.Height = height;
            }

            // The hole adjust needs to happens after those change in placement are done
            m_editorDlg.Dispatcher.BeginInvoke(new Action(MaskHoleAdjust));
        }

        /// <summary>
        /// Event fired when the window size is changed.
        /// </summary>
        /// <param name="sender">Contains references to the sender.</param>
        /// <param name="e">Contains additional information about the new window size.</param>
        private void OnWindowSizeChanged(object sender, EventArgs e)
        {
            // A window resize discards the box rather than rescaling it.
            ClearSurfaceEditor();
        }

        /// <summary>
        /// Activate this tool
        /// </summary>
        /// <param name="editorDlg">Contains the editor that launches the tools and the original source</param>
        public void Activate(ImageEditorDlg editorDlg)
        {
            m_editorDlg = editorDlg;

            // Create a new image surface editor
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
            // The surface editor starts with a free aspect ratio. A lock is applied only once a
            // box exists.
            ImageSurfaceEditor.IgnoreAR();
            ImageSurfaceEditor.ActiveTool = ImageSurfaceEditor.GetTool(ToolIds.RectangleTool);

            // Set the dimensions of the surface editor... they will be different from its parent canvas because of dragging
            var bindingWidth = new Binding("Width");
            // Bound to the canvas's Width and Height, not to its actual size.
            bindingWidth.Source = m_editorDlg.ImageSurfaceCanvas;
            ImageSurfaceEditor.SetBinding(FrameworkElement.WidthProperty, bindingWidth);
            var bindingHeight = new Binding("Height");
            bindingHeight.Source = m_editorDlg.ImageSurfaceCanvas;
            ImageSurfaceEditor.SetBinding(FrameworkElement.HeightProperty, bindingHeight);

            // Get ready to intercept events from dashboard and surface editor and let it know about the source
            m_dashboard.Activate(this);
            // The source is recorded before ResetTool clears and resubscribes everything.
            SourceOnActivation = Source;
            ResetTool();
        }

        /// <summary>
        /// Deactivate this tool
        /// </summary>
        public void Deactivate()
        {
            // The box and its subscriptions go first, then the dashboard, then every remaining
            // handler.
            ClearSurfaceEditor();
            m_dashboard.Deactivate();
            UnsubscribeFromAll();

            // Set default cursor
            ImageSurfaceCanvas.Cursor = DefaultCursor;
        }

        /// <summary>
        /// Ask the tool to generate a content modification, using the original source received at activation.
        /// </summary>
        public void GenerateModification()
        {
            // A child exists only after a drag has finished on mouse up. With no box or no source,
            // nothing is produced.
            if (ImageSurfaceEditor.Children.Count > 0 && Source != null)
            {
                // Crop safely to bounds by ensuring the rectangle never extends outside the boundaries
                int x = (int)(Canvas.GetLeft(CroppingRectangle) / ZoomFactor);
                // Display coordinates become source pixels. For example, a left of 200 at zoom 2
                // gives x 100. The cast truncates toward zero.
                int y = (int)(Canvas.GetTop(CroppingRectangle) / ZoomFactor);
                // Width and height come from the dashboard, not from the on-screen rectangle.
                int width = m_dashboard.CropWidth;
                int height = m_dashboard.CropHeight;
                // Freezing makes the cropped bitmap immutable before it is handed to listeners.
                var croppedBitmap = new CroppedBitmap(Source, m_editorDlg.CreateRectangleSafe(Source, x, y, width, height));
                croppedBitmap.Freeze();

                // The ClearSurfaceEditor must be called before the OnContentModified because
                // the event on the ItemPictureEditor are not unregistered until the signal is received.
                ClearSurfaceEditor();

                // Overwrite the active image.
                OnContentModified(croppedBitmap);

                // Reset the ZoomFactor
                m_editorDlg.ImageZoom.ResetZoomFactor();
            }
        }

        /// <summary>
        /// Clear the image surface editor
        /// </summary>
        private void ClearSurfaceEditor()
        {
            // Box event handlers are detached first, so clearing the children raises no move or
            // resize callbacks here.
            UnsubscribeForCroppingBoxModifications();

            // Clear the image surface editor
            ImageSurfaceEditor.Children.Clear();
            ImageSurfaceCanvas.Children.Clear();
            // Raised even when no box existed.
            OnCroppingBoxRemoved();

            // Hide the mask
            MaskHide();
        }

        /// <summary>
        /// Display the caching mask
        /// </summary>
        private void MaskDisplay()
        {
            m_editorDlg.IsMaskVisible = true;

            // The mask covers the whole visible viewbox. The hole is then cut by MaskHoleAdjust.
            Rect myRect = new Rect(0, 0, ImageViewbox.ActualWidth, ImageViewbox.ActualHeight);
            m_editorDlg.m_mask.Rect = myRect;
        }

        /// <summary>
        /// Hide the caching mask
        /// </summary>
        private void MaskHide()
        {
            m_editorDlg.IsMaskVisible = false;
        }

        /// <summary>
        /// Adjust the mask hole value using the cropping rectangle value.
        /// </summary>
        private void MaskHoleAdjust()
        {
            // Nothing needs adjusting before the first box is drawn.
            if (CroppingRectangle == null)
            {
                return;
            }

            // Canvas position becomes mask position. For example, a left of 300, a scroll offset
            // of 100, and a viewbox offset of 20 give 220.
            double left = Canvas.GetLeft(CroppingRectangle) - m_editorDlg.ImageZoom.ScrollViewerOffsetX + m_editorDlg.ImageZoom.ViewboxOffsetX;
            double top = Canvas.GetTop(CroppingRectangle) - m_editorDlg.ImageZoom.ScrollViewerOffsetY + m_editorDlg.ImageZoom.ViewboxOffsetY;

            m_editorDlg.m_maskHole.Rect = new Rect(left, top, CroppingRectangle.Width, CroppingRectangle.Height);
        }

        /// <summary>
        /// Reset the tool
        /// </summary>
        private void ResetTool()
        {
            ClearSurfaceEditor();

            // Unsubscribing before subscribing keeps exactly one subscription per handler, since
            // this runs on every activation and every source change.
            UnsubscribeFromAll();
            SubscribeFromDashboard();
            SubscribeFromEditorDlg();
            SubscribeForCroppingBoxCreationOrigin();

            // Set cropping cursor
            ImageSurfaceCanvas.Cursor = CroppingCursor;
        }

        /// <summary>
        /// A handler when the aspect ratio is changed by the dashboard.
        /// </summary>
        private void RespectARChanged(object sender, RespectARChangedEventArgs e)
        {
            UpdateAspectRatioParameters(e.RespectAR);
        }

        /// <summary>
        /// Invoke the Snap Cropping Rectangle method on the Image Surface Editor
        /// </summary>
        private void SnapCroppingRectangle(double widthRatio, double heightRatio)
        {
            var emptyTarget = new Rect();
            var cropRectSize = new Rect(Canvas.GetLeft(CroppingRectangle), Canvas.GetTop(CroppingRectangle), CroppingRectangle.Width, CroppingRectangle.Height);
            // The snapped rectangle is returned in emptyTarget and then applied to the selected
            // box.
            ImageSurfaceEditor.SnapElementToVirtualGrid(widthRatio, heightRatio, cropRectSize, out emptyTarget);
            ImageSurfaceEditor.AdjustSelectedElement(emptyTarget);
        }

        /// <summary>
        /// Subscribe from the ImageSurfaceCanvas
        /// </summary>
        private void SubscribeForCroppingBoxCreationOrigin()
        {
            if (ImageSurfaceCanvas != null)
            {
                ImageSurfaceCanvas.PreviewMouseLeftButtonDown += OnMouseDownImgSurface;
            }
        }

        /// <summary>
        /// Subscribe from the ImageSurfaceCanvas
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
        /// Subscribe from the ImageSurfaceEditor
        /// </summary>
        private void SubscribeForCroppingBoxModifications()
        {
            if (ImageSurfaceEditor != null)
            {
                ImageSurfaceEditor.SelectedElementMoved += OnCroppingBoxMoved;
                ImageSurfaceEditor.SelectedElementResized += OnCroppingBoxResized;
                ImageSurfaceEditor.SelectedElementMouseDoubleClick += OnCroppingRectangleMouseDoubleClick;
            }
        }

        /// <summary>
        /// Subscribe from the dashboard
        /// </summary>
        private void SubscribeFromDashboard()
        {
            if (m_dashboard != null)
            {
                m_dashboard.CroppingBoxSizeValueChanged += OnCroppingBoxSizeValueChanged;
                m_dashboard.RespectARChanged += RespectARChanged;
                m_dashboard.ApplyRequested += OnApplyRequested;
                m_dashboard.CancelRequested += OnCancelRequested;
            }
        }

        /// <summary>
        /// Subscribe from the Editor Dialog
        /// </summary>
        private void SubscribeFromEditorDlg()
        {
            if (m_editorDlg != null)
            {
                m_editorDlg.SourceChanged += OnSourceChanged;
                m_editorDlg.ImageDisplayedChanged += OnImageDisplayedChanged;
                m_editorDlg.ViewChanged += OnViewChanged;
                m_editorDlg.WindowSizeChanged += OnWindowSizeChanged;
            }
        }

        /// <summary>
        /// Unsubscribe from the ImageSurfaceCanvas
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
        /// Unsubscribe from the ImageSurfaceEditor
        /// </summary>
        private void UnsubscribeForCroppingBoxModifications()
        {
            if (ImageSurfaceEditor != null)
            {
                ImageSurfaceEditor.SelectedElementMoved -= OnCroppingBoxMoved;
                ImageSurfaceEditor.SelectedElementResized -= OnCroppingBoxResized;
                ImageSurfaceEditor.SelectedElementMouseDoubleClick -= OnCroppingRectangleMouseDoubleClick;
            }
        }

        /// <summary>
        /// Unsubscribe from all
        /// </summary>
        private void UnsubscribeFromAll()
        {
            // Covers the canvas, the editor, the dashboard, and the dialog, so a repeated reset
            // never doubles a handler.
            UnsubscribeFromImageSurfaceEditor();
            UnsubscribeFromImageSurfaceCanvas();
            UnsubscribeFromDashboard();
            UnsubscribeFromEditorDlg();
        }

        /// <summary>
        /// Unsubscribe from the dashboard
        /// </summary>
        private void UnsubscribeFromDashboard()
        {
            if (m_dashboard != null)
            {
                m_dashboard.CroppingBoxSizeValueChanged -= OnCroppingBoxSizeValueChanged;
                m_dashboard.RespectARChanged -= RespectARChanged;
                m_dashboard.ApplyRequested -= OnApplyRequested;
                m_dashboard.CancelRequested -= OnCancelRequested;
            }
        }

        /// <summary>
        /// Unsubscribe from the Editor Dialog
        /// </summary>
        private void UnsubscribeFromEditorDlg()
        {
            if (m_editorDlg != null)
            {
                m_editorDlg.ViewChanged -= OnViewChanged;
                m_editorDlg.WindowSizeChanged -= OnWindowSizeChanged;
                m_editorDlg.SourceChanged -= OnSourceChanged;
                m_editorDlg.ImageDisplayedChanged -= OnImageDisplayedChanged;
            }
        }

        /// <summary>
        /// Unsubscribe from the ImageSurfaceCanvas
        /// </summary>
        private void UnsubscribeFromImageSurfaceCanvas()
        {
            if (ImageSurfaceCanvas != null)
            {
                ImageSurfaceCanvas.PreviewMouseLeftButtonDown -= OnMouseDownImgSurface;
                ImageSurfaceCanvas.PreviewMouseMove -= OnMouseMoveImgSurface;
                ImageSurfaceCanvas.PreviewMouseLeftButtonUp -= OnMouseUpImgSurface;
            }
        }

        /// <summary>
        /// Unsubscribe from the ImageSurfaceEditor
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

        /// <summary>
        /// Update the aspect ratio
        /// </summary>
        private void UpdateAspectRatioParameters(bool respectAR)
        {
            if (CroppingRectangle != null)
            {
                if (respectAR)
                {
                    // The ratio is width over height. For example, 200 by 100 locks at 2. A height
                    // of zero gives Infinity or NaN.
                    var aspectRatio = CroppingRectangle.Width / CroppingRectangle.Height;
                    Debug.Assert(ImageSurfaceEditor != null);
                    ImageSurfaceEditor.RespectAR(aspectRatio);
                }
                else
                {
                    Debug.Assert(ImageSurfaceEditor != null);
                    ImageSurfaceEditor.IgnoreAR();
                }
            }
        }
    }
}
