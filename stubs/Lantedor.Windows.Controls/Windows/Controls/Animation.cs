// Stand-in for Lantedor.Windows.Controls.Animation (host toolkit's one-line animations, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Lantedor.Windows.Controls
{
    public static class Animation
    {
        /// <summary>Animates the property from <paramref name="from"/> to <paramref name="to"/> once, over
        /// <paramref name="milliseconds"/>; <paramref name="completed"/> runs when it ends.</summary>
        public static AnimationClock LaunchOnce(UIElement target, DependencyProperty property, double from, double to, int milliseconds,
            EventHandler completed, FillBehavior fillBehavior, bool autoReverse)
        {
            var animation = new DoubleAnimation(from, to, new Duration(TimeSpan.FromMilliseconds(milliseconds)))
            {
                FillBehavior = fillBehavior,
                AutoReverse = autoReverse,
            };
            if (completed != null)
                animation.Completed += completed;
            AnimationClock clock = animation.CreateClock();
            target.ApplyAnimationClock(property, clock);
            return clock;
        }
    }
}
