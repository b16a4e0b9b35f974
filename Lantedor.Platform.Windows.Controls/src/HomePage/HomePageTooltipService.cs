/*
 * Delays the opening and closing of popup tooltips so that a tooltip opens only if the mouse stays
 * on its owner, and moving between owners swaps tooltips quickly. All state is static, so the
 * application shares one current tooltip and one pending tooltip. Initialize must run first
 * because it creates the timers that Entering starts. Entering and Leaving start a timer, and
 * OnTimerTooltip then settles what is open. Show swaps to the pending tooltip at once, and Reset
 * clears everything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Service that manages the display of popup tooltips.
    /// </summary>
    public static class HomePageTooltipService
    {
        /// <summary>
        /// The 100 ms delay applies when a tooltip is already open, so moving from A to B swaps
        /// after 100 ms; from nothing open, B waits 400 ms.
        /// </summary>
        private const int BetweenDelay = 100;
        private const int InitialDelay = 400;

        /// <summary>
        /// Both timers share one tick handler and differ only in interval.
        /// </summary>
        private static DispatcherTimer s_timerBetween;
        private static DispatcherTimer s_timerInOut;
        private static Popup s_tooltip;
        private static UIElement s_tooltipOwner;
        private static Popup s_tooltipNext;
        private static UIElement s_tooltipOwnerNext;

        #region Timer Methods

        /// <summary>
        /// Each tick acts once and stops both timers.
        /// </summary>
        private static void OnTimerTooltip(object sender, EventArgs e)
        {
            // The mouse check lets Leaving close the tooltip only if the pointer has not come back
            // to its owner.
            if (s_tooltip != null && s_tooltipOwner != null && !s_tooltipOwner.IsMouseOver && s_tooltip.IsOpen)
            {
                CloseCurrentTooltip();
            }

            // If the mouse has left the pending owner, the pending tooltip stays queued rather
            // than cleared, so a later Show can still open it.
            if (s_tooltipNext != null && s_tooltipOwnerNext != null && (s_tooltipOwnerNext.IsMouseOver && s_tooltipNext.IsOpen == false))
            {
                OpenNextTooltip();
            }

            s_timerInOut?.Stop();
            s_timerBetween?.Stop();
        }

        #endregion Timer Methods

        /// <summary>
        /// Entering and display the tooltip.
        /// </summary>
        /// <param name="tooltip">Tooltip to show.</param>
        /// <param name="owner">Owner of the tooltip popup.</param>
        public static void Entering(Popup tooltip, UIElement owner)
        {
            // The check is read before the pending tooltip is replaced, so it reflects the tooltip
            // shown now.
            var isAnotherTooltipOpen = s_tooltip != null && s_tooltip.IsOpen;
            s_tooltipNext = tooltip;
            s_tooltipOwnerNext = owner;

            if (s_tooltipNext != null)
            {
                if (isAnotherTooltipOpen)
                {
                    s_timerBetween.Start();
                }
                else
                {
                    s_timerInOut.Start();
                }
            }
        }

        /// <summary>
        /// Initialize the timers.
        /// </summary>
        /// <param name="owner">Owner of the tooltip popup.</param>
        public static void Initialize(UIElement owner)
        {
            if (s_timerInOut == null)
            {
                // This constructor starts the timer, so Stop keeps it idle until Entering or
                // Leaving starts it; the owner's dispatcher ties ticks to its UI thread.
                s_timerInOut = new DispatcherTimer(TimeSpan.FromMilliseconds(InitialDelay), DispatcherPriority.Background, OnTimerTooltip, owner.Dispatcher);
                s_timerInOut.Stop();
            }

            if (s_timerBetween == null)
            {
                s_timerBetween = new DispatcherTimer(TimeSpan.FromMilliseconds(BetweenDelay), DispatcherPriority.Background, OnTimerTooltip, owner.Dispatcher);
                s_timerBetween.Stop();
            }
        }

        /// <summary>
        /// Leaving the tooltip.
        /// </summary>
        public static void Leaving()
        {
            if (s_tooltip != null)
            {
                // Closing waits for a tick, so re-entering the owner within 400 ms keeps the
                // tooltip open.
                s_timerInOut?.Start();
            }
        }

        /// <summary>
        /// Reset the tooltip manager.
        /// </summary>
        public static void Reset()
        {
            CloseCurrentTooltip();
            s_tooltipNext = null;
            s_tooltipOwnerNext = null;
            s_timerInOut?.Stop();
            s_timerBetween?.Stop();
        }

        /// <summary>
        /// Manage the open show.
        /// </summary>
        public static void Show()
        {
            if (s_tooltipNext != null)
            {
                CloseCurrentTooltip();
                OpenNextTooltip();
                s_timerInOut?.Stop();
                s_timerBetween?.Stop();
            }
        }

        /// <summary>
        /// Close current Tooltip. 
        /// </summary>
        private static void CloseCurrentTooltip()
        {
            if (s_tooltip != null)
            {
                s_tooltip.IsOpen = false;
                s_tooltip = null;
                s_tooltipOwner = null;
            }
        }

        /// <summary>
        /// Open next Tooltip. 
        /// </summary>
        private static void OpenNextTooltip()
        {
            // Only one tooltip is tracked as open; the pending one moves into the current slot and
            // the pending slot is emptied.
            if (s_tooltipNext != null)
            {
                s_tooltip = s_tooltipNext;
                s_tooltipOwner = s_tooltipOwnerNext;
                s_tooltipNext = null;
                s_tooltipOwnerNext = null;
                s_tooltip.IsOpen = true;
            }
        }
    }
}
