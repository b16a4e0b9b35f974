using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// The ScrollViewerAnimator class.
    /// </summary>
    public class ScrollViewerAnimator : UIElement
    {
        #region Fields

        /// <summary>
        /// The HorizontalScrollOffset property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollOffsetProperty = DependencyProperty.Register("HorizontalScrollOffset",
                typeof(double), typeof(ScrollViewerAnimator), new PropertyMetadata(0.0d, OnHorizontalScrollOffsetChanged));

        /// <summary>
        /// The VerticalScrollOffset property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollOffsetProperty = DependencyProperty.Register("VerticalScrollOffset",
                typeof(double), typeof(ScrollViewerAnimator), new PropertyMetadata(0.0d, OnVerticalScrollOffsetChanged));

        /// <summary>
        /// Used to change the horizontal scroll value.
        /// </summary>
        private readonly DoubleAnimation m_hDoubleAnimation;

        /// <summary>
        /// Used to change the horizontal scroll value using key frames.
        /// </summary>
        private readonly DoubleAnimationUsingKeyFrames m_hDoubleAnimationUsingKeyFrames;

        /// <summary>
        /// The ScrollViewer.
        /// </summary>
        private readonly ScrollViewer m_scrollViewer;

        /// <summary>
        /// Used to change the vertical scroll value.
        /// </summary>
        private readonly DoubleAnimation m_vDoubleAnimation;

        /// <summary>
        /// Used to change the vertical scroll value using key frames.
        /// </summary>
        private readonly DoubleAnimationUsingKeyFrames m_vDoubleAnimationUsingKeyFrames;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the easing function.
        /// </summary>
        public IEasingFunction EasingFunction
        {
            // The horizontal animation stands in for both axes, since the setter always writes the
            // same value to both.
            get
            {
                return m_hDoubleAnimation.EasingFunction;
            }
            set
            {
                // Only the two From/To animations take the easing; key frame animations carry
                // their own easing per frame, so they are left untouched.
                m_hDoubleAnimation.EasingFunction = value;
                m_vDoubleAnimation.EasingFunction = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal scroll value.
        /// </summary>
        public double HorizontalScrollOffset
        {
            get
            {
                return (double)GetValue(HorizontalScrollOffsetProperty);
            }
            set
            {
                SetValue(HorizontalScrollOffsetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the animation speed ratio.
        /// </summary>
        public double SpeedRatio
        {
            get
            {
                // All four animations share one ratio through the setter, so reading the
                // horizontal one is enough. A ratio of 2 plays a one second duration in half a
                // second.
                return m_hDoubleAnimation.SpeedRatio;
            }
            set
            {
                m_hDoubleAnimation.SpeedRatio = value;
                m_vDoubleAnimation.SpeedRatio = value;
                m_hDoubleAnimationUsingKeyFrames.SpeedRatio = value;
                m_vDoubleAnimationUsingKeyFrames.SpeedRatio = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical scroll value.
        /// </summary>
        public double VerticalScrollOffset
        {
            get
            {
                return (double)GetValue(VerticalScrollOffsetProperty);
            }
            set
            {
                SetValue(VerticalScrollOffsetProperty, value);
            }
        }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Creates a new instance of the <see cref="ScrollViewerAnimator"/> class.
        /// </summary>
        /// <param name="scrollViewer">The ScrollViewer.</param>
        public ScrollViewerAnimator(ScrollViewer scrollViewer)
        {
            // The animator only drives this viewer; it is never added to the visual tree, which is
            // why a plain UIElement is enough to host the animated properties.
            m_scrollViewer = scrollViewer;

            // The animation objects are created once and reused, so each call to Animate or
            // AnimateUsingKeyFrames replaces the previous settings instead of building new
            // timelines.
            m_hDoubleAnimation = new DoubleAnimation();
            m_vDoubleAnimation = new DoubleAnimation();
            m_hDoubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
            m_vDoubleAnimationUsingKeyFrames = new DoubleAnimationUsingKeyFrames();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Called when HorizontalScrollOffset DependencyProperty changed.
        /// </summary>
        /// <param name="dependencyObject">The DependencyObject.</param>
        /// <param name="dependencyPropertyChangedEventArgs">DependencyPropertyChangedEventArgs.</param>
        private static void OnHorizontalScrollOffsetChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // The callback is static, so the sender is cast back to reach the viewer; any other
            // type is ignored.
            ScrollViewerAnimator scrollViewerAnimator = dependencyObject as ScrollViewerAnimator;
            if (scrollViewerAnimator != null)
            {
                // Each animated tick of the property pushes the value into the viewer, which is
                // how the animation actually scrolls. The viewer clamps offsets outside its
                // scrollable range.
                scrollViewerAnimator.m_scrollViewer.ScrollToHorizontalOffset(scrollViewerAnimator.HorizontalScrollOffset);
            }
        }

        /// <summary>
        /// Called when VerticalScrollOffset DependencyProperty changed.
        /// </summary>
        /// <param name="dependencyObject">The DependencyObject.</param>
        /// <param name="dependencyPropertyChangedEventArgs">DependencyPropertyChangedEventArgs.</param>
        private static void OnVerticalScrollOffsetChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ScrollViewerAnimator scrollViewerAnimator = dependencyObject as ScrollViewerAnimator;
            if (scrollViewerAnimator != null)
            {
                scrollViewerAnimator.m_scrollViewer.ScrollToVerticalOffset(scrollViewerAnimator.VerticalScrollOffset);
            }
        }

        /// <summary>
        /// Animate between a range.
        /// </summary>
        /// <param name="horizontalFrom">The start of the animation.</param>
        /// <param name="horizontalTo">The end of the animation.</param>
        /// <param name="verticalFrom">The start of the animation.</param>
        /// <param name="verticalTo">The end of the animation.</param>
        /// <param name="duration">The duration of the animation.</param>
        public void Animate(double horizontalFrom, double horizontalTo, double verticalFrom, double verticalTo,
            Duration duration)
        {
            // From is set explicitly so the animation starts at the given offset even if the
            // property still holds a value from an earlier or interrupted animation.
            m_hDoubleAnimation.From = horizontalFrom;
            m_hDoubleAnimation.To = horizontalTo;
            m_hDoubleAnimation.Duration = duration;

            m_vDoubleAnimation.From = verticalFrom;
            m_vDoubleAnimation.To = verticalTo;
            m_vDoubleAnimation.Duration = duration;

            // BeginAnimation replaces any running animation on each property, so a new call takes
            // over mid-flight. Both axes share one duration, so they finish together.
            BeginAnimation(HorizontalScrollOffsetProperty, m_hDoubleAnimation);
            BeginAnimation(VerticalScrollOffsetProperty, m_vDoubleAnimation);
        }

        /// <summary>
        /// Animate using key frame collections.
        /// </summary>
        /// <param name="hKeyFrames">The key frames for the horizontal animation.</param>
        /// <param name="vKeyFrames">The key frames for the vertical animation.</param>
        /// <param name="duration">The duration of the animation.</param>
        public void AnimateUsingKeyFrames(DoubleKeyFrameCollection hKeyFrames, DoubleKeyFrameCollection vKeyFrames, Duration duration)
        {
            // The collections are assigned as given, so the caller's key frame times should fall
            // within the duration; frames past it are not reached.
            m_hDoubleAnimationUsingKeyFrames.KeyFrames = hKeyFrames;
            m_vDoubleAnimationUsingKeyFrames.KeyFrames = vKeyFrames;

            m_hDoubleAnimationUsingKeyFrames.Duration = duration;
            m_vDoubleAnimationUsingKeyFrames.Duration = duration;

            // Starting horizontal before vertical means the viewer may briefly see the new
            // horizontal offset with the old vertical one within the same frame.
            BeginAnimation(HorizontalScrollOffsetProperty, m_hDoubleAnimationUsingKeyFrames);
            BeginAnimation(VerticalScrollOffsetProperty, m_vDoubleAnimationUsingKeyFrames);
        }

        #endregion
    }
}
