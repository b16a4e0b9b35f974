/*
 * Gathers redraw requests for visuals and, once no request has arrived for 100 milliseconds,
 * force-redraws the overlay adorner layer of each requested visual. Redraw adds the visual to a
 * shared set and starts or restarts a single timer on the current thread's dispatcher. The tick
 * stops the timer, turns the set into one batch of layer lookups, clears the set and queues the
 * batch at Render priority.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls.Overlay
{
    public static class OverlayAdornerLayerManager
    {
        //To avoid implementing inotifypropertychanged on all objects when an icon is updated
        //this allow to be notified when a result is found and update the alarm instead.
        private static DispatcherTimer s_redrawTimer;
        private static readonly HashSet<Visual> s_redrawVisuals = new HashSet<Visual>();

        public static void Redraw(object obj)
        {
            var visual = obj as Visual;
            if (visual != null)
            {
                s_redrawVisuals.Add(visual);

                // This DispatcherTimer constructor starts the timer at once, so the first request
                // needs no Start call; Stop then Start on later requests restarts the 100 ms wait.
                if (s_redrawTimer == null)
                {
                    s_redrawTimer = new DispatcherTimer(
                        TimeSpan.FromMilliseconds(100),
                        DispatcherPriority.Normal,
                        OnRedrawTimerTick,
                        Dispatcher.CurrentDispatcher);
                }
                else
                {
                    s_redrawTimer.Stop();
                    s_redrawTimer.Start();
                }
            }
        }

        private static void OnRedrawTimerTick(object sender, System.EventArgs e)
        {
            s_redrawTimer.Stop();

            var actions = new List<System.Action>();
            foreach (var visual in s_redrawVisuals)
            {
                var action = new System.Action(() =>
                {
                    // The layer is looked up when the batch runs, so a visual that is no longer
                    // under a decorator is skipped.
                    var adornerLayer = OverlayAdornerLayer.GetAdornerLayer(visual);
                    adornerLayer?.ForceRedraw();
                });
                actions.Add(action);
            }
            s_redrawVisuals.Clear();

            var batch = new System.Action(() =>
            {
                foreach (var action in actions)
                {
                    action();
                }
            });

            Dispatcher.CurrentDispatcher.BeginInvoke(batch, DispatcherPriority.Render);
        }
    }
}
