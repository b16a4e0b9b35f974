namespace Lantedor.Platform.Windows.Controls.Search
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Themes;

    /// <summary>
    /// Component that allow to make research
    /// </summary>
    [Localizable(false)]
    public partial class SearchBox : IDisposable
    {
        #region Dependency Property

        /// <summary>Identifies the OpenWidth dependency property</summary>
        public static readonly DependencyProperty OpenWidthProperty =
            DependencyProperty.Register("OpenWidth", typeof(double), typeof(SearchBox), new UIPropertyMetadata(250d));

        #endregion

        #region Fields

        /// <summary>
        /// The workspace between platform dll and synergis workspace
        /// </summary>
        private IWorkspace m_workspace;

        /// <summary>
        /// Animation for open/close of the search box
        /// </summary>
        private readonly DoubleAnimation m_textBoxAnimation;

        /// <summary>
        /// Timer that delays the search while the text is being typed
        /// </summary>
        private readonly DispatcherTimer m_queryTimer;

        /// <summary>
        /// Indicates if the search text has changed, prevents spamming search events
        /// </summary>
        private bool m_hasChanged;

        #endregion

        #region Events

        /// <summary>
        /// Called when search result should be cleared
        /// </summary>
        public event EventHandler Clear;

        /// <summary>
        /// Called when a search should be done
        /// </summary>
        public event EventHandler Search;

        #endregion

        #region Properties

        /// <summary>
        /// Get or sets the width of the box when opened
        /// </summary>
        public double OpenWidth
        {
            get
            {
                return (double)GetValue(OpenWidthProperty);
            }
            set
            {
                SetValue(OpenWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get { return m_textBox.Text; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchBox"/> class.
        /// </summary>
        public SearchBox()
        {
            InitializeComponent();

            // Default text box transition: enter and exit on the left
            Transition.SetEntrance(m_textBox, EntranceTransitionType.Left);
            Transition.SetExit(m_textBox, ExitTransitionType.Left);
            Transition.SetEntranceCompleted(m_textBox, OnTextBoxEntranceCompleted);
            Transition.SetExitCompleted(m_textBox, OnTextBoxExitCompleted);

            // Each key press calls Start, which restarts the 500 ms interval, so the search runs
            // only once typing has paused for half a second.
            m_queryTimer = new DispatcherTimer(
                                            TimeSpan.FromMilliseconds(500),
                                            DispatcherPriority.Background,
                                            OnQueryTimerTick,
                                            Dispatcher);
            // Stopped at once so no search fires until a key changes the text.
            m_queryTimer.Stop();

            // The open width is read once here; later changes to OpenWidth are applied in
            // OnTextBoxEntranceCompleted, which sets To again.
            m_textBoxAnimation = new DoubleAnimation(OpenWidth, TimeSpan.FromMilliseconds(200))
            {
                EasingFunction = new PowerEase { EasingMode = EasingMode.EaseInOut }
            };
            SubscribeAnimation();
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            m_workspace = (IWorkspace)workspace;
        }

        /// <summary>
        /// Called when search shouldn't be active anymore.
        /// </summary>
        public void CloseSearch()
        {
            OnClear();
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Subscribes to animation event.
        /// </summary>
        void SubscribeAnimation()
        {
            if (m_textBoxAnimation != null)
            {
                m_textBoxAnimation.Completed += OnTextBoxAnimationCompleted;
            }
        }

        /// <summary>
        /// Unsubscribes to animation event.
        /// </summary>
        void UnsubscribeAnimation()
        {
            if (m_textBoxAnimation != null)
            {
                m_textBoxAnimation.Completed -= OnTextBoxAnimationCompleted;
            }
        }

        /// <summary>
        /// Called when search result should be cleared.
        /// </summary>
        void OnClear()
        {
            m_queryTimer.Stop();
            ResetEntranceAndExit();

            // Shrinking to the button width is what OnTextBoxAnimationCompleted uses to know that
            // the box should be hidden.
            m_textBoxAnimation.To = m_button.Width;
            m_textBox.Text = string.Empty;
            m_textBox.BeginAnimation(WidthProperty, m_textBoxAnimation);

            // Clear is raised only if the text changed since the last clear, so closing an unused
            // box stays silent.
            if (m_hasChanged && Clear != null)
            {
                Clear(this, EventArgs.Empty);
            }

            m_hasChanged = false;
        }

        /// <summary>
        /// Called when a search should be done.
        /// </summary>
        void OnSearch()
        {
            ResetEntranceAndExit();

            m_textBox.Visibility = Visibility.Visible;
            m_button.Visibility = Visibility.Collapsed;
            m_clearButton.Visibility = Visibility.Visible;
            // The bottom margin of -500 is set while open and set back to 0 in
            // OnTextBoxExitCompleted.
            Margin = new Thickness(Margin.Left, Margin.Top, 0, -500);

            Keyboard.Focus(m_textBox);

            // Pressing Return or clicking the search button with unchanged text only opens and
            // focuses the box; m_hasChanged stays set after a search, so later searches fire again
            // until the next clear.
            if (m_hasChanged && Search != null)
            {
                Search(this, EventArgs.Empty);
            }
        }

        void ResetEntranceAndExit()
        {
            if (m_textBox != null)
            {
                // Setting None and then Left again resets the transitions so the next show or hide
                // plays them again.
                Transition.SetEntrance(m_textBox, EntranceTransitionType.None);
                Transition.SetExit(m_textBox, ExitTransitionType.None);
                Transition.SetEntrance(m_textBox, EntranceTransitionType.Left);
                Transition.SetExit(m_textBox, ExitTransitionType.Left);
            }
        }

        /// <summary>
        /// Called when button search is pressed.
        /// </summary>
        void OnButtonSearchClick(object sender, RoutedEventArgs e)
        {
            OnSearch();
        }

        /// <summary>
        /// Called when button clear is pressed.
        /// </summary>
        void OnButtonClearClick(object sender, RoutedEventArgs e)
        {
            OnClear();
        }

        /// <summary>
        /// Called when the animation for textbox appearance is complete.
        /// </summary>
        void OnTextBoxEntranceCompleted(object sender, EventArgs eventArgs)
        {
            m_textBoxAnimation.To = OpenWidth;
            m_textBox.BeginAnimation(WidthProperty, m_textBoxAnimation);
        }

        /// <summary>
        /// Called when the animation for textbox disappearance is complete.
        /// </summary>
        void OnTextBoxExitCompleted(object sender, EventArgs eventArgs)
        {
            m_button.Visibility = Visibility.Visible;
            m_clearButton.Visibility = Visibility.Collapsed;
            Margin = new Thickness(Margin.Left, Margin.Top, 0, 0);
        }

        /// <summary>
        /// Called when the animation width is complete
        /// </summary>
        void OnTextBoxAnimationCompleted(object sender, EventArgs eventArgs)
        {
            // There is a bug in Prism where it restore all size change to initial value when hiding and showing the docking,
            // so we cheat to set hidden when the size is restored to initial value.
            if (m_textBoxAnimation.To.Equals(m_button.Width))
            {
                m_textBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Event called when a key is pressed while writing inside the textbox
        /// </summary>
        void OnTextBoxTextChanged(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The first Escape clears the text; the second, on an empty box, closes it.
                // Clearing the text here does not start a search.
                if (m_textBox.Text != string.Empty)
                {
                    m_textBox.Text = string.Empty;
                }
                else
                {
                    OnClear();
                }
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Return)
            {
                OnSearch();
                e.Handled = true;
                return;
            }

            // Ignore the following keys that don't change the text: left control, right control
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                return;
            }

            m_hasChanged = true;
            m_queryTimer.Start();
        }

        /// <summary>
        /// Event called when the textbox loses focus; the search box stays open
        /// </summary>
        void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Called when the query timer tick.
        /// </summary>
        void OnQueryTimerTick(object sender, EventArgs eventArgs)
        {
            // Stop timer, it will be restarted when the text has changed again.
            m_queryTimer.Stop();

            OnSearch();
        }

        /// <summary>
        /// Perform cleanup when the object is no longer in use.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeAnimation();
        }

        #endregion
    }
}
