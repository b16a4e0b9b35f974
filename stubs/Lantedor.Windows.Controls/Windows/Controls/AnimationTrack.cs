// Stand-in for Lantedor.Windows.Controls.AnimationTrack (host toolkit, assembly Lantedor.Windows.Controls): one value of one element animated
// from a start to an end value.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Lantedor.Windows.Controls
{
    public class AnimationTrack
    {
        private readonly UIElement m_target;
        private readonly PropertyPath m_path;
        private readonly double? m_from;
        private readonly double m_to;
        private readonly IEasingFunction m_easing;
        private readonly bool m_autoReverse;
        private readonly FillBehavior m_fillBehavior;

        /// <summary>Animates the property; a null <paramref name="from"/> starts from its current value.</summary>
        public AnimationTrack(UIElement target, DependencyProperty property, double? from, double to, IEasingFunction easing, bool autoReverse, FillBehavior fillBehavior)
            : this(target, new PropertyPath(property), from, to, easing, autoReverse, fillBehavior)
        {
        }

        /// <summary>Animates the value the property path names.</summary>
        public AnimationTrack(UIElement target, AnimationType type, string propertyPath, double from, double to, IEasingFunction easing, bool autoReverse, FillBehavior fillBehavior)
            : this(target, new PropertyPath(propertyPath), from, to, easing, autoReverse, fillBehavior)
        {
        }

        private AnimationTrack(UIElement target, PropertyPath path, double? from, double to, IEasingFunction easing, bool autoReverse, FillBehavior fillBehavior)
        {
            m_target = target;
            m_path = path;
            m_from = from;
            m_to = to;
            m_easing = easing;
            m_autoReverse = autoReverse;
            m_fillBehavior = fillBehavior;
        }

        /// <summary>The timeline of the track, lasting <paramref name="milliseconds"/>.</summary>
        public Timeline CreateTimeline(double milliseconds)
        {
            var animation = new DoubleAnimation
            {
                From = m_from,
                To = m_to,
                EasingFunction = m_easing,
                AutoReverse = m_autoReverse,
                FillBehavior = m_fillBehavior,
                Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds)),
            };
            Storyboard.SetTarget(animation, m_target);
            Storyboard.SetTargetProperty(animation, m_path);
            return animation;
        }
    }
}
