using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Data;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Popup that can be pinned and becomes a separate window.
    /// This is mostly used for resource selection purposes.
    /// </summary>
    public partial class PinnablePopup : UserControl, IDisposable
    {
        #region Instance fields

        /// <summary>
        /// Recreated on each unpinned Show; set to null on Dispose and its Closed handler detached.
        /// </summary>
        private BubblePopup m_bubblePopup;
        /// <summary>
        /// Set only during Hide so Unpin can tell a hide from a user unpin and raise Closed just
        /// for the hide.
        /// </summary>
        private bool m_isHiding;
        /// <summary>
        /// Makes Initialize run once per instance; Dispose resets it so a later Initialize
        /// subscribes again.
        /// </summary>
        private bool m_isInitialized;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the popup is closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Raised when the IsPinned changed
        /// </summary>
        public event EventHandler IsPinnedChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Identifies the <see cref="Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(PinnablePopup));

        /// <summary>
        /// Identifies the <see cref="IsPinned"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPinnedProperty =
            DependencyProperty.Register("IsPinned", typeof(bool), typeof(PinnablePopup), new PropertyMetadata(false, OnPropertyIsPinnedChanged));

        /// <summary>
        /// Identifies the <see cref="PopupContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(FrameworkElement), typeof(PinnablePopup));

        /// <summary>
        /// Gets or sets the title of the popup.
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether this popup is pinned or not.
        /// </summary>
        public bool IsPinned
        {
            get { return (bool)GetValue(IsPinnedProperty); }
            set { SetValue(IsPinnedProperty, value); }
        }

        /// <summary>
        /// Gets whether the popup should be topmost on creation.
        /// Default value is true.
        /// </summary>
        public bool IsTopMost { get; set; } = true;

        /// <summary>
        /// Gets or sets the element the popup will be anchored over.
        /// </summary>
        public UIElement PlacementTarget { get; set; }

        /// <summary>
        /// Gets or sets content of the popup.
        /// </summary>
        public FrameworkElement PopupContent
        {
            get { return (FrameworkElement)GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        /// <summary>
        /// Gets a unique Id used to retrieve this popup when switching from one window to another.
        /// </summary>
        public Guid UniqueId { get; private set; }

        /// <summary>
        /// Gets the window this popup belongs to.
        /// </summary>
        public MonitorWindowBase Window { get; set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        private Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="PinnablePopup"/>.
        /// </summary>
        private PinnablePopup()
        {
            // Private so instances come only from GetInstance, which keys them by UniqueId on a
            // window.
            InitializeComponent();
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Free managed resources.
        /// </summary>
        public void Dispose()
        {
            // Clearing the flag before unsubscribing lets Initialize subscribe again if the
            // instance is reused.
            m_isInitialized = false;
            UnsubscribeProxy();

            if (m_bubblePopup != null)
            {
                // Detaching the handler keeps a late bubble close from raising Closed on a
                // disposed popup.
                m_bubblePopup.Closed -= OnBubblePopupClosed;
                m_bubblePopup = null;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates a new instance of <see cref="PinnablePopup"/> matching the Id provided.
        /// </summary>
        /// <param name="uniqueId">Id used to find and host this popup.</param>
        /// <returns>A new <see cref="PinnablePopup"/> instance.</returns>
        public static PinnablePopup GetInstance(Guid uniqueId)
        {
            return GetInstance(uniqueId, null);
        }

        /// <summary>
        /// Creates a new instance of <see cref="PinnablePopup"/> matching the Id provided.
        /// </summary>
        /// <param name="uniqueId">Id used to find and host this popup.</param>
        /// <param name="window">The window that launched the popup.</param>
        /// <returns>A new <see cref="PinnablePopup"/> instance.</returns>
        public static PinnablePopup GetInstance(Guid uniqueId, Window window)
        {
            // With no window given, or one that is not a MonitorWindowBase, the application main
            // window is used; if that is not a MonitorWindowBase either, wnd is null and the next
            // line throws.
            MonitorWindowBase wnd = (window as MonitorWindowBase) ?? GetWindow();

            // An existing popup with this Id on the window is returned as is, so its Window and
            // state from earlier use are kept.
            PinnablePopup popup = wnd.GetPinnablePopup(uniqueId);
            if (popup == null)
            {
                popup = new PinnablePopup();
                popup.UniqueId = uniqueId;
                popup.Window = wnd;
            }

            return popup;
        }

        /// <summary>
        /// Hides the popup.
        /// </summary>
        public void Hide()
        {
            // Callers may be on any thread, so the call is queued to the UI thread and returns
            // before the hide has happened.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(Hide));
                return;
            }

            // A popup with no content was never meaningfully shown, so there is nothing to hide.
            if (PopupContent == null)
            {
                return;
            }

            // m_isHiding must be set before IsPinned changes, because the property callback runs
            // Unpin at once and reads the flag.
            m_isHiding = true;
            // Setting IsPinned raises no change callback if it was already false, so an unpinned
            // popup gets Closed only through the bubble's Closed event.
            IsPinned = false;

            if (m_bubblePopup != null)
            {
                m_bubblePopup.IsOpen = false;
            }

            m_isHiding = false;
        }

        /// <summary>
        /// Initializes the pinnable popup.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            // A second call is ignored even with another workspace, so the first workspace's proxy
            // stays subscribed.
            if (m_isInitialized)
            {
                return;
            }

            Workspace = workspace;

            SubscribeProxy();
             
            m_isInitialized = true;
        }

        /// <summary>
        /// Shows the popup.
        /// </summary>
        public void Show()
        {
            // Marshals to the UI thread the same way Hide does.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(Show));
                return;
            }

            // A pinned popup is shown through its window and no bubble is created.
            if (IsPinned)
            {
                Window.ShowPinnedPopup(this);
                return;
            }

            if (m_bubblePopup != null)
            {
                // The old bubble's handler is detached before it is replaced so its later close
                // does not raise Closed for this popup.
                m_bubblePopup.Closed -= OnBubblePopupClosed;
            }

            m_bubblePopup = new BubblePopup
            {
                DesiredPosition = BubblePosition.Left
            };
            m_bubblePopup.Closed += OnBubblePopupClosed;

            m_bubblePopup.BubbleContent = this;
            // IsTopMost is read here at each Show, so changing it affects only later shows.
            m_bubblePopup.IsTopmost = IsTopMost;
            m_bubblePopup.PlacementTarget = PlacementTarget;
            m_bubblePopup.IsOpen = true;
        }

        #endregion

        #region Event handling

        private static MonitorWindowBase GetWindow()
        {
            return Application.Current.MainWindow as MonitorWindowBase;
        }

        private void OnBubblePopupClosed(object sender, EventArgs eventArgs)
        {
            // When pinning, Pin closes the bubble; this check keeps that close from raising
            // Closed.
            if (!IsPinned)
            {
                OnClosed();
            }
        }

        private void OnButtonPinClicked(object sender, RoutedEventArgs e)
        {
            IsPinned = !IsPinned;
        }

        private void OnClosed()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the user logs off.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The arguments.</param>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Dependency property callbacks are static, so the change is forwarded to the instance.
        /// </summary>
        private static void OnPropertyIsPinnedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PinnablePopup popup = d as PinnablePopup;
            if (popup != null)
            {
                popup.OnIsPinnedChanged();
            }
        }

        /// <summary>
        /// Called when pinned or unpinned
        /// Shows/Hides the popup if necessary
        /// </summary>
        private void OnIsPinnedChanged()
        {
            if (IsPinned)
            {
                Pin();
            }
            else
            {
                Unpin();
            }

            // Raised after Pin or Unpin has finished, so listeners see the window's pinned list
            // already updated.
            IsPinnedChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Pins this popup on the screen and makes it a stand-alone window.
        /// </summary>
        private void Pin()
        {
            if (m_bubblePopup != null)
            {
                // The content is detached from the bubble before it closes so the popup can be
                // hosted by the window instead.
                m_bubblePopup.BubbleContent = null;
                m_bubblePopup.IsOpen = false;
            }

            Window.AddPinnedPopup(this);
        }

        /// <summary>
        /// Subscribes to the proxy.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Workspace != null && Workspace.Proxy != null)
            {
                Workspace.Proxy.LoggedOff += OnProxyLoggedOff;
            }
        }

        /// <summary>
        /// Unpins this popup from the screen so it becomes a subwindow of its parent window.
        /// </summary>
        private void Unpin()
        {
            // Called for every unpin, including from Hide on a popup that was pinned.
            Window.RemovePinnedPopup(this);

            if (m_isHiding)
            {
                OnClosed();
            }
        }

        /// <summary>
        /// Unsubscribes from the proxy.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Workspace != null && Workspace.Proxy != null)
            {
                Workspace.Proxy.LoggedOff -= OnProxyLoggedOff;
            }
        }

        #endregion
    }
}
