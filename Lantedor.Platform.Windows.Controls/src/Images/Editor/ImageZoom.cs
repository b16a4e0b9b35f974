using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
   /// <summary>
   /// Image zoom control
   /// </summary>
   public partial class ImageZoom : IDisposable
   {
      /// <summary>
      /// EditorDlg dependency property
      /// </summary>
      public static readonly DependencyProperty EditorDlgProperty = DependencyProperty.Register(nameof(EditorDlg), typeof(ImageEditorDlg), typeof(ImageZoom), new PropertyMetadata(null, OnPropertyEditorDlgChanged));
      public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(nameof(ImageSource), typeof(BitmapSource), typeof(ImageZoom), new PropertyMetadata(null, OnPropertyImageSourceChanged));
      public static readonly DependencyProperty MaxZoomFactorProperty = DependencyProperty.Register(nameof(MaxZoomFactor), typeof(double), typeof(ImageZoom), new PropertyMetadata(8.0));
      public static readonly DependencyProperty MinZoomFactorProperty = DependencyProperty.Register(nameof(MinZoomFactor), typeof(double), typeof(ImageZoom), new PropertyMetadata(0.1));
      public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register(nameof(ZoomFactor), typeof(double), typeof(ImageZoom), new PropertyMetadata(1.0, OnPropertyZoomFactorChanged));

      private static readonly TimeSpan ForceRefreshDelay = TimeSpan.FromMilliseconds(300);

      private bool m_disposed;
      private bool m_isZooming;
      private Point? m_ptMouseDown;
      private ScrollViewerAnimator m_scrollViewerAnimator;
      private bool m_settingZoomFactor;
      private DoubleAnimation m_zoomFactorAnimation;
      private DispatcherTimer m_forceRefreshTimer;
      private double m_rotation;

      #region Properties

      /// <summary>
      /// Gets the canvas used to draw on the image. Used only in the editor.
      /// </summary>
      public Canvas Canvas => m_imageSurfaceCanvas;

      /// <summary>
      /// Gets or sets the image editor dialog.
      /// </summary>
      public ImageEditorDlg EditorDlg
      {
         get => (ImageEditorDlg)GetValue(EditorDlgProperty);
         private set => SetValue(EditorDlgProperty, value);
      }

      /// <summary>
      /// Gets the image displayed for zooming.
      /// </summary>
      public Image Image => m_image;

      /// <summary>
      /// Gets the image source of the control.
      /// </summary>
      public BitmapSource ImageSource
      {
         get => (BitmapSource)GetValue(ImageSourceProperty);
         set => SetValue(ImageSourceProperty, value);
      }

      /// <summary>
      ///    Indicates if we are currently cropping a image.
      /// </summary>
      public bool IsCropping { get; set; }

      /// <summary>
      /// Gets or sets the max zoom factor.
      /// </summary>
      public double MaxZoomFactor
      {
         get => (double)GetValue(MaxZoomFactorProperty);
         set => SetValue(MaxZoomFactorProperty, value);
      }

      /// <summary>
      /// Gets or sets the min zoom factor.
      /// </summary>
      public double MinZoomFactor
      {
         get => (double)GetValue(MinZoomFactorProperty);
         set => SetValue(MinZoomFactorProperty, value);
      }

      /// <summary>
      /// Gets the scroll viewer of the control.
      /// </summary>
      public ScrollViewer ScrollViewer => m_scrollViewer;

      /// <summary>
      ///    Gets the horizontal scroll offset of the scroll viewer.
      /// </summary>
      public double ScrollViewerOffsetX => m_scrollViewer.ContentHorizontalOffset;

      /// <summary>
      ///    Gets the vertical scroll offset of the scroll viewer.
      /// </summary>
      public double ScrollViewerOffsetY => m_scrollViewer.ContentVerticalOffset;

      /// <summary>
      /// Gets the viewbox scaling the image.
      /// </summary>
      public Viewbox Viewbox => m_viewbox;

      /// <summary>
      ///    Gets the horizontal offset of the viewbox scaling the image.
      /// </summary>
      public double ViewboxOffsetX => VisualTreeHelper.GetOffset(m_viewbox).X;

      /// <summary>
      ///    Gets the vertical offset of the viewbox scaling the image.
      /// </summary>
      public double ViewboxOffsetY => VisualTreeHelper.GetOffset(m_viewbox).Y;

      /// <summary>
      /// Gets or sets the zoom factor.
      /// </summary>
      public double ZoomFactor
      {
         get => (double)GetValue(ZoomFactorProperty);
         set => SetValue(ZoomFactorProperty, value);
      }

      #endregion

      #region Events

      /// <summary>
      /// Fired when the view changed.
      /// </summary>
      public event EventHandler<ViewChangedEventArgs> ViewChanged;

      #endregion

      #region Constructor/Destructor

      /// <summary>
      ///    Initializes a new instance of the <see cref="ImageZoom" /> class.
      /// </summary>
      public ImageZoom()
      {
         InitializeComponent();

         InitZoomAnimation();
      }

      ~ImageZoom()
      {
         // When called from the finalizer, managed objects such as the timer are left alone.
         Dispose(false);
      }
      
      /// <summary>
      /// Dispose
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      private void Dispose(bool disposing)
      {
         if (!m_disposed)
         {
            if (disposing)
            {
               if (m_forceRefreshTimer != null)
               {
                  // Cleanup notification timer
                  m_forceRefreshTimer.Tick -= OnForceRefreshTimerTick;
                  m_forceRefreshTimer.Stop();
                  m_forceRefreshTimer = null;
               }

               // Removing handlers that were never added has no effect, so this also works for the
               // plain viewer.
               UnsubscribeMouseEvents();
            }

            m_disposed = true;
         }
      }

      #endregion

      #region Private methods

      private void OnForceRefreshTimerTick(object sender, EventArgs e)
      {
         // The timer is stopped at once so each start produces exactly one tick.
         m_forceRefreshTimer.Stop();

         // The image might be partially rasterized at the current zoom factor: Once we come to rest, refresh it
         ViewChanged?.Invoke(this, new ViewChangedEventArgs(ZoomFactor, ZoomFactor, true));
      }

      private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
      {
         // The control fits the image once it has a size.
         ResetZoomFactor();
      }

      private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         // Forbid to pan if we don't have an image or if we are not here to zoom.
         if (m_scrollViewer == null || !EditorDlg.IsZooming)
         {
            return;
         }
         
         // Keep the mouse position for scrolling
         m_ptMouseDown = e.MouseDevice.GetPosition(this);
         // Consider the scroll values in the mouse position.
         Point pt = m_ptMouseDown.Value;
         // Storing press position plus scroll offset lets a move scroll to this value minus the
         // new position. For example, a press at x 100 with offset 200 stores 300, and a move to
         // 80 scrolls to 220.
         pt.X += m_scrollViewer.HorizontalOffset;
         pt.Y += m_scrollViewer.VerticalOffset;
         m_ptMouseDown = pt;
         // Capture all Mouse raw data in the application

         Mouse.Capture(m_viewbox);
      }

      private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
      {
         m_viewbox.ReleaseMouseCapture();
         m_ptMouseDown = null;
      }

      private void OnMouseMove(object sender, MouseEventArgs e)
      {
         // Forbid to pan if we don't have a scroll viewer.
         if (m_scrollViewer == null)
         {
            return;
         }

         if (m_ptMouseDown != null)
         {
            Point pt = e.MouseDevice.GetPosition(this);
            double offsetX = m_ptMouseDown.Value.X - pt.X;
            double offsetY = m_ptMouseDown.Value.Y - pt.Y;

            // We need to set the new InnerScrollViewer scroll values.
            if (offsetX != 0 || offsetY != 0)
            {
               m_scrollViewer.ScrollToHorizontalOffset(offsetX);
               m_scrollViewer.ScrollToVerticalOffset(offsetY);

               // Notify viewbox we have changed to set the RenderTransformOrigin
               ViewChanged?.Invoke(this, new ViewChangedEventArgs(ZoomFactor, ZoomFactor, false));
            }
         }
      }

      private void OnMouseWheel(object sender, MouseWheelEventArgs e)
      {
         // Zoom mode, do zooming
         if (EditorDlg.IsZooming)
         {
            // The factors 1.2 and 0.8 are not inverses, so one notch in and one out gives 0.96 of
            // the start.
            double factor = 1.2;
            if (e.Delta < 0)
            {
               factor = 0.8;
            }

            AnimateZoom(factor);
            e.Handled = true;
         }
         
         // Shift is down, do horizontal scrolling
         else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
         {
            // Integer division means a standard 120 notch scrolls 3 lines, and a delta under 40 in
            // size scrolls nothing.
            int nbLine = Math.Abs(e.Delta / 40);

            if (e.Delta > 0)
            {
               for (int i = 0; i < nbLine; ++i)
               {
                  m_scrollViewer.LineLeft();
               }
            }
            else
            {
               for (int i = 0; i < nbLine; ++i)
               {
                  m_scrollViewer.LineRight();
               }
            }

            e.Handled = true;
         }
      }

      protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
      {
         base.OnPreviewMouseLeftButtonDown(e);

         // Forbid to pan if we don't have an image or if we are not here to zoom.
         if (m_scrollViewer == null || EditorDlg != null || IsCropping)
         {
            return;
         }

         // Keep the mouse position for scrolling
         m_ptMouseDown = e.MouseDevice.GetPosition(this);
         // Consider the scroll values in the mouse position.
         Point pt = m_ptMouseDown.Value;
         pt.X += m_scrollViewer.HorizontalOffset;
         pt.Y += m_scrollViewer.VerticalOffset;
         m_ptMouseDown = pt;

         // Capture all Mouse raw data in the application
         Mouse.Capture(m_viewbox);
      }

      protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
      {
         base.OnPreviewMouseLeftButtonUp(e);

         if (EditorDlg != null || IsCropping)
         {
            return;
         }

         m_viewbox.ReleaseMouseCapture();
         m_ptMouseDown = null;
      }

      protected override void OnPreviewMouseMove(MouseEventArgs e)
      {
         base.OnPreviewMouseMove(e);

         // Forbid to pan if we don't have an image or if we are not here to zoom.
         if (EditorDlg != null || m_scrollViewer == null || IsCropping)
         {
            return;
         }

         if (m_ptMouseDown != null)
         {
            Point pt = e.MouseDevice.GetPosition(this);
            double offsetX = m_ptMouseDown.Value.X - pt.X;
            double offsetY = m_ptMouseDown.Value.Y - pt.Y;

            // We need to set the new InnerScrollViewer scroll values.
            if (offsetX != 0 || offsetY != 0)
            {
               m_scrollViewer.ScrollToHorizontalOffset(offsetX);
               m_scrollViewer.ScrollToVerticalOffset(offsetY);

               // Notify viewbox we have changed to set the RenderTransformOrigin
               ViewChanged?.Invoke(this, new ViewChangedEventArgs(ZoomFactor, ZoomFactor, false));
            }
         }
      }

      protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
      {
         base.OnPreviewMouseWheel(e);

         // In editor mode the wheel is handled by the grid handler instead.
         if (EditorDlg != null)
         {
            return;
         }

         if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
         {
            // Scrolling the scroll viewer
            int nbLine = Math.Abs(e.Delta / 40);
            if (e.Delta > 0)
            {
               for (int i = 0; i < nbLine; ++i)
               {
                  m_scrollViewer.LineLeft();
               }
            }
            else
            {
               for (int i = 0; i < nbLine; ++i)
               {
                  m_scrollViewer.LineRight();
               }
            }

            e.Handled = true;
         }
         else
         {
            double factor = 1.2;
            if (e.Delta < 0)
            {
               factor = 0.8;
            }

            AnimateZoom(factor);
            e.Handled = true;
         }
      }

      private static void OnPropertyEditorDlgChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         (d as ImageZoom)?.OnEditorDlgChanged();
      }

      private static void OnPropertyImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         if (d is ImageZoom control)
         {
            // A new image needs a new fit factor, so the layout is recomputed with 0 reported as
            // the old factor.
            control.OnZoomFactorChanged(0);
         }
      }

      private static void OnPropertyZoomFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         if (d is ImageZoom control)
         {
            control.OnZoomFactorChanged((double)e.OldValue);
         }
      }

      private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
      {
         // Scroll moves made by the zoom animation are not reported; the refresh timer reports
         // once the view comes to rest.
         if (!m_isZooming)
         {
            ViewChanged?.Invoke(this, new ViewChangedEventArgs(ZoomFactor, ZoomFactor, false) { ScrollChanged = true, ScrollChange = new Point(e.HorizontalChange, e.VerticalChange) });
         }
      }

      private void OnZoomFactorAnimationCompleted(object sender, EventArgs eventArgs)
      {
         if (m_zoomFactorAnimation.To != null)
         {
            // FillBehavior.Stop makes ZoomFactor fall back to its local value once the animation
            // ends, so the target is written as the local value here. This runs while m_isZooming
            // is still true, so OnZoomFactorChanged does not recentre the scroll position that the
            // scroll animator has just set.
            ZoomFactor = (double)m_zoomFactorAnimation.To.Value;
         }

         // The image might be partially rasterized at the final zoom factor: Once we come to rest, refresh it
         StartForceRefreshTimer();

         // Reset only after ZoomFactor is stored above; reversing the order would make that
         // assignment recentre the view and undo the zoom around the mouse.
         m_isZooming = false;
      }

      private void OnZoomFactorChanged(double oldValue)
      {
         // Settings the viewbox with Image.ImageSource changed event
         if (m_viewbox != null && !m_settingZoomFactor && ImageSource != null)
         {
            try
            {
               // Stop recursive calls
               m_settingZoomFactor = true;

               //The image might be rotated 90 degree clockwise or anticlockwise, 
               // in which case we have to swap image width and height.
               int w = ImageSource.PixelWidth;
               int h = ImageSource.PixelHeight;
               // Only exactly 90 or -90 swaps the sides; 180 keeps them.
               if (Math.Abs(m_rotation - 90) < double.Epsilon || Math.Abs(m_rotation - (-90)) < double.Epsilon)
               {
                  int temp = w;
                  w = h;
                  h = temp;
               }
               // Scaling so that max image width/height fits in editor control
               double wScale = ActualWidth / w;
               double hScale = ActualHeight / h;
               // MinZoomFactor is overwritten on every call with the fit-to-control factor. For
               // example, a 4000x3000 image in an 800x600 control gives 0.2.
               MinZoomFactor = Math.Min(wScale, hScale);

               if (ZoomFactor < MinZoomFactor)
               {
                  ZoomFactor = MinZoomFactor;
               }

               // The maximum is applied last, so it wins when the fit factor exceeds it. For
               // example, a 100x100 image in a 1000x1000 control gives a minimum of 10 but ends at
               // 8.
               if (ZoomFactor > MaxZoomFactor)
               {
                  ZoomFactor = MaxZoomFactor;
               }

               // Adjust viewbox size according to the zoom factor
               m_viewbox.Width = ImageSource.PixelWidth * ZoomFactor;
               m_viewbox.Height = ImageSource.PixelHeight * ZoomFactor;

               // During an animation the scroll animator drives the offsets, and recentring here
               // would fight it.
               if (!m_isZooming)
               {
                  Point center = m_viewbox.TranslatePoint(new Point(m_scrollViewer.HorizontalOffset + (m_scrollViewer.ViewportWidth / 2.0), m_scrollViewer.VerticalOffset + (m_scrollViewer.ViewportHeight / 2.0)), m_scrollViewer);
                  Point offsetTo = GetOffsetFromPoint(center, ZoomFactor);

                  m_scrollViewer.ScrollToHorizontalOffset(offsetTo.X);
                  m_scrollViewer.ScrollToVerticalOffset(offsetTo.Y);
               }

               ViewChanged?.Invoke(this, new ViewChangedEventArgs(oldValue, ZoomFactor, false));
            }
            finally
            {
               // End stop recursive calls
               m_settingZoomFactor = false;
            }
         }
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Initializes this instance of the control with the specified image editor dialog.
      /// </summary>
      /// <param name="editorDlg">The editor dialog.</param>
      public void Initialize(ImageEditorDlg editorDlg)
      {
         EditorDlg = editorDlg;

         // We need to handle ourselves mouse events for the editor
         SubscribeMouseEvents();
      }

      /// <summary>
      /// Resets the zoom factor.
      /// </summary>
      public void ResetZoomFactor()
      {
         // If the width or height are zero, we cannot compute the zoom factor
         if (ActualWidth == 0 || ActualHeight == 0)
         {
            return;
         }

         // Zero lies below any positive MinZoomFactor, so the clamp turns it into the
         // fit-to-control factor.
         ZoomFactor = 0;
         // Also called directly because the property callback does not fire when the assignment
         // leaves the value unchanged.
         OnZoomFactorChanged(0);
      }

      public void UpdateOnRotation(double rotationAngle)
      {
         m_rotation = rotationAngle;
         // Rotating about the image centre keeps it in place inside the viewbox.
         m_image.RenderTransformOrigin = new Point(0.5, 0.5);
         m_image.RenderTransform = new RotateTransform(m_rotation);
         // The current factor is passed as the old one, so only the fit and layout are recomputed
         // for the new angle.
         OnZoomFactorChanged(ZoomFactor);
      }
      #endregion

      #region Private methods

      /// <summary>
      /// Zooms image animatedly
      /// </summary>
      /// <param name="factor">the zoom factor</param>
      private void AnimateZoom(double factor)
      {
         // Get the mouse position to make the zoom centered at the mouse cursor position
         // This way we can see a zooming centered at the cursor position as in big picture applications.
         Point centerOrigin = Mouse.GetPosition(m_scrollViewer);

         // While an animation is running, a new wheel notch compounds on the pending target rather
         // than on the current animated value. For example, from 1.0 two quick notches up give
         // targets 1.2 and then 1.44.
         m_zoomFactorAnimation.To = m_isZooming ? m_zoomFactorAnimation.To * factor : ZoomFactor * factor;
         m_isZooming = true;

         if (m_zoomFactorAnimation.To < MinZoomFactor)
         {
            m_zoomFactorAnimation.To = MinZoomFactor;
         }

         if (m_zoomFactorAnimation.To > MaxZoomFactor)
         {
            m_zoomFactorAnimation.To = MaxZoomFactor;
         }

         // Comparisons with a null To are false, so the clamps above skip it; this return avoids
         // starting an animation with no target.
         if (m_zoomFactorAnimation.To == null)
         {
            return;
         }

         // The offset is computed from the pre-animation layout, before the zoom animation starts.
         Point offset = GetOffsetFromPoint(centerOrigin, m_zoomFactorAnimation.To.Value);

         // Do the zoom animation
         BeginAnimation(ZoomFactorProperty, m_zoomFactorAnimation);

         // Do the scroll viewer animation
         m_scrollViewerAnimator.Animate(m_scrollViewer.HorizontalOffset, offset.X, m_scrollViewer.VerticalOffset, offset.Y, m_zoomFactorAnimation.Duration);
      }

      /// <summary>
      /// Returns the mouse position offset.
      /// </summary>
      /// <param name="point">The point.</param>
      /// <param name="zoomFactor">The zoom factor.</param>
      public Point GetOffsetFromPoint(Point point, double zoomFactor)
      {
         // Get the part original image that we are currently seeing
         Point offset = new Point(0, 0);

         // If the point is not in the window or the view box actual size is null we cannot continue
         if (double.IsNaN(point.X) || double.IsNaN(point.Y) || m_viewbox.ActualWidth <= 0 || m_viewbox.ActualHeight <= 0)
         {
            return offset;
         }

         // Compute the expected scrolviewer scroll values for zooming centered at position point (usefull for mouse wheel zooming on a specific position).
         double currentPixelWidth = ImageSource.PixelWidth * zoomFactor;
         double currentPixelHeight = ImageSource.PixelHeight * zoomFactor;

         // Get the svg widht ratios
         double xRatio = point.X / m_scrollViewer.ViewportWidth;
         double yRatio = point.Y / m_scrollViewer.ViewportHeight;

         // A zero viewport with a point at 0 gives NaN here.
         if (double.IsNaN(xRatio) || double.IsNaN(yRatio))
         {
            return offset;
         }

         // Math.Abs below drops the sign, so this flag restores it. When zooming out the
         // correction is subtracted, giving 100 * 0.8 - 60 = 20 in the example above.
         bool expo = currentPixelWidth > m_viewbox.ActualWidth;

         // Get the viewbox ratios
         double viewboxWRatio = currentPixelWidth / m_viewbox.ActualWidth;
         double viewboxHRatio = currentPixelHeight / m_viewbox.ActualHeight;

         double tx = Math.Abs(1.0 - viewboxWRatio);
         double ty = Math.Abs(1.0 - viewboxHRatio);

         double offsetXX = tx * (xRatio * m_scrollViewer.ViewportWidth);
         double offsetYY = ty * (yRatio * m_scrollViewer.ViewportHeight);

         if (!expo)
         {
            offsetXX *= -1;
            offsetYY *= -1;
         }

         // xRatio * ViewportWidth is point.X again, so this keeps the content point under the
         // cursor fixed. For example, with the viewbox now 1000 wide and a target of 1200, offset
         // 100 and point.X 300 give 100 * 1.2 + 0.2 * 300 = 180. That is content point 400 scaled
         // to 480, minus 300.
         double convertedOffsetX = (m_scrollViewer.HorizontalOffset * viewboxWRatio) + offsetXX;
         double convertedOffsetY = (m_scrollViewer.VerticalOffset * viewboxHRatio) + offsetYY;

         offset = new Point(convertedOffsetX, convertedOffsetY);
         return offset;
      }

      private void InitZoomAnimation()
      {
         m_zoomFactorAnimation = new DoubleAnimation
         {
            To = 0,
            Duration = TimeSpan.FromMilliseconds(100),
            EasingFunction = new PowerEase { EasingMode = EasingMode.EaseOut },
            FillBehavior = FillBehavior.Stop
         };

         m_scrollViewerAnimator = new ScrollViewerAnimator(m_scrollViewer)
         {
            EasingFunction = m_zoomFactorAnimation.EasingFunction
         };

         m_zoomFactorAnimation.Completed += OnZoomFactorAnimationCompleted;
      }

      private void OnEditorDlgChanged()
      {
         // Disable scroll bars when not editing.
         if (EditorDlg == null)
         {
            // Scroll bars stay hidden in the plain viewer; panning is done by dragging.
            m_scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            m_scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
         }
         else
         {
            m_scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            m_scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
         }
      }

      private void StartForceRefreshTimer()
      {
         if (m_forceRefreshTimer == null)
         {
            m_forceRefreshTimer = new DispatcherTimer();

            // Hook handler
            m_forceRefreshTimer.Tick += OnForceRefreshTimerTick;
            m_forceRefreshTimer.Interval = ForceRefreshDelay;
         }

         // Restarting resets the 300 ms interval, so a burst of zooms produces a single refresh
         // after the last one.
         m_forceRefreshTimer.Stop();
         m_forceRefreshTimer.Start();
      }

      /// <summary>
      /// Subscribes to mouse events.
      /// </summary>
      private void SubscribeMouseEvents()
      {
         m_grid.MouseLeftButtonDown += OnMouseLeftButtonDown;
         m_grid.MouseLeftButtonUp += OnMouseLeftButtonUp;
         m_grid.MouseMove += OnMouseMove;
         m_grid.MouseWheel += OnMouseWheel;
      }

      /// <summary>
      /// Unsubscribes to mouse events.
      /// </summary>
      private void UnsubscribeMouseEvents()
      {
         m_grid.MouseLeftButtonDown -= OnMouseLeftButtonDown;
         m_grid.MouseLeftButtonUp -= OnMouseLeftButtonUp;
         m_grid.MouseMove -= OnMouseMove;
         m_grid.MouseWheel -= OnMouseWheel;
      }

      #endregion
   }
}
