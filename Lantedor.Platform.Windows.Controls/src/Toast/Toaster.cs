/*
 * Shows up to three toast windows stacked upward from the bottom-right corner of the work area,
 * and pairs each one with a DispatcherTimer that hides it after fifteen seconds. m_toasts and
 * m_toastTimers are parallel lists, so the toast and the timer at the same index belong together,
 * and every add and remove keeps them aligned. Timer expiry, a toast's own close event and going
 * over the limit all end in HideAndRemoveToast, which fades the toast out and restacks the rest.
 * While the pointer rests on any toast all timers are paused. After Initialize(workspace), a
 * workspace disconnection clears every toast.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Lantedor.Interop.PInvoke;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Platform.Windows.Data;
using Lantedor.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Toast
{
    /// <summary>
    /// The <c>Toaster</c> serves to manage the display of Toasts.
    /// </summary>
    public class Toaster : IDisposable
    {
        #region Static Fields

        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        private static Toaster s_this;
        /// <summary>
        /// Keeps the OnMouseHookProc delegate in a static field, so it stays reachable for as long
        /// as the type is loaded.
        /// </summary>
        private static WindowsAPI.HookProc s_filterFunc;
        /// <summary>
        /// Hook handle passed to CallNextHookEx and UnhookWindowsHookEx, and reset to zero by
        /// Dispose.
        /// </summary>
        private static IntPtr m_hHook = IntPtr.Zero;
        /// <summary>
        /// When this many toasts are shown, ShowToast removes the oldest one (index 0) before
        /// adding a new one.
        /// </summary>
        private const int MaxToast = 3;
        private const int VerticalSpacingBetweenToast = 4; // In pixels
        private const int ToastRightMargin = 15; // In pixels
        private const int ToastVisibilityTime = 15; // In seconds

        #endregion

        #region Fields

        /// <summary>
        /// Attaches and detaches OnToastMouseOverChanged on each toast's IsMouseOver property.
        /// </summary>
        private readonly DependencyPropertyDescriptor m_isMouseOverPropertyChangeListener;
        /// <summary>
        /// Ordered oldest first, so index 0 is stacked lowest on screen, and index i matches index
        /// i in m_toastTimers.
        /// </summary>
        private readonly List<Toast> m_toasts = new List<Toast>();
        private readonly List<DispatcherTimer> m_toastTimers = new List<DispatcherTimer>();
        /// <summary>
        /// Decides whether a new timer starts right away and whether the hook callback restarts
        /// paused timers.
        /// </summary>
        private bool m_isMouseOverAToast;
        private IWorkspace m_workspace;

        #endregion
        #region Properties

        /// <summary>
        /// Gets an instance of the Toaster.
        /// </summary>
        public static Toaster Instance
        {
            get { return s_this ?? (s_this = new Toaster()); }
        }

        #endregion

        #region Constructors

        private Toaster()
        {
            m_isMouseOverPropertyChangeListener = DependencyPropertyDescriptor.FromProperty(UIElement.IsMouseOverProperty, typeof(Toast));

            // The static field is shared by all instances, so the delegate is created only once.
            if (s_filterFunc == null)
                s_filterFunc = OnMouseHookProc;
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Disposes all the unmanaged resources for this object.
        /// </summary>
        public void Dispose()
        {
            WindowsAPI.UnhookWindowsHookEx(m_hHook);
            m_hHook = IntPtr.Zero;
            ClearAllToasts();
        }
        #endregion

        #region Event Handlers

        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer finds its toast through its index in m_toastTimers.
            DispatcherTimer timer = sender as DispatcherTimer;

            if (timer != null)
                HideAndRemoveToast(timer);
        }

        private void OnToastClosed(object sender, EventArgs e)
        {
            Toast toast = sender as Toast;

            if (toast != null)
                HideAndRemoveToast(toast);
        }

        private void OnToastMouseOverChanged(object sender, EventArgs e)
        {
            // Recomputed from every toast instead of from the sender, because moving from one
            // toast to another raises a change on each of them.
            m_isMouseOverAToast = false;
            foreach (Toast toast in m_toasts)
                if (toast.IsMouseOver)
                {
                    m_isMouseOverAToast = true;
                    break;
                }

            // Stop and then Start on a DispatcherTimer begins a full interval again, so every
            // paused toast gets a fresh fifteen seconds once the pointer leaves.
            if (m_isMouseOverAToast)
                foreach (DispatcherTimer timer in m_toastTimers)
                    timer.Stop();
            else
                foreach (DispatcherTimer timer in m_toastTimers)
                    if (!timer.IsEnabled)
                        timer.Start();
        }

        /// <summary>
        /// This method is called when a user logs off.
        /// </summary>
        private void OnWorkspaceDisconnected(object sender, LoggedOffEventArgs e)
        {
            ClearAllToasts();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Set the current workspace
        /// </summary>
        /// <param name="workspace">Workspace</param>
        public void Initialize(IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, "workspace");

            m_workspace = workspace;
            // Log-off raises Disconnected, which removes all toasts.
            m_workspace.Disconnected += OnWorkspaceDisconnected;
        }

        /// <summary>
        /// Displays the specified toast.
        /// </summary>
        /// <param name="toastContent">The toast content to display.</param>
        public void ShowToast(IToastContent toastContent)
        {
            // For example, with three toasts shown, a fourth call fades out m_toasts[0] and leaves
            // two, then adds the new one, giving three again.
            if (m_toasts.Count == MaxToast)
                HideAndRemoveToast(m_toasts[0]);

            // The timer is started here unless the pointer rests on a toast; OnToastMouseOverChanged
            // and the mouse hook start any timer that is not running.
            DispatcherTimer toastTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(ToastVisibilityTime) };
            toastTimer.Tick += OnTimerTick;
            if (!m_isMouseOverAToast)
                toastTimer.Start();
            m_toastTimers.Add(toastTimer);

            Toast toast = new Toast { Content = toastContent };
            // Lets the content close its own toast through toast.OnClosed.
            toastContent.Closed += toast.OnClosed;
            m_toasts.Add(toast);

            // The new toast is already the last entry in both lists, so UpdateToastsPosition
            // places it on top of the stack.
            ShowToast(toast);
        }

        #endregion

        #region Private Methods

        private void ClearAllToasts()
        {
            // Handlers are detached before Close, so if closing raises ToastClosed it does not
            // call back into HideAndRemoveToast while m_toasts is being enumerated.
            foreach (Toast toast in m_toasts)
            {
                m_isMouseOverPropertyChangeListener.RemoveValueChanged(toast, OnToastMouseOverChanged);
                toast.ToastClosed -= OnToastClosed;
                toast.Close();
            }
            m_toasts.Clear();

            foreach (DispatcherTimer timer in m_toastTimers)
            {
                timer.Stop();
                timer.Tick -= OnTimerTick;
            }
            m_toastTimers.Clear();
        }

        private IntPtr OnMouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                // A negative nCode is only passed on. On a mouse move with no toast under the
                // pointer, any paused timer starts again.
                if ((Msg)(int)wParam == Msg.WM_MOUSEMOVE && !m_isMouseOverAToast)
                {
                    foreach (DispatcherTimer timer in m_toastTimers)
                        if (!timer.IsEnabled)
                            timer.Start();
                }
            }
            return WindowsAPI.CallNextHookEx(m_hHook, nCode, wParam, lParam);
        }

        private void ShowToast(Toast toast)
        {
            toast.Topmost = true;
            // The window starts fully transparent, so it appears through the fade-in.
            toast.Opacity = 0;
            toast.ToastClosed += OnToastClosed;

            if (m_isMouseOverPropertyChangeListener != null)
                m_isMouseOverPropertyChangeListener.AddValueChanged(toast, OnToastMouseOverChanged);

            toast.Show();
            // Positions are set after Show, because ActualWidth and ActualHeight are only known
            // once the window has been laid out.
            UpdateToastsPosition();

            // Fade in
            if (FrameRateHelper.DesiredFrameRate > 1)
            {
                DoubleAnimation animation = new DoubleAnimation(1.0, new Duration(TimeSpan.FromMilliseconds(500)));
                toast.BeginAnimation(UIElement.OpacityProperty, animation);
            }
            else
            {
                toast.Opacity = 1;
            }

        }
        private void HideAndRemoveToast(DispatcherTimer timer)
        {
            // Works only because the two lists share indexes; the toast is looked up at the
            // timer's position.
            int index = m_toastTimers.IndexOf(timer);
            Toast toast = m_toasts[index];
            HideAndRemoveToast(toast, timer);
        }

        private void HideAndRemoveToast(Toast toast)
        {
            int index = m_toasts.IndexOf(toast);
            DispatcherTimer timer = m_toastTimers[index];

            HideAndRemoveToast(toast, timer);
        }

        private void HideAndRemoveToast(Toast toast, DispatcherTimer timer)
        {
            // Fade out
            DoubleAnimation animation = new DoubleAnimation(0.0, new Duration(TimeSpan.FromMilliseconds(250)));
            // Close is put off until the fade ends, but the lists are updated at once, so the
            // restack below already leaves this toast out.
            animation.Completed += (sender, e) => toast.Close();
            toast.BeginAnimation(UIElement.OpacityProperty, animation);

            m_isMouseOverPropertyChangeListener.RemoveValueChanged(toast, OnToastMouseOverChanged);
            toast.ToastClosed -= OnToastClosed;
            timer.Tick -= OnTimerTick;

            m_toastTimers.Remove(timer);
            m_toasts.Remove(toast);

            // Realign the list of toasts
            UpdateToastsPosition();
        }

        /// <summary>
        /// Each toast goes ToastRightMargin pixels left of the right edge and sits above the
        /// previous one. For example, with a work-area bottom of 1040 and toasts 100 and 80 pixels
        /// high, the tops are 1040-104=936 and 936-84=852.
        /// </summary>
        private void UpdateToastsPosition()
        {
            // Look for the farthest right and bottom of the screen
            double left = SystemParameters.WorkArea.Right;
            double top = SystemParameters.WorkArea.Bottom;

            foreach (Toast toast in m_toasts)
            {
                toast.Left = left - (toast.ActualWidth + ToastRightMargin);
                top -= toast.ActualHeight + VerticalSpacingBetweenToast;
                // A toast that has not moved gets no new animation, so it does not restart its
                // motion.
                if (toast.Top != top)
                {
                    // Position the toast at the bottom of the screen
                    if (FrameRateHelper.DesiredFrameRate > 1)
                    {
                        DoubleAnimation animation = new DoubleAnimation(top, new Duration(TimeSpan.FromMilliseconds(500)));
                        toast.BeginAnimation(Window.TopProperty, animation);
                    }
                    else
                    {
                        toast.Top = top;
                    }
                }
            }
        }
        #endregion
    }
}
