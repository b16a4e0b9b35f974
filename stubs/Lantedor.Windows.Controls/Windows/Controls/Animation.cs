// Stand-in for Lantedor.Windows.Controls.Animation (host toolkit's one-line animations, assembly Lantedor.Windows.Controls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace Lantedor.Windows.Controls
{
    public class Animation : IEnumerable<AnimationTrack>
    {
        private readonly List<AnimationTrack> m_tracks = new List<AnimationTrack>();
        private Storyboard m_storyboard;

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
    
        /// <summary>Adds a track; all tracks play together when the animation is launched.</summary>
        public void Add(AnimationTrack track)
        {
            m_tracks.Add(track);
        }

        /// <summary>Plays every track over <paramref name="milliseconds"/>; <paramref name="completed"/> runs when it ends
        /// (never when <paramref name="repeatForever"/>).</summary>
        public void Launch(double milliseconds, EventHandler completed, bool autoReverse, bool repeatForever)
        {
            Stop();
            var storyboard = new Storyboard
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(milliseconds)),
                AutoReverse = autoReverse,
                RepeatBehavior = repeatForever ? RepeatBehavior.Forever : new RepeatBehavior(1),
            };
            foreach (AnimationTrack track in m_tracks)
            {
                storyboard.Children.Add(track.CreateTimeline(milliseconds));
            }
            if (completed != null)
                storyboard.Completed += completed;
            m_storyboard = storyboard;
            storyboard.Begin();
        }

        public void Stop()
        {
            m_storyboard?.Stop();
            m_storyboard = null;
        }

        /// <summary>Stops the animation and forgets its tracks.</summary>
        public void Clear()
        {
            Stop();
            m_tracks.Clear();
        }

        public IEnumerator<AnimationTrack> GetEnumerator()
        {
            return m_tracks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
}
}
