/*
 * Works out where monitors sit inside the combined desktop, measured from its top-left corner, and
 * finds taskbar edges. Several methods take the union of every monitor's bounds from
 * Screen.AllScreens as the reference. GetAbsoluteDesktopBounds and GetAbsoluteBounds together feed
 * GetScreenOffset, whose margins place one screen within the whole desktop. GetLeftScreen and
 * GetRightScreen pick the screens those offsets are taken for. Everything is read fresh from the
 * system on each call, with no cached state.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Lantedor.Collections.Generic;
using Lantedor.Interop.PInvoke;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The desktop helper class
    /// </summary>
    public static class DesktopHelper
    {
        /// <summary>
        /// Gets the absolute bounds.
        /// </summary>
        /// <returns></returns>
        public static Rect GetAbsoluteDesktopBounds()
        {
            // The primary screen's bounds only seed the running extremes; the loop below visits
            // every screen, the primary included.
            var primary = Screen.PrimaryScreen.Bounds;
            double minX = primary.X, minY = primary.Y;
            double maxX = primary.Right, maxY = primary.Bottom;

            foreach (var screen in Screen.AllScreens)
            {
                var bounds = screen.Bounds;
                minX = Math.Min(minX, bounds.Left);
                minY = Math.Min(minY, bounds.Top);
                maxX = Math.Max(maxX, bounds.Right);
                maxY = Math.Max(maxY, bounds.Bottom);
            }

            // Example: screens at (-1920,0,1920,1080) and (0,0,2560,1440) give min (-1920,0) and
            // max (2560,1440), so the size is 4480 by 1440.
            var size = new Rect(minX, minY, maxX - minX, maxY - minY);
            // The origin is reset to zero so that callers get a desktop-sized rectangle starting
            // at the top-left of the union.
            return new Rect(0, 0, size.Width, size.Height);
        }

        /// <summary>
        /// Returns the screen's monitor rectangle shifted so the union of all screens starts at
        /// (0,0). With the screens above, the 2560-wide screen at X 0 comes back as
        /// (1920,0,2560,1440).
        /// </summary>
        public static Rect GetAbsoluteBounds(Screen screen)
        {
            var hMonitor = new IntPtr(screen.GetHashCode());
            Rect monitorBounds = default,
                 workingBounds = default;
            MONITORINFO info = new();
            // If the call fails, both rectangles stay default (all zero), and the result is a
            // zero-sized rectangle at the negated desktop minimum.
            if (WindowsAPI.GetMonitorInfo(hMonitor, info))
            {
                var bounds = info.rcMonitor.Rect;
                monitorBounds = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
                var wbounds = info.rcWork.Rect;
                workingBounds = new Rect(wbounds.X, wbounds.Y, wbounds.Width, wbounds.Height);
            }

            var minX = monitorBounds.X;
            var minY = monitorBounds.Y;
            var maxX = monitorBounds.Right;
            var maxY = monitorBounds.Bottom;

            foreach (var item in Screen.AllScreens)
            {
                var bounds = item.Bounds;
                minX = Math.Min(minX, bounds.Left);
                minY = Math.Min(minY, bounds.Top);
                maxX = Math.Max(maxX, bounds.Right);
                maxY = Math.Max(maxY, bounds.Bottom);
            }

            // Subtracting the union's minimum moves from system coordinates, where screens left of
            // or above the primary are negative, to coordinates starting at zero.
            var rect = new Rect(monitorBounds.X - minX, monitorBounds.Y - minY, monitorBounds.Width, monitorBounds.Height);
            return rect;
        }

        /// <summary>
        /// Gets the primary screen offset.
        /// </summary>
        /// <returns></returns>
        public static Point GetPrimaryScreenOffset()
        {
            var primary = Screen.PrimaryScreen.Bounds;
            double minX = primary.X, minY = primary.Y;

            foreach (var screen in Screen.AllScreens)
            {
                var bounds = screen.Bounds;
                minX = Math.Min(minX, bounds.Left);
                minY = Math.Min(minY, bounds.Top);
            }

            // The minimum left and top edges across all screens, made positive. Screens at X -1920
            // and 0 give (1920,0).
            return new Point(Math.Abs(minX), Math.Abs(minY));
        }

        /// <summary>
        /// Gets the screen offset.
        /// </summary>
        /// <param name="screen">The screen.</param>
        /// <returns></returns>
        public static Thickness GetScreenOffset(Screen screen)
        {
            // Both rectangles are in the same zero-based space, so their edges can be compared
            // directly.
            var bounds = GetAbsoluteDesktopBounds();
            var screenbounds = GetAbsoluteBounds(screen);
            // Left and top give how far the screen sits from the desktop's top-left. Right and
            // bottom give the gap to the desktop's far edges. For the 1920x1080 screen in the
            // example, that is (0,0,2560,360).
            var thickness = new Thickness(screenbounds.Left, screenbounds.Top,
                                          Math.Abs(screenbounds.Right - bounds.Width),
                                          Math.Abs(screenbounds.Bottom - bounds.Height));
            return thickness;
        }

        /// <summary>
        /// Gets the left screen offset.
        /// </summary>
        /// <returns></returns>
        public static Thickness GetLeftScreenOffset()
        {
            return GetScreenOffset(GetLeftScreen());
        }

        /// <summary>
        /// Gets the right screen offset.
        /// </summary>
        /// <returns></returns>
        public static Thickness GetRightScreenOffset()
        {
            return GetScreenOffset(GetRightScreen());
        }

        /// <summary>
        /// Gets the left-most screen.
        /// </summary>
        /// <returns></returns>
        public static Screen GetLeftScreen()
        {
            return Screen.AllScreens.MinBy(s => s.Bounds.Left);
        }

        /// <summary>
        /// Gets the right-most screen.
        /// </summary>
        /// <returns></returns>
        public static Screen GetRightScreen()
        {
            // Picks by the largest left edge, not the largest right edge.
            return Screen.AllScreens.MaxBy(s => s.Bounds.Left);
        }

        /// <summary>
        /// Gets screen from id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public static Screen GetScreenFromId(int id)
        {
            var screens = Screen.AllScreens;
            // Ids are 1-based; zero, negative or too-large ids fall back to the primary screen.
            // For example, id 2 selects screens[1].
            return id > 0 && id <= screens.Length ? screens[id - 1] : Screen.PrimaryScreen;
        }

        /// <summary>
        /// Gets the taskbar bounds.
        /// </summary>
        /// <param name="screen">The screen.</param>
        /// <returns>The bounds where the task bar lives.</returns>
        public static System.Drawing.Rectangle GetTaskbarBounds(Screen screen)
        {
            var screenBounds = screen.Bounds;
            var workingArea = screen.WorkingArea;

            // Edges are tested left, top, right, bottom, and the first one where the working area
            // differs from the screen decides the result. Any space cut from other edges is
            // ignored.
            if (screenBounds.Left != workingArea.Left)
            {
                return new System.Drawing.Rectangle(screenBounds.Left, screenBounds.Top,
                                                    screenBounds.Width - workingArea.Width, screenBounds.Height);
            }

            if (screenBounds.Top != workingArea.Top)
            {
                return new System.Drawing.Rectangle(screenBounds.Left, screenBounds.Top,
                    screenBounds.Width, screenBounds.Height - workingArea.Height);
            }

            if (screenBounds.Right != workingArea.Right)
            {
                return new System.Drawing.Rectangle(screenBounds.Left + workingArea.Width, screenBounds.Top,
                                                    screenBounds.Width - workingArea.Width, screenBounds.Height);
            }

            // Example: a 1920x1080 screen at (0,0) whose working area is 1040 high yields
            // (0,1040,1920,40).
            if (screenBounds.Bottom != workingArea.Bottom)
            {
                return new System.Drawing.Rectangle(screenBounds.Left, screenBounds.Top + workingArea.Height,
                                                    screenBounds.Width, screenBounds.Height - workingArea.Height);
            }

            // The working area matches the screen on every edge, so an empty rectangle is
            // returned.
            return default;
        }
    }
}
