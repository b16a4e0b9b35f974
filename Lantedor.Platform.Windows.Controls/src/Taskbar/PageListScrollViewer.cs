using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Lantedor.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Taskbar
{
    /// <summary>
    /// Represents a scroll viewer with scrolling animation capabilities
    /// </summary>
    public class PageListScrollViewer : DragDropScrollViewer
    {
        #region Nested class - MeasureInvalidator

        /// <summary>
        /// This class deals with the window restore behavior of this scroll viewer.
        /// Because of the use of virtualization, a restored windows can have problems reopening scaled tabs because panel's measure
        /// and arrange don't get called.
        /// This class requests a layout measure on the parent window's state changed and tries to recover
        /// </summary>
        private class MeasureInvalidator : IDisposable
        {
            #region Member fields

            /// <summary>
            /// Ten milliseconds is short enough to feel immediate after a restore, but still defers
            /// the measure until the dispatcher has processed the state change, so the panel
            /// measures against the restored size.
            /// </summary>
            static readonly TimeSpan InvalidateTimerTickInterval = TimeSpan.FromMilliseconds(10);

            readonly PageListScrollViewer m_pageListScrollViewer;
            /// <summary>
            /// Created lazily on the first restore and reused afterwards, so repeated restores
            /// never add more than one Tick handler.
            /// </summary>
            DispatcherTimer m_invalidateMeasureTimer;
            /// <summary>
            /// Acts as a pending flag: 1 means a measure invalidation is already scheduled, 0 means
            /// none is pending.
            /// </summary>
            int m_invalidateMeasureTimerSync;
            Window m_parentWindow;

            #endregion

            /// <summary>
            /// Constructor
            /// </summary>
            public MeasureInvalidator(PageListScrollViewer pageListScrollViewer)
            {
                m_pageListScrollViewer = pageListScrollViewer;
                Initialize();
            }

            #region IDisposable Implementation

            /// <summary>
            /// Disposes object and cleans-up events handlers
            /// </summary>
            public void Dispose()
            {
                // Unhooks StateChanged so the window no longer holds a reference to this
                // invalidator.
                if (m_parentWindow != null)
                {
                    m_parentWindow.StateChanged -= new EventHandler(OnParentWindowStateChanged);
                    m_parentWindow = null;
                }

                if (m_invalidateMeasureTimer != null)
                {
                    m_invalidateMeasureTimer.Tick -= new EventHandler(InvalidateMeasureTimerTick);
                    m_invalidateMeasureTimer = null;
                }
            }

            #endregion

            #region Event Handlers

            /// <summary>
            /// Raised when the state of the window hosting the task view changes.
            /// </summary>
            private void OnParentWindowStateChanged(object sender, EventArgs e)
            {
                Window window = sender as Window;
                // Only a return to Normal triggers a measure; minimizing or maximizing is ignored
                // here.
                if (window != null && window.WindowState == WindowState.Normal)
                {
                    InvalidateMeasureIn(InvalidateTimerTickInterval);
                }
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Initialize the MeasureInvalidator
            /// </summary>
            private void Initialize()
            {
                //Get the host window
                m_parentWindow = null;
                // Walks the visual tree upward until a Window is found. If the viewer is not yet
                // hosted in a Window, the walk stops at the top of the tree and no window is hooked.
                DependencyObject parent = m_pageListScrollViewer;
                do
                {
                    parent = VisualTreeHelper.GetParent(parent);
                    m_parentWindow = parent as Window;
                }
                while (m_parentWindow == null && parent != null);

                //Hook the window related events
                if (m_parentWindow != null)
                {
                    m_parentWindow.StateChanged += new EventHandler(OnParentWindowStateChanged);
                }
            }

            /// <summary>
            /// Invalidates measure. It uses a dispatcher timer to avoid reentrancy and event bouncing.
            /// </summary>
            private void InvalidateMeasureIn(TimeSpan timeSpan)
            {
                // The timer is built on the calling thread's dispatcher, which is the UI thread
                // when this runs from a StateChanged handler.
                if (m_invalidateMeasureTimer == null)
                {
                    m_invalidateMeasureTimer = new DispatcherTimer();
                    m_invalidateMeasureTimer.Tick += new EventHandler(InvalidateMeasureTimerTick);
                }

                // Sets the flag from 0 to 1. If it was already 1, a tick is pending and this
                // request folds into it, so several state changes in a row produce one measure.
                if (Interlocked.CompareExchange(ref m_invalidateMeasureTimerSync, 1, 0) != 1)
                {
                    m_invalidateMeasureTimer.Interval = timeSpan;
                    m_invalidateMeasureTimer.IsEnabled = true;
                }
            }

            /// <summary>
            /// Called on the invalidate measure timer tick
            /// </summary>
            private void InvalidateMeasureTimerTick(object sender, EventArgs e)
            {
                // Stops the timer first so the invalidation runs once per scheduled request
                // instead of repeating every interval.
                m_invalidateMeasureTimer.IsEnabled = false;

                // Clears the flag from 1 to 0 and only measures when a request was pending, so a
                // stray tick with no request does nothing.
                if (Interlocked.CompareExchange(ref m_invalidateMeasureTimerSync, 0, 1) != 0)
                {
                    m_pageListScrollViewer.InvalidateMeasure();
                }
            }

            #endregion
        }
        #endregion

        #region Constants

        // Default item width if not specified
        private const double DefaultItemWidth = 90.0;
        // Default item height if not specified
        private const double DefaultItemHeight = 60.0;
        // Animation duration
        private static readonly Duration AnimationDuration = new Duration(new TimeSpan(0, 0, 0, 0, 125));

        #endregion

        #region Member fields

        // Animation that is played to either scroll left or right
        private DoubleAnimation m_animation;
        /// <summary>
        /// Filled once, in the order up, left, down, right; a template part that is missing adds a
        /// null entry.
        /// </summary>
        private IList<RepeatButton> m_repeatButtons;
        private MeasureInvalidator m_measureInvalidator;
        private static ResourceDictionary s_resourceDictionary;

        /// <summary>
        /// Fallback of two notches per scroll step, used when the wheel settings cannot be read
        /// from the registry.
        /// </summary>
        private Int32 m_scrollHorizontalByWheelNotch = 2;
        private Int32 m_scrollVerticalByWheelNotch = 2;

        #endregion

        #region Commands

        /// <summary>
        /// The owner type given here is PageList, not this class, so the commands are registered
        /// under that type.
        /// </summary>
        public static readonly RoutedCommand ScrollLeftCommand = new RoutedCommand("ScrollLeftCommand", typeof(PageList));
        public static readonly RoutedCommand ScrollRightCommand = new RoutedCommand("ScrollRightCommand", typeof(PageList));

        public static readonly RoutedCommand ScrollUpCommand = new RoutedCommand("ScrollUpCommand", typeof(PageList));
        public static readonly RoutedCommand ScrollDownCommand = new RoutedCommand("ScrollDownCommand", typeof(PageList));

        #endregion

        #region Dependency properties

        /// <summary>
        /// Gets or sets the tray orientation.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(PageListScrollViewer),
            new UIPropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// This property is animated instead of the offset itself, because HorizontalOffset is
        /// read-only and cannot be animated. Its change callback forwards each animated value to
        /// ScrollToHorizontalOffset.
        /// </summary>
        static readonly DependencyProperty HorizontalScrollValueHelperProperty = DependencyProperty.Register(
            "HorizontalScrollValueHelper", typeof(double), typeof(PageListScrollViewer),
            new UIPropertyMetadata(0.0, new PropertyChangedCallback(OnHorizontalScrollValueHelperChanged)));

        /// <summary>
        /// Vertical counterpart of the helper above; each animated value is forwarded to
        /// ScrollToVerticalOffset.
        /// </summary>
        static readonly DependencyProperty VerticalScrollValueHelperProperty = DependencyProperty.Register(
            "VerticalScrollValueHelper", typeof(double), typeof(PageListScrollViewer),
            new UIPropertyMetadata(0.0, new PropertyChangedCallback(OnVerticalScrollValueHelperChanged)));

        /// <summary>
        /// Gets or sets the width of the item.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(
            "ItemWidth", typeof(double), typeof(PageListScrollViewer), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the height of the item.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight", typeof(double), typeof(PageListScrollViewer), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the margin for tray items
        /// </summary>
        public static readonly DependencyProperty ItemMarginProperty = DependencyProperty.Register(
            "ItemMargin", typeof(Thickness), typeof(PageListScrollViewer), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets the horizontal scroll value helper that is used for animations
        /// </summary>
        private double HorizontalScrollValueHelper
        {
            [
                DebuggerStepThrough,
                SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Windows.DependencyObject.GetValue(System.Windows.DependencyProperty)"),
                SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", MessageId = "System.Windows.Application.LoadComponent(System.Uri)"),
                SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "System.Uri.#ctor(System.String,System.UriKind)"),
            ]
            get
            {
                return (double)GetValue(HorizontalScrollValueHelperProperty);
            }
        }

        /// <summary>
        /// Gets the vertical scroll value helper that is used for animations
        /// </summary>
        private double VerticalScrollValueHelper
        {
            [
                DebuggerStepThrough,
                SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Windows.DependencyObject.GetValue(System.Windows.DependencyProperty)"),
                SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", MessageId = "System.Windows.Application.LoadComponent(System.Uri)"),
                SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "System.Uri.#ctor(System.String,System.UriKind)"),
            ]
            get
            {
                return (double)GetValue(VerticalScrollValueHelperProperty);
            }
        }

        #endregion

        #region Clr accessors

        /// <summary>
        /// Gets or sets the orientation.
        /// </summary>
        /// <value>The orientation.</value>
        public Orientation Orientation
        {
            [DebuggerStepThrough]
            get { return (Orientation)GetValue(OrientationProperty); }
            [DebuggerStepThrough]
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the item.
        /// </summary>
        /// <value>The height of the item.</value>
        public double ItemHeight
        {
            [DebuggerStepThrough]
            get { return (double)GetValue(ItemHeightProperty); }
            [DebuggerStepThrough]
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the item.
        /// </summary>
        /// <value>The width of the item.</value>
        public double ItemWidth
        {
            [DebuggerStepThrough]
            get { return (double)GetValue(ItemWidthProperty); }
            [DebuggerStepThrough]
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the margin for tray items
        /// </summary>
        public Thickness ItemMargin
        {
            [DebuggerStepThrough]
            get { return (Thickness)GetValue(ItemMarginProperty); }
            [DebuggerStepThrough]
            set { SetValue(ItemMarginProperty, value); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Static constructor
        /// </summary>
        static PageListScrollViewer()
        {
            //Load resource dictionary
            System.Uri resourceUri = new Uri("Lantedor.Platform.Windows.Controls;;;Component\\Taskbar\\PageListScrollViewer.xaml", UriKind.Relative);
            // Loaded once per process and merged into the application resources.
            // Application.Current must exist before the first instance is created.
            s_resourceDictionary = Application.LoadComponent(resourceUri) as ResourceDictionary;
            Application.Current.Resources.MergedDictionaries.Add(s_resourceDictionary);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PageListScrollViewer()
            : base()
        {
            // The wheel settings are read once at construction, so later changes to the system
            // settings are not picked up by an existing instance.
            ReadMouseWheelSettings();
            CreateCommandBindings();
        }

        /// <summary>
        /// Runs on the finalizer thread, so the invalidator's unhooking from the window's
        /// StateChanged event is posted to the UI thread.
        /// </summary>
        ~PageListScrollViewer()
        {
            if (m_measureInvalidator != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(m_measureInvalidator.Dispose));
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The public overloads scroll by the system wheel setting in items. With the fallback of 2
        /// and the default width of 90 plus 2, one call moves by 184 pixels.
        /// </summary>
        public void ScrollLeft()
        {
            ScrollLeft(m_scrollHorizontalByWheelNotch);
        }

        public void ScrollRight()
        {
            ScrollRight(m_scrollHorizontalByWheelNotch);
        }

        public void ScrollDown()
        {
            ScrollDown(m_scrollVerticalByWheelNotch);
        }

        public void ScrollUp()
        {
            ScrollUp(m_scrollVerticalByWheelNotch);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the user's wheel setting for characters (horizontal) and lines (vertical) from the
        /// Control Panel\Desktop key. A value that is missing or not numeric keeps the default.
        /// </summary>
        private void ReadMouseWheelSettings()
        {
            RegistryKey controlPanelRegKey = Registry.CurrentUser.OpenSubKey("Control Panel");
            if (controlPanelRegKey == null)
            {
                // Returns before either key is closed, so an early exit leaves the Control Panel
                // key open.
                return;
            }
            RegistryKey desktopRegKey = controlPanelRegKey.OpenSubKey("Desktop");
            if (desktopRegKey == null)
            {
                return;
            }

            Int32 hWheelLine;
            // GetValue returns null for a missing value, and TryParse then fails, so the default
            // is kept. A value stored as a non-string type would make this cast throw.
            if (Int32.TryParse((String)desktopRegKey.GetValue("WheelScrollChars"), out hWheelLine))
            {
                m_scrollHorizontalByWheelNotch = hWheelLine;
            }
            Int32 wheelLine;
            if (Int32.TryParse((String)desktopRegKey.GetValue("WheelScrollLines"), out wheelLine))
            {
                m_scrollVerticalByWheelNotch = wheelLine;
            }

            controlPanelRegKey.Close();
            desktopRegKey.Close();
        }

        /// <summary>
        /// Creates scrolling command bindings
        /// </summary>
        private void CreateCommandBindings()
        {
            CommandBinding cb = new CommandBinding(ScrollLeftCommand, OnScrollLeftCommandExecuted);
            CommandBindings.Add(cb);

            CommandBinding cb2 = new CommandBinding(ScrollRightCommand, OnScrollRightCommandExecuted);
            CommandBindings.Add(cb2);

            CommandBinding cb3 = new CommandBinding(ScrollUpCommand, OnScrollUpCommandExecuted);
            CommandBindings.Add(cb3);

            CommandBinding cb4 = new CommandBinding(ScrollDownCommand, OnScrollDownCommandExecuted);
            CommandBindings.Add(cb4);
        }

        /// <summary>
        /// Scrolls the scroll viewer left by specified number of lines
        /// </summary>
        /// <param name="nbLine">number of lines to scroll</param>
        private void ScrollLeft(int nbLine)
        {
            // Verify that there is not already another scroll in progress
            if (m_animation != null)
            {
                // Only one scroll animation runs at a time. Requests that arrive while one is
                // playing are dropped, not queued.
                return;
            }

            // Calculate amount of scroll
            double margin = ItemMargin.Left + ItemMargin.Right + 2; // 2 for the linesthickness
            // One item step is the item width plus its horizontal margin plus 2 for the separator
            // lines. A NaN or non-positive width falls back to 90; for example, 90 + (4 + 4) + 2 =
            // 100 per item.
            double scrollAmt = (double.IsNaN(ItemWidth) || ItemWidth <= 0 ? DefaultItemWidth : ItemWidth) + margin;

            // Target scroll amount
            double toValue = HorizontalOffset - (nbLine * scrollAmt);

            // A NaN target, for instance from a NaN margin, would make the animation invalid, so
            // no scroll is started. The target may go below zero or past the extent, and
            // ScrollToHorizontalOffset clamps it.
            if (double.IsNaN(toValue))
            {
                return;
            }

            // Create animation
            m_animation = new DoubleAnimation(HorizontalOffset, toValue, AnimationDuration);
            // Completed clears m_animation, which is what allows the next scroll to start. If
            // Completed never fires, all later scrolls are blocked.
            m_animation.Completed += OnAnimationCompleted;

            // Start animation by applying it to a dependency property
            BeginAnimation(HorizontalScrollValueHelperProperty, m_animation);
        }

        /// <summary>
        /// Scrolls the scroll viewer right by specified number of lines
        /// </summary>
        /// <param name="nbLine">number of lines to scroll</param>
        private void ScrollRight(int nbLine)
        {
            // Verify that there is not already another scroll in progress
            if (m_animation != null)
            {
                return;
            }

            // Calculate amount of scroll
            double margin = ItemMargin.Left + ItemMargin.Right + 2; // 2 for the linesthickness
            double scrollAmt = (double.IsNaN(ItemWidth) || ItemWidth <= 0 ? DefaultItemWidth : ItemWidth) + margin;

            // Target scroll amount
            double toValue = HorizontalOffset + (nbLine * scrollAmt);

            if (double.IsNaN(toValue))
            {
                return;
            }

            // Create animation
            m_animation = new DoubleAnimation(HorizontalOffset, toValue, AnimationDuration);
            m_animation.Completed += OnAnimationCompleted;

            // Start animation by applying it to a dependency property
            BeginAnimation(HorizontalScrollValueHelperProperty, m_animation);
        }

        /// <summary>
        /// Scrolls the scroll viewer down by specified number of lines
        /// </summary>
        /// <param name="nbLine">number of lines to scroll</param>
        private void ScrollDown(int nbLine)
        {
            // Verify that there is not already another scroll in progress
            if (m_animation != null)
            {
                return;
            }

            // Calculate amount of scroll
            double margin = ItemMargin.Top + ItemMargin.Bottom;
            // Vertical steps add no 2-pixel line allowance, unlike the horizontal ones. With the
            // default height and zero margins, one step is 60.
            double scrollAmt = (double.IsNaN(ItemHeight) || ItemHeight <= 0 ? DefaultItemHeight : ItemHeight) + margin;

            // Target scroll amount
            double toValue = VerticalOffset + (nbLine * scrollAmt);

            if (double.IsNaN(toValue))
            {
                return;
            }

            // Create animation
            m_animation = new DoubleAnimation(VerticalOffset, toValue, AnimationDuration);
            m_animation.Completed += OnAnimationCompleted;

            // Start animation by applying it to a dependency property
            BeginAnimation(VerticalScrollValueHelperProperty, m_animation);
        }

        /// <summary>
        /// Scrolls the scroll viewer up by specified number of lines
        /// </summary>
        /// <param name="nbLine">number of lines to scroll</param>
        private void ScrollUp(int nbLine)
        {
            // Verify that there is not already another scroll in progress
            if (m_animation != null)
            {
                return;
            }

            // Calculate amount of scroll
            double margin = ItemMargin.Top + ItemMargin.Bottom;
            double scrollAmt = (double.IsNaN(ItemHeight) || ItemHeight <= 0 ? DefaultItemHeight : ItemHeight) + margin;

            // Target scroll amount
            double toValue = VerticalOffset - (nbLine * scrollAmt);

            if (double.IsNaN(toValue))
            {
                return;
            }

            // Create animation
            m_animation = new DoubleAnimation(VerticalOffset, toValue, AnimationDuration);
            m_animation.Completed += OnAnimationCompleted;

            // Start animation by applying it to a dependency property
            BeginAnimation(VerticalScrollValueHelperProperty, m_animation);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// An event that listens for the animation to complete
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">No event arguments</param>
        private void OnAnimationCompleted(object sender, EventArgs e)
        {
            // Resetting the field here marks the scroll as finished. The animation keeps holding
            // the helper property at its final value, which does not move the scroll position on
            // later manual scrolling because the offset is only set from the change callback.
            m_animation.Completed -= OnAnimationCompleted;
            m_animation = null;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// OnApplyTemplate override
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Call base
            base.OnApplyTemplate();
            // Built only on the first template application, so if the template is replaced later
            // the list still refers to the old buttons.
            if (m_repeatButtons == null)
            {
                m_repeatButtons = new List<RepeatButton>();
                RepeatButton repeatButton = null;

                repeatButton = Template.FindName("m_ScrollUpButton", this) as RepeatButton;
                m_repeatButtons.Add(repeatButton);

                repeatButton = Template.FindName("m_ScrollLeftButton", this) as RepeatButton;
                m_repeatButtons.Add(repeatButton);

                repeatButton = Template.FindName("m_ScrollDownButton", this) as RepeatButton;
                m_repeatButtons.Add(repeatButton);

                repeatButton = Template.FindName("m_ScrollRightButton", this) as RepeatButton;
                m_repeatButtons.Add(repeatButton);
            }
        }

        /// <summary>
        /// The parent Window is searched during initialization; if the control is not yet inside
        /// a window's visual tree at this point, no window is hooked.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            m_measureInvalidator = new MeasureInvalidator(this);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            bool handleEvent = false;
            // A double click on a repeat button is marked handled, so it does not reach ancestors
            // that would react to a double click. Single clicks pass through unchanged.
            if (e.ClickCount > 1)
            {
                Point pos;
                // A null entry, left by a missing template part, would throw here when GetPosition
                // is called on it.
                foreach (RepeatButton repeatButton in m_repeatButtons)
                {
                    pos = e.GetPosition(repeatButton);
                    if (0 <= pos.X && 0 <= pos.Y && pos.X <= repeatButton.ActualWidth && pos.Y <= repeatButton.ActualHeight)
                    {
                        handleEvent = true;
                        break;
                    }
                }
            }
            e.Handled = handleEvent;
        }

        #endregion

        #region Dependency property changed

        /// <summary>
        /// Updates scroll position to match horizontal scroll value helper
        /// </summary>
        private static void OnHorizontalScrollValueHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PageListScrollViewer psv = d as PageListScrollViewer;
            if (psv != null)
            {
                psv.ScrollToHorizontalOffset(psv.HorizontalScrollValueHelper);
            }
        }

        /// <summary>
        /// Updates scroll position to match vertical scroll value helper
        /// </summary>
        private static void OnVerticalScrollValueHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PageListScrollViewer psv = d as PageListScrollViewer;
            if (psv != null)
            {
                psv.ScrollToVerticalOffset(psv.VerticalScrollValueHelper);
            }
        }

        #endregion

        #region Command event handlers

        private void OnScrollLeftCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject source = sender as DependencyObject;

            if (source != null)
            {
                // Commands always scroll by a single item, not by the system wheel setting used by
                // the public methods.
                ScrollLeft(1);
                // Keeping the event unhandled lets it continue routing, so other bindings up the
                // tree can also react.
                e.Handled = false;
            }
        }

        private void OnScrollRightCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject source = sender as DependencyObject;

            if (source != null)
            {
                ScrollRight(1);
                e.Handled = false;
            }
        }

        private void OnScrollDownCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject source = sender as DependencyObject;

            if (source != null)
            {
                ScrollDown(1);
                e.Handled = false;
            }
        }

        private void OnScrollUpCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DependencyObject source = sender as DependencyObject;

            if (source != null)
            {
                ScrollUp(1);
                e.Handled = false;
            }
        }

        #endregion
    }
}
