/*
 * Draws a closed path around a control's content, with left and right ends that are either flat or
 * curved, and keeps the path sized to the content. A static constructor merges a resource
 * dictionary into the application resources; the template named parts "content", "figure" and
 * "path" are looked up by name. UpdatePath recomputes everything from the content size. It sets
 * Padding, sizes the path, and rebuilds the figure as four segments: top edge, right end, bottom
 * edge and left end. It runs when either slope property changes, when the content is replaced, and
 * when the control, its presenter or its content changes size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Platform.Windows.Controls
{

    #region enum

    /// <summary>
    /// Represent the options available for slope
    /// </summary>
    public enum Slope
    {
        /// <summary>
        /// Slope that lean left.
        /// </summary>
        Up = 1,

        /// <summary>
        /// Slope that lean right.
        /// </summary>
        Down = 2,

        /// <summary>
        /// Flat side.
        /// </summary>
        None = 0
    }
    #endregion

    /// <summary>
    /// Control that draws a shape with sloped sides around its content.
    /// </summary>
    public class SlopeShape : UserControl
    {
        #region DependencyProperty

        /// <summary>
        /// Represent the slope of the left side.
        /// </summary>
        public static readonly DependencyProperty LeftSlopeProperty =
            DependencyProperty.Register("LeftSlope", typeof(Slope), typeof(SlopeShape), new PropertyMetadata(Slope.None, OnPropertyChanged));

        /// <summary>
        /// Represent the slope of the right side.
        /// </summary>
        public static readonly DependencyProperty RightSlopeProperty =
            DependencyProperty.Register("RightSlope", typeof(Slope), typeof(SlopeShape), new PropertyMetadata(Slope.None,OnPropertyChanged));
    #endregion

        #region public Properties
    /// <summary>
    /// Gets or sets the slope of the left side
    /// </summary>
    public Slope LeftSlope
        {
            get { return (Slope)GetValue(LeftSlopeProperty); }
            // Setting either slope goes through the metadata callback OnPropertyChanged, which
            // redraws the path.
            set { SetValue(LeftSlopeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the slope of the right side
        /// </summary>
        public Slope RightSlope
        {
            get { return (Slope)GetValue(RightSlopeProperty); }
            set { SetValue(RightSlopeProperty, value); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first SlopeShape is used, so the merged resources apply
        /// application-wide.
        /// </summary>
        static SlopeShape()
        {
            try
            {
                // Any exception here, including one from a null Application.Current, is swallowed
                // by the empty catch below.
                ResourceDictionary dic = Application.LoadComponent(
                    new Uri(@"Lantedor.Platform.Windows.Controls;;;Component\SlopeShape/SlopeShape.generic.xaml", UriKind.Relative)) as ResourceDictionary;
                Application.Current.Resources.MergedDictionaries.Add(dic);
            }
            catch
            {
                // If the merged dictionary does not exist, there is nothing we can do, the component will not be drawn, but resource viewer will still be usable.
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="SlopeShape"/>
        /// </summary>
        public SlopeShape()
        {
            // When the control itself resizes, the sender is this SlopeShape, so OnSizeChanged
            // updates it at once.
            Loaded += OnLoaded;
            SizeChanged += OnSizeChanged;
        }

        void OnLoaded (object sender, RoutedEventArgs e)
        {
            // The presenter is only searched for after loading; if the part is missing, only the
            // other triggers cause a redraw.
            ContentPresenter presenter = (GetTemplateChild("content") as ContentPresenter);
            if (presenter != null)
            {
                presenter.SizeChanged += OnSizeChanged;
            }
        }

        protected override void OnContentChanged (object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // Non-null content must be a FrameworkElement, or these casts throw. The handler moves
            // from the old content to the new one, so only the current content triggers redraws.
            if(oldContent != null)
                ((FrameworkElement) oldContent).SizeChanged -= OnSizeChanged;
            if (newContent != null)
                ((FrameworkElement)newContent).SizeChanged += OnSizeChanged;
            // If the template is not applied yet, UpdatePath returns without drawing.
            UpdatePath();
        }

        /// <summary>
        /// This callback is shared by LeftSlope and RightSlope.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SlopeShape control = sender as SlopeShape;
            if (control != null)
            {
                control.UpdatePath();
            }
        }
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            DependencyObject parent = sender as DependencyObject;
            // Walks up from the resized element to the nearest SlopeShape ancestor, which may be a
            // different instance than this one, and redraws only that one; a detached element does
            // nothing.
            while(parent != null )
            {
                SlopeShape slopeShape = parent as SlopeShape;
                if (slopeShape != null)
                {
                    slopeShape.UpdatePath();
                    return;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }
        }

        private void UpdatePath()
        { 
            PathFigure figure = GetTemplateChild("figure") as PathFigure;
            // Before the template is applied, or when its parts are missing, nothing is drawn.
            if (figure == null) return;

            Path path = GetTemplateChild("path") as Path;
            if (path == null) return;

            // The path is sized from the content, so content that is not a FrameworkElement leaves
            // the shape undrawn.
            if (Content == null || !(Content is FrameworkElement)) return;

            double w = ((FrameworkElement)Content).ActualWidth; 
            double h = ((FrameworkElement)Content).ActualHeight;
                 

                // This flag is reused below as the isStroked argument of the top and bottom
                // LineSegments.
                bool accessibilityCheck = false;
            //If IsSlopeShapeSupported in App.xaml is false then slope do not draw. Default is true
            if (Application.Current.TryFindResource("IsSlopeShapeSupported") as bool? == false)
            {       
                // Reached only when the resource is exactly false; a missing or non-bool resource
                // yields null and takes the sloped branch.
                w = ((FrameworkElement)Content).DesiredSize.Width;
                h = ((FrameworkElement)Content).DesiredSize.Height;
                Padding = new Thickness(0);
                // If these differ from the current values, the property callback re-enters
                // UpdatePath, which draws flat ends before this run finishes the same flat
                // drawing.
                LeftSlope = Slope.None;
                RightSlope = Slope.None;
            }
            else
            {
                // A sloped end reserves the full content height, and a flat end reserves a sixth
                // of it. For example, with content 100×24, LeftSlope Up and RightSlope None, the
                // padding is 24, 2, 4, 2, which gives w 128 and h 28.
                Padding = new Thickness(LeftSlope == Slope.None ? h / 6 : h, h / 12, RightSlope == Slope.None ? h / 6 : h, h / 12);
                w = w + Padding.Left + Padding.Right;
                h = h + Padding.Top + Padding.Bottom;
            }
            path.Width = w;
            path.Height = h;
            // Each call replaces the previous segments, and the capacity of 4 matches the four
            // segments added below.
            figure.Segments = new PathSegmentCollection(4);
             
            // Only an Up left end starts h in from the left edge, leaving room for its curve.
            switch (LeftSlope)
            {
                case Slope.None:
                    figure.StartPoint = new Point(0,0);
                    break;
                case Slope.Up:
                    figure.StartPoint = new Point(h,0);
                    break;
                case Slope.Down:
                    figure.StartPoint = new Point(0,0);
                    break;
                default:
                    // Reached only for a value outside the three members, such as a cast integer.
                    throw new ArgumentOutOfRangeException();
            }

            // The top edge is stroked only if some end is Up. With the 128×28 Up/None example, the
            // top runs from (28,0) to (128,0) and is the only stroked segment.
            accessibilityCheck = LeftSlope == Slope.Up || RightSlope == Slope.Up;
            figure.Segments.Add(RightSlope == Slope.Up ? new LineSegment(new Point(w-h, 0), accessibilityCheck) : new LineSegment(new Point(w, 0), accessibilityCheck));

            switch (RightSlope)
            {
                case Slope.None:
                    // A flat right side is never stroked.
                    figure.Segments.Add(new LineSegment(new Point(w, h),false));
                    break;
                case Slope.Up:
                    // The two control points at x = w - h/2, on the top and bottom edges, give an
                    // S curve from (w - h, 0) to (w, h).
                    figure.Segments.Add(new BezierSegment(new Point(w-h/2, 0), new Point(w-h/2, h), new Point(w, h),true));
                    break;
                case Slope.Down:
                    // The curve starts at the top-right corner (w, 0) and ends h in from the right
                    // on the bottom edge.
                    figure.Segments.Add(new BezierSegment(new Point(w - h / 2, 0), new Point(w - h / 2, h), new Point(w - h, h),true));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The bottom edge is stroked only if some end is Down, and it stops at x = h when the
            // left end is Down.
            accessibilityCheck = LeftSlope == Slope.Down || RightSlope == Slope.Down;
            figure.Segments.Add(LeftSlope == Slope.Down ? new LineSegment(new Point(h, h), accessibilityCheck) : new LineSegment(new Point(0,h), accessibilityCheck));
            switch (LeftSlope)
            {
                case Slope.None:
                    // No left-end segment is stroked, whatever the slope.
                    figure.Segments.Add(new LineSegment(new Point(0,0),false));
                    break;
                case Slope.Up:
                    // The curve goes from the bottom-left corner back up to the start point (h,
                    // 0).
                    figure.Segments.Add(new BezierSegment(new Point(h / 2, h), new Point(h / 2, 0), new Point(h,0),false));
                    break;
                case Slope.Down:
                    // The curve goes from (h, h) back to the start point at the top-left corner.
                    figure.Segments.Add(new BezierSegment(new Point(h / 2, h), new Point(h / 2, 0), new Point(0,0),false));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    #endregion
    }
}
