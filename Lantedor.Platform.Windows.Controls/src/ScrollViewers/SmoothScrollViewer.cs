/*
 * Scrolls vertically with animation: ScrollToPosition animates a private dependency property for
 * one second with quartic ease-in-out, and that property's change callback passes each animated
 * value to ScrollToVerticalOffset. When the storyboard completes, the destination is written to
 * the property and AnimationCompleted is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Lantedor.Platform.Windows.Controls.ScrollViewers;

public class SmoothScrollViewer : ScrollViewer
{
    /// <summary>
    /// Serves only as an animation target; any change to it, animated or set directly, scrolls the
    /// viewer through the static callback.
    /// </summary>
    private static DependencyProperty InternalVerticalOffsetProperty = DependencyProperty.Register("InternalVerticalOffset", typeof(double), typeof(SmoothScrollViewer), new PropertyMetadata(OnPropertyInternalVerticalOffsetChanged));

    private Storyboard m_storyboard;

    private DoubleAnimation m_animation;

    private double m_destinationPos;

    public event EventHandler AnimationCompleted;

    private double InternalVerticalOffset
    {
        get
        {
            return (double)GetValue(InternalVerticalOffsetProperty);
        }
        set
        {
            SetValue(InternalVerticalOffsetProperty, value);
        }
    }

    public SmoothScrollViewer()
    {
        ControlTemplate controlTemplate = (ControlTemplate)FindResource("PianoGlassScrollViewer");
        if (controlTemplate != null)
        {
            Template = controlTemplate;
        }
        m_animation = new DoubleAnimation();
        QuarticEase easingFunction = new QuarticEase
        {
            EasingMode = EasingMode.EaseInOut
        };
        m_animation.EasingFunction = easingFunction;
        m_animation.Duration = new Duration(TimeSpan.FromMilliseconds(1000.0));
        // With Stop, the animated value is dropped when the animation ends and the property
        // returns to its base value, so OnAnimationCompleted sets the destination afterwards to
        // keep the offset there.
        m_animation.FillBehavior = FillBehavior.Stop;
        Storyboard.SetTarget(m_animation, this);
        Storyboard.SetTargetProperty(m_animation, new PropertyPath(InternalVerticalOffsetProperty));
        m_storyboard = new Storyboard();
        m_storyboard.Children.Add(m_animation);
        m_storyboard.Completed += OnAnimationCompleted;
    }

    public void UpdateInternalVerticalOffset()
    {
        // Brings the property's base value in line with where the viewer actually is.
        InternalVerticalOffset = base.VerticalOffset;
    }

    private static void OnPropertyInternalVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        SmoothScrollViewer smoothScrollViewer = d as SmoothScrollViewer;
        if (smoothScrollViewer != null)
        {
            smoothScrollViewer.OnInternalVerticalOffsetChanged((double)e.NewValue);
        }
    }

    private void OnInternalVerticalOffsetChanged(double newValue)
    {
        ScrollToVerticalOffset(newValue);
    }

    public void ScrollToPosition(double offset)
    {
        m_destinationPos = offset;
        m_storyboard.Stop();
        // From is the live offset, so a call made mid-animation restarts from the current
        // position, e.g. 250 on the way from 0 to 500, instead of jumping.
        m_animation.From = base.VerticalOffset;
        m_animation.To = m_destinationPos;
        m_storyboard.Begin();
    }

    private void OnAnimationCompleted(object sender, EventArgs e)
    {
        InternalVerticalOffset = m_destinationPos;
        if (this.AnimationCompleted != null)
        {
            this.AnimationCompleted(this, null);
        }
    }
}
