/*
 * Adopts native windows from tile plugin presenters, strips their frames and parents them under
 * the WPF window's HwndSource so they sit over this control's layout bounds. AddChildWindow hooks
 * a presenter's handle and follows its handle changes; OnLoaded captures the parent HwndSource and
 * root visual, reparents windows hooked earlier and queues a reposition. Layout and toolbar height
 * changes call Reposition, which turns this control's bounds into device pixels of the parent
 * window. RepositionChildWindows then moves every hooked window and publishes the size to the tile
 * context, so Initialize has to run before any window is repositioned.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Lantedor.Interop.PInvoke;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Tiles;
using TileContext = Lantedor.Synergis.Tiles.TileContext;

#endregion

namespace Lantedor.Platform.Tiles.Overlay
{
    public class ExternalWindowsHostControl : ContentControl, IDisposable
    {
        #region fields

        /// <summary>
        /// Win32 RedrawWindow flag; with null rectangle and region it invalidates the whole window
        /// without forcing an immediate paint.
        /// </summary>
        private const uint RDW_INVALIDATE = 0x0001;
        /// <summary>
        /// Null until Loaded finds a connected HwndSource; while null, HookHwnd skips reparenting
        /// and Reposition does not move anything.
        /// </summary>
        private HwndSource m_parentHwndSource;
        /// <summary>
        /// One entry per hooked native handle, holding the settings read from its presenter when it
        /// was hooked.
        /// </summary>
        private readonly Dictionary<IntPtr, WndHandle> m_windowHandles = new Dictionary<IntPtr, WndHandle>();
        /// <summary>
        /// Re-entry guard: a nested Reposition call during a pass returns true without doing
        /// anything.
        /// </summary>
        private bool m_isRepositioning;
        private TileContext m_tileContext;
        private bool m_isDisposed;
        /// <summary>
        /// Root visual captured on load; m_location and m_size hold the last rounded offset and
        /// render size seen by OnLayoutUpdated.
        /// </summary>
        private Visual m_rootVisual;
        private Point m_location;
        private Size m_size;

        #endregion

        #region Properties

        /// <summary>
        /// Overwritten by each presenter that is hooked, and HookHwnd reads it to decide whether
        /// the window gets layered and transparent styles.
        /// </summary>
        public bool UsesPerPixelOpacity { get; private set; }
        public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        #endregion

        #region constructors

        public ExternalWindowsHostControl()
        {
            Loaded += OnLoaded;
            LayoutUpdated += OnLayoutUpdated;
        }

        #endregion

        #region event handler/callbacks

        /// <summary>
        /// Only the workspace is checked for null; the toolbar subscription made here is removed
        /// again in Dispose.
        /// </summary>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, TileContext tileContext)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException();
            }
            Workspace = workspace;
            m_tileContext = tileContext;
            m_tileContext.ToolbarHeightChanged += OnTileToolbarActualHeightChanged;
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// A duplicate handle throws, but a zero handle passes: HookHwnd ignores it, yet
        /// HwndChanged is still subscribed, so the real handle gets hooked when it arrives.
        /// </summary>
        public void AddChildWindow(TilePluginContentPresenter container)
        {
            if (container == null)
            {
                throw new ArgumentNullException();
            }

            var hchild = container.Hwnd;

            if (!m_windowHandles.ContainsKey(hchild))
            {
                UsesPerPixelOpacity = container.UsesPerPixelOpacity;
                HookHwnd(hchild, container.ResizeRedraw, container.Placement);
                container.HwndChanged += OnTilePluginHwndChanged;
            }
            else
            {
                throw new ArgumentException("We are already hooked this window");
            }
        }

        /// <summary>
        /// Only forgets the handle and the subscription; the window keeps the child style and
        /// parent it was given.
        /// </summary>
        public void RemoveChildWindow(TilePluginContentPresenter container)
        {
            if (container == null)
            {
                throw new ArgumentNullException();
            }
            container.HwndChanged -= OnTilePluginHwndChanged;
            m_windowHandles.Remove(container.Hwnd);
        }

        public void Reposition()
        {
            Reposition(false);
        }

        /// <summary>
        /// Returns false only when no window is hooked; otherwise true, even after a nested call,
        /// before load, or when an InvalidOperationException was swallowed, as PointToScreen throws
        /// one when the control is not connected to a presentation source.
        /// </summary>
        public bool Reposition(bool forceRedraw)
        {
            if (m_isRepositioning)
            {
                return true;
            }
            if (m_windowHandles.Count == 0)
            {
                return false;
            }

            try
            {
                m_isRepositioning = true;
                if (m_parentHwndSource != null)
                {
                    // The corners go to screen coordinates and back into the window's coordinates,
                    // giving a rectangle in device-independent units relative to the window.
                    var topLeft = PointToScreen(new Point(0, 0));
                    var bottomRight = PointToScreen(new Point(ActualWidth, ActualHeight));

                    var topLeftScreen = new Point();
                    var bottomRightScreen = new Point();
                    // Without a hosting Window both corners stay at the origin, so the child
                    // windows get an empty rectangle at 0,0.
                    var windowBase = Window.GetWindow(this);
                    if (windowBase != null)
                    {
                        topLeftScreen = windowBase.PointFromScreen(topLeft);
                        bottomRightScreen = windowBase.PointFromScreen(bottomRight);
                    }

                    // The width uses an absolute value, so a bottom-right corner that maps left of
                    // the top-left one still gives a positive width.
                    var sizeScreen = new Point(Math.Abs(bottomRightScreen.X - topLeftScreen.X), bottomRightScreen.Y - topLeftScreen.Y);

                    // A default Matrix is the identity, so without a composition target the values
                    // are used as pixels unchanged.
                    var unitTransformMatrix = new Matrix();
                    var target = m_parentHwndSource.CompositionTarget;
                    if (target != null)
                    {
                        unitTransformMatrix = target.TransformToDevice;
                    }

                    // Scales to device pixels; at 150 percent DPI a control at (100,40) sized 200
                    // by 100 becomes the rectangle (150,60) sized 300 by 150.
                    var topLeftXScaled = unitTransformMatrix.Transform(topLeftScreen);
                    var widthScaled = unitTransformMatrix.Transform((Vector)sizeScreen);
                    var rect = new Rect(topLeftXScaled, (Size)widthScaled);

                    RepositionChildWindows(rect, forceRedraw);
                }
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                m_isRepositioning = false;
            }

            return true;
        }

        #endregion

        #region Private methods

        // Add a child window to this host and make it a child of the target window of this host.
        private void HookHwnd(IntPtr hwnd, bool resizeRedraw, TileViewPlacement placement)
        {
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            // Registered before the style changes, so a second hook of the same handle throws
            // here.
            m_windowHandles.Add(hwnd, new WndHandle(hwnd, resizeRedraw, placement));

            // Removing the caption, frame and box styles and adding WS_CHILD makes the window a
            // borderless child that can be placed inside the parent.
            var style = WindowsAPI.GetWindowLong(hwnd, (int)GWL.GWL_STYLE);
            style &=
                ~(int)
                (WindowStyles.WS_CAPTION | WindowStyles.WS_THICKFRAME | WindowStyles.WS_MINIMIZEBOX |
                 WindowStyles.WS_MAXIMIZEBOX);
            style |= (int)WindowStyles.WS_CHILD;
            WindowsAPI.SetWindowLong(hwnd, (int)GWL.GWL_STYLE, style);

            // Layered plus transparent lets mouse input pass through the window. The flag comes
            // from the presenter being hooked.
            if (UsesPerPixelOpacity)
            {
                var exStyle = WindowsAPI.GetWindowLong(hwnd, (int)GWL.GWL_EXSTYLE);
                exStyle |= (int)(WindowExStyles.WS_EX_LAYERED | WindowExStyles.WS_EX_TRANSPARENT);
                WindowsAPI.SetWindowLong(hwnd, (int)GWL.GWL_EXSTYLE, exStyle);
            }

            // Before load there is no parent handle; OnLoaded reparents such windows later.
            if (m_parentHwndSource != null && m_parentHwndSource.Handle != IntPtr.Zero)
            {
                WindowsAPI.SetParent(hwnd, m_parentHwndSource.Handle);
            }
            Reposition();
        }

        #endregion

        #region Repositioning

        // Reposition and resize the child window
        void RepositionChildWindows(Rect rect, bool forceRedraw)
        {
            // For a right-to-left parent the X coordinate is mirrored against the client width:
            // width 800 and X 150 give X 650.
            var exStyle = (WindowExStyles)WindowsAPI.GetWindowLong(m_parentHwndSource.Handle, (int)GWL.GWL_EXSTYLE);
            if (exStyle.HasFlag(WindowExStyles.WS_EX_LAYOUTRTL))
            {
                var rect2 = new RECT();
                if (WindowsAPI.GetClientRect(m_parentHwndSource.Handle, ref rect2) != 0)
                {
                    rect.X = rect2.right - rect2.left - rect.X;
                }
            }
            foreach (var handle in m_windowHandles.Values)
            {
                // Moves are asynchronous and leave owner z-order alone; painting is skipped unless
                // the window asked for resize redraw or the caller forces it.
                var flags = SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_NOREDRAW | SetWindowPosFlags.SWP_ASYNCWINDOWPOS | SetWindowPosFlags.SWP_DEFERERASE;

                if (handle.ResizeRedraw || forceRedraw)
                {
                    flags &= ~SetWindowPosFlags.SWP_NOREDRAW;
                }

                var internalRect = rect;
                // Base windows start below the toolbar: Y 60, height 150 and toolbar 40 give Y 100
                // and height 110; a toolbar of 200 clamps the height to 0.
                if (handle.Placement == TileViewPlacement.Base)
                {
                    var offset = m_tileContext.ToolbarHeight;
                    internalRect.Y = internalRect.Y + offset;
                    internalRect.Height = Math.Max(0, internalRect.Height - offset);
                }

                // The double values are truncated, not rounded, when cast to int.
                WindowsAPI.SetWindowPos(handle.Hwnd, IntPtr.Zero, (int)internalRect.X, (int)internalRect.Y, (int)internalRect.Width, (int)internalRect.Height, (uint)flags);
            }
            // Make sure the renderSize is not zero.
            if ((int)rect.Size.Width > 0 && (int)rect.Size.Height > 0)
            {
                // The integer check keeps sizes under one pixel, such as 0.6, from being
                // published.
                m_tileContext.RenderSize = rect.Size;
            }
        }

        #endregion

        #region Plugin Support

        /// <summary>
        /// Only invalidates each hooked window; painting follows through the normal message loop.
        /// </summary>
        public void RedrawChildWindows()
        {
            foreach (var child in m_windowHandles.Values)
            {
                WindowsAPI.RedrawWindow(child.Hwnd, IntPtr.Zero, IntPtr.Zero, RDW_INVALIDATE);
            }
        }

        #endregion

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // FromVisual gives null while the control is not connected, and then nothing else here
            // runs.
            m_parentHwndSource = PresentationSource.FromVisual(this) as HwndSource;

            if (m_parentHwndSource != null)
            {
                var parentHandle = m_parentHwndSource.Handle;
                m_rootVisual = m_parentHwndSource.RootVisual;

                //in some cases, the window handle is not properly set to the window.
                foreach (var wndHandle in m_windowHandles)
                {
                    var childHandle = wndHandle.Key;
                    var parent = WindowsAPI.GetParent(childHandle);
                    if (parent != parentHandle)
                    {
                        WindowsAPI.SetParent(childHandle, parentHandle);
                        // Repositions once for each child that had to be reparented.
                        Reposition(false);
                    }
                }

                Action initTheOverlayCallback = OnOverlayCreated;
                // The extra reposition is queued on the dispatcher, so it runs after this handler
                // returns.
                Dispatcher.BeginInvoke(initTheOverlayCallback);
            }
        }
        /// <summary>
        /// Reposition the overlay when layout is updated (mostly for going in and out of maximized mode)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            // Runs only while the control stays inside the root visual captured at load.
            if (m_rootVisual != null && IsDescendantOf(m_rootVisual))
            {
                var newLocation = TransformToAncestor(m_rootVisual).Transform(new Point(0, 0));
                // Round the location in case it has a fraction different than 0,
                // otherwise the tile control will keep repositioning indefinitely,
                // leading to the plugins constantly being resized and redrawn
                newLocation = new Point((int)Math.Round(newLocation.X), (int)Math.Round(newLocation.Y));
                var newSize = RenderSize;
                if (newLocation != m_location || newSize != m_size)
                {
                    Reposition();
                }
                // Stored even when unchanged, so the next pass compares against the latest values.
                m_location = newLocation;
                m_size = newSize;
            }
        }

        private void OnOverlayCreated()
        {
            // Resize the UserControl when the HwndSource is created
            Reposition();
        }

        // When child window was reset due to the changes of tile layout, we should hook the child window again to host the child window properly 
        private void OnTilePluginHwndChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Senders that are not presenters are ignored.
            var view = sender as TilePluginContentPresenter;
            if (view != null)
            {
                UsesPerPixelOpacity = view.UsesPerPixelOpacity;

                // remove the hooked window handle
                m_windowHandles.Remove((IntPtr)e.OldValue);
                // The handle from the event's old value is dropped and the presenter's current
                // handle is hooked with its current settings.
                HookHwnd(view.Hwnd, view.ResizeRedraw, view.Placement);
            }
        }
        /// <summary>
        /// Invoked when the toolbar height changes, the Hwnd that use TileViewPlacement.Base must be repositioned.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTileToolbarActualHeightChanged(object sender, EventArgs e)
        {
            // noBaseHwnd becomes true as soon as any window has a placement other than Overlay,
            // and only then is a reposition needed.
            var noBaseHwnd = false;
            foreach (var wndHandle in m_windowHandles)
            {
                if (wndHandle.Value.Placement != TileViewPlacement.Overlay)
                {
                    noBaseHwnd = true;
                    break;
                }
            }

            if (noBaseHwnd)
                Reposition();
        }

        #region IDisposable members

        /// <summary>
        /// Disposing only detaches from the tile context; the finalizer path does nothing, and
        /// hooked windows, presenter subscriptions and layout handlers stay in place.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_isDisposed && disposing)
            {
                m_tileContext.ToolbarHeightChanged -= OnTileToolbarActualHeightChanged;
                m_isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion //IDisposable members

        ~ExternalWindowsHostControl()
        {
            Dispose(false);
        }

        #region Nested Classes/Structures

        /// <summary>
        /// Fixed copy of a presenter's settings at hook time; later changes to its placement or
        /// redraw flag are not seen until the window is hooked again.
        /// </summary>
        private struct WndHandle
        {
            #region fields
            public readonly IntPtr Hwnd;
            public readonly TileViewPlacement Placement;
            public readonly bool ResizeRedraw;
            #endregion //fields

            #region constructors

            public WndHandle(IntPtr hwnd, bool resizeRedraw, TileViewPlacement placement)
            {
                Hwnd = hwnd;

                ResizeRedraw = resizeRedraw;
                Placement = placement;
            }

            #endregion //constructors
        }

        #endregion //Nested Classes/Structures
    }
}
