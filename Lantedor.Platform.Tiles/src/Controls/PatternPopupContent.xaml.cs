/*
 * Shows a pop-up for picking the tile pattern of a tile layout, built from the global
 * TilePattern.Patterns list. Load renders a 50×50 preview per pattern on a background STA thread,
 * then hands off to the UI dispatcher. OnPatternsLoaded then builds one buttons panel per category
 * plus a favorites panel of non-extended patterns, and syncs the dimmed selected button with
 * Layout.Pattern. A pattern button click writes the pattern to the layout and raises CloseNeeded.
 * ShowExtendedPatterns toggles between the favorites panel and the category group boxes.
 * Initilalize must supply the workspace before privilege updates or the pattern editor can run.
 */
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Tiles.Designer;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Image = System.Windows.Controls.Image;

namespace Lantedor.Synergis.Tiles.Controls
{
    /// <summary>
    /// Interaction logic for PatternPopup.xaml
    /// </summary>
    public partial class PatternPopupContent
    {
        #region Fields
        /// <summary>
        /// Property of BasicMode
        /// </summary>
        public static readonly System.Windows.DependencyProperty BasicModeProperty = System.Windows.DependencyProperty.Register(nameof(BasicMode), typeof(bool), typeof(PatternPopupContent), new PropertyMetadata(false));

        /// <summary>
        /// Property of IsLoading
        /// </summary>
        private static readonly DependencyPropertyKey IsLoadingPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly(nameof(IsLoading), typeof(bool), typeof(PatternPopupContent), new PropertyMetadata(false));

        /// <summary>
        /// Property for Layout
        /// </summary>
        public static readonly System.Windows.DependencyProperty LayoutProperty = System.Windows.DependencyProperty.Register(nameof(Layout), typeof(ITileLayout), typeof(PatternPopupContent));

        /// <summary>
        /// Property for ShowExtended
        /// </summary>
        public static readonly System.Windows.DependencyProperty ShowExtendedProperty = System.Windows.DependencyProperty.Register(nameof(ShowExtended), typeof(bool), typeof(PatternPopupContent), new PropertyMetadata(true, OnPropertyShowExtendedChanged, OnPropertyShowExtendedCoerceValue));

        /// <summary>
        /// Category group boxes keyed by pattern category, created on demand by GetCategory and
        /// split between the left and right panels by RenderAvailablePatterns.
        /// </summary>
        private readonly Dictionary<string, GroupBox> m_groupBoxes = new Dictionary<string, GroupBox>();

        /// <summary>
        /// Maps each available pattern to the button placed in its category group box;
        /// UpdateSelectionFromPattern and the favorites panel read from it.
        /// </summary>
        private readonly Dictionary<ITilePattern, System.Windows.Controls.Button> m_patternToButton = new Dictionary<ITilePattern, System.Windows.Controls.Button>();

        /// <summary>
        /// Preview images filled on the loader thread by CreateButtonsImages and read on the UI
        /// thread by CreateControl once OnPatternsLoaded has been queued.
        /// </summary>
        private readonly Dictionary<ITilePattern, ImageSource> m_buttonImages = new Dictionary<ITilePattern, ImageSource>();

        private GroupBox m_favoritesGroupBox;

        private StackPanel m_favoriteStackPanel;

        /// <summary>
        /// Starts as the two-tile default pattern and is replaced by any available pattern flagged
        /// Default, the last one added winning; used as the fallback selection and written to the
        /// layout when its pattern has no button.
        /// </summary>
        private ITilePattern m_defaultPattern;

        /// <summary>
        /// Replaces the one-tile default pattern when matching the layout's pattern, see
        /// UpdateSelectionFromPattern.
        /// </summary>
        private ITilePattern m_singlePattern;

        /// <summary>
        /// The button currently shown as selected, marked by opacity 0.35 and restored to 1.0 when
        /// the selection moves.
        /// </summary>
        private System.Windows.Controls.Button m_buttonSelected;
        #endregion

        #region Constructors

        public PatternPopupContent()
        {
            // Set before InitializeComponent so XAML bindings and the ShowExtended coercion
            // already see the compact-mode value.
            BasicMode = FeatureAvailabilityManager.IsSecurityCenterCompact;
            InitializeComponent();

            m_defaultPattern = TilePattern.GetDefaultPattern(2);
            // Passing true lets the loaded patterns correct Layout.Pattern to the default when the
            // layout's pattern has no button.
            Load(true);
        }

        #endregion

        #region Types

        /// <summary>
        /// Raised with null event args after a pattern button is clicked, so the host can close the
        /// pop-up.
        /// </summary>
        public event EventHandler CloseNeeded;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether we are in basic mode, in which case all TilePatternEditor bindings will be disabled.
        /// Required for theme editor integration.
        /// </summary>
        public bool BasicMode
        {
            get => (bool)GetValue(BasicModeProperty);
            set => SetValue(BasicModeProperty, value);
        }

        /// <summary>
        /// Gets whether the patterns are being loaded.
        /// </summary>
        public bool IsLoading
        {
            // Backed by a read-only key, so only this class can change it; Load sets it and
            // OnPatternsLoaded clears it.
            get => (bool)GetValue(IsLoadingPropertyKey.DependencyProperty);
            private set => SetValue(IsLoadingPropertyKey, value);
        }

        /// <summary>
        /// Gets or sets the layout of the tile.
        /// </summary>
        public ITileLayout Layout
        {
            get { return (ITileLayout)GetValue(LayoutProperty); }
            set
            {
                // OnLayoutSet runs only when the value is assigned through this setter; WPF
                // bindings call SetValue directly and skip it.
                SetValue(LayoutProperty, value);
                OnLayoutSet();
            }
        }

        /// <summary>
        /// Gets the proxy used.
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the current workspace.
        /// </summary>
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets or sets if we show the first or extended view.
        /// </summary>
        public bool ShowExtended
        {
            get { return (bool)GetValue(ShowExtendedProperty); }
            set { SetValue(ShowExtendedProperty, value); }
        }
        #endregion

        #region Methods
        public void OnClosed()
        {
            // Restores the view that matches the layout's current pattern (extended or not) for
            // the next time the pop-up opens.
            var layoutPattern = Layout?.Pattern;

            if (layoutPattern != null)
            {
                ShowExtendedPatterns(layoutPattern.Extended);
            }
                                
        }
        /// <summary>
        /// Expects a workspace that also implements the Epsilon IWorkspace interface, since the
        /// cast throws otherwise. Subscribes to the proxy's log-on and log-off events so the
        /// pattern editor button follows the user's privileges.
        /// </summary>
        public void Initilalize(Lantedor.Workspace.IWorkspace workspace)
        {
            Workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
            Proxy = Workspace.Proxy;
            ((ITodoRemoveFromProxy)Proxy).LoggedOn += OnProxyLoggedOn;
            ((ITodoRemoveFromProxy)Proxy).LoggedOff += OnProxyLoggedOff;


        }
        private void Load(bool shouldReloadCurrentPattern)
        {
            // A second call while a load is running is ignored; IsLoading is cleared only by
            // OnPatternsLoaded.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;

            var loadingThread = new System.Threading.Thread(
                delegate ()
                {
                    try
                    {
                        // Preview creation runs off the UI thread; only the finished images are
                        // shared, and all controls are built later on the dispatcher.
                        CreateButtonsImages();

                        System.Action uiWorker = () => OnPatternsLoaded(shouldReloadCurrentPattern);
                        // Queues the UI work on the control's own dispatcher. If preview creation
                        // throws, the error is traced and OnPatternsLoaded is not queued.
                        Dispatcher.BeginInvoke(uiWorker);
                    }
                    catch (Exception e)
                    {
                        ((Lantedor.Workspace.IWorkspace)Workspace)?.Services.Get<IDiagnosticService>()?.Trace("Error happened while loading patterns", e);
                    }
                    // Shuts down any dispatcher the work on this thread caused to exist, so the
                    // thread's message loop does not outlive the load.
                    var currentDispatcher = Dispatcher.CurrentDispatcher;
                    currentDispatcher?.InvokeShutdown();
                });

            // WPF objects such as the preview images can only be created on an STA thread;
            // IsBackground keeps this thread from blocking process exit.
            loadingThread.SetApartmentState(System.Threading.ApartmentState.STA);
            loadingThread.IsBackground = true;
            loadingThread.Name = "PatternsWithPreviews loader";
            loadingThread.Start();
        }

        private void AddControlForPattern(ITilePattern pattern)
        {
            // The button goes inside a Viewbox with Stretch.Fill capped at 50×50, so every pattern
            // occupies the same square regardless of its preview size.
            var button = CreateControl(pattern);

            var buttonViewport = new Viewbox
            {
                StretchDirection = StretchDirection.Both,
                Stretch = Stretch.Fill,
                MaxWidth = 50,
                MaxHeight = 50,
                Child = button
            };

            GetCategory(pattern).Children.Add(buttonViewport);

            // A pattern flagged Default becomes both the initial selected button and the fallback
            // pattern.
            if (pattern.Default)
            {
                m_buttonSelected = button;
                m_defaultPattern = pattern;
            }

            m_patternToButton[pattern] = button;
        }

        private void CreateButtonsImages()
        {
            // Cleared first because a reload after the pattern editor closes regenerates every
            // preview. Dictionary.Add throws on a pattern that appears twice, and that exception
            // is caught and traced by Load.
            m_buttonImages.Clear();

            var patterns = TilePattern.Patterns;
            if (patterns == null)
            {
                return;
            }

            foreach (var value in patterns)
            {
                var image = TilePattern.CreatePreview(value, new System.Windows.Size(50, 50));
                m_buttonImages.Add(value, image);
            }
        }

        /// <summary>
        /// Creates a button for the given pattern.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        private System.Windows.Controls.Button CreateControl(ITilePattern pattern)
        {
            // The grid stacks the preview image, when one exists, with a label that shows the
            // pattern itself as its content on top of it.
            var grid = new Grid();

            if (m_buttonImages.TryGetValue(pattern, out var imgSrc))
            {
                var img = new Image
                {
                    Source = imgSrc,
                    Height = 50,
                    Width = 50
                };
                grid.Children.Add(img);
            }

            var label = new Label
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = Application.Current.Resources["ForegroundBrush"] as SolidColorBrush,
                FontWeight = FontWeights.Bold,
                FontSize = 24,
                Content = pattern
            };

            var labelViewport = new Viewbox
            {
                StretchDirection = StretchDirection.Both,
                Stretch = Stretch.Uniform,
                MaxWidth = 50,
                MaxHeight = 50,
                Child = label
            };

            grid.Children.Add(labelViewport);

            // Tag carries the pattern so OnButtonPopupPatternClick can recover it from the sender.
            var button = new System.Windows.Controls.Button
            {
                Content = grid,
                Padding = new Thickness(8),
                Tag = pattern,
                Style = (Style)FindResource("FlatButton"),
                HorizontalAlignment = HorizontalAlignment.Center
            };

            button.Click += OnButtonPopupPatternClick;

            return button;
        }

        /// <summary>
        /// Finds the tile pattern that is actually a single tile layout.
        /// </summary>
        /// <returns>The pattern where the row and the columns are set to one.</returns>
        private static ITilePattern FindSingleTilePattern()
        {
            // Returns the first 1×1 pattern in the list. If the list is null or has none, falls
            // back to the one-tile default pattern.
            var patterns = TilePattern.Patterns;
            if (patterns != null)
            {
                foreach (var pattern in patterns)
                {
                    if (pattern.Columns == 1 && pattern.Rows == 1)
                    {
                        return pattern;
                    }
                }
            }

            return TilePattern.GetDefaultPattern(1);
        }

        /// <summary>
        /// Gets the category stack panel where we can add the pattern item.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>The stack panel.</returns>
        private StackPanel GetCategory(ITilePattern pattern)
        {
            // A group box is created the first time a category is seen. Its Tag records the
            // Extended flag of that first pattern.
            if (!m_groupBoxes.ContainsKey(pattern.Category))
            {
                string header = string.Empty;

                // Only concrete TilePattern instances can supply category text; any other
                // ITilePattern gets an empty header.
                TilePattern tilePattern = pattern as TilePattern;

                if (tilePattern != null)
                {
                    header = tilePattern.GetCategoryText();
                }

                var groupBox = new GroupBox
                {
                    Header = header,
                    Margin = new Thickness(4),
                    Tag = pattern.Extended,
                    MaxWidth = 400
                };

                var stackPanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Margin = new Thickness(5)
                };

                ScrollViewer scroller = new ScrollViewer();
                scroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                scroller.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                scroller.Content = stackPanel;

                groupBox.Content = scroller;

                m_groupBoxes.Add(pattern.Category, groupBox);
            }

            // Walks GroupBox → ScrollViewer → StackPanel, matching the structure built above.
            return (m_groupBoxes[pattern.Category].Content as ScrollViewer).Content as StackPanel;
        }

        /// <summary>
        /// Initializes the tile patterns.
        /// </summary>
        private void InitializePopupWithPatterns()
        {
            var patterns = TilePattern.Patterns;
            if (patterns != null)
            {
                foreach (var pattern in patterns)
                {
                    // Unavailable patterns get no button, so UpdateSelectionFromPattern treats
                    // them like unknown patterns and falls back to the default.
                    if (!pattern.IsAvailable)
                    {
                        continue;
                    }

                    AddControlForPattern(pattern);
                }

                m_singlePattern = FindSingleTilePattern();
            }

            RenderAvailablePatterns();
            // The pop-up always opens on the favorites view after a load; OnPatternsLoaded may
            // switch it to the extended view through UpdateSelectionFromPattern.
            ShowExtendedPatterns(false);
        }

        /// <summary>
        /// Shows the pattern that is not extended.
        /// </summary>
        private void RenderAvailablePatterns()
        {
            // The favorites panel is built only once per load, since the pattern editor path
            // resets it to null before reloading.
            if (m_favoriteStackPanel == null)
            {
                var stackPanel = new StackPanel
                {
                    Orientation = Orientation.Horizontal,
                    Margin = new Thickness(5)
                };

                m_favoriteStackPanel = new StackPanel();
                m_favoriteStackPanel.MaxWidth = 400;

                ScrollViewer scroller = new ScrollViewer();
                scroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                scroller.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                scroller.Content = stackPanel;

                m_favoriteStackPanel.Children.Add(scroller);

                if (m_patternToButton.Keys.Count > 0)
                {
                    foreach (var pattern in m_patternToButton.Keys)
                    {
                        if (pattern.Extended)
                        {
                            continue;
                        }

                        // These are new buttons from CreateControl, separate from the instances
                        // stored in m_patternToButton.
                        stackPanel.Children.Add(CreateControl(pattern));
                    }
                }
                else
                {
                    // With no available patterns, a localized info label takes the place of the
                    // buttons.
                    var infoLabel = new Label
                    {
                        Content = TLanguage.GetString(10318),
                        Foreground = Application.Current.Resources["ForegroundBrush"] as SolidColorBrush,
                        FontSize = 16
                    };

                    stackPanel.Children.Add(infoLabel);
                }
            }

            var count = 0;
            var nbChildren = m_groupBoxes.Count;
            foreach (var group in m_groupBoxes)
            {
                var item = group.Value;

                // Puts the first half of the groups, rounded up, on the left. For 5 groups the
                // divisor is (5+1)/2 = 3, so counts 0–2 go left and 3–4 go right. With no groups
                // the loop never runs, so the divisor is never zero.
                if (count / ((nbChildren + 1) / 2) == 0)
                {
                    m_panelLeft.Children.Add(item);
                }
                else
                {
                    m_panelRight.Children.Add(item);
                }

                count++;
            }

            // Added last, so the favorites panel sits below the left-hand group boxes.
            m_panelLeft.Children.Add(m_favoriteStackPanel);
        }

        /// <summary>
        /// Resets the opacity of the selected button.
        /// </summary>
        private void ResetCurrentPatternSelection()
        {
            if (m_buttonSelected != null)
            {
                m_buttonSelected.Opacity = 1.0;
            }
        }

        /// <summary>
        /// Shows the extended patterns.
        /// </summary>
        /// <param name="extended">If true show the extended patterns.</param>
        private void ShowExtendedPatterns(bool extended)
        {
            // ShowExtended is coerced to false in BasicMode, and its change callback also sets the
            // favorites visibility. Expects m_favoriteStackPanel to have been built by
            // RenderAvailablePatterns.
            ShowExtended = extended;

            m_favoriteStackPanel.Visibility = extended ? Visibility.Collapsed : Visibility.Visible;

            foreach (var category in m_groupBoxes)
            {
                var item = category.Value;

                if (!Equals(item, m_favoritesGroupBox))
                {
                    // Category group boxes show only in the extended view. A box equal to
                    // m_favoritesGroupBox gets the opposite visibility.
                    item.Visibility = extended ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    item.Visibility = extended ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        private void UpdatePrivileges()
        {
            m_buttonShowPatternEditor.IsEnabled = Workspace.Privileges.HasPrivilege(Privilege.EditTilePattern);
        }

        /// <summary>
        /// Returns true when the layout's pattern has its own button, and false when Layout is null
        /// or the selection fell back to the default pattern. OnPatternsLoaded uses false to
        /// rewrite Layout.Pattern.
        /// </summary>
        private bool UpdateSelectionFromPattern()
        {
            if (Layout == null)
            {
                return false;
            }

            var pattern = Layout.Pattern;

            //Note: If we're dealing with a single-tile layout,
            //we need to grab the more-specific "single pattern" instead
            //of the layout's pattern, since the layout's pattern points
            //to a 2x2 pattern for single tile layouts. By doing this,
            //we avoid modifying layout.Pattern when selecting patterns.
            if (pattern == TilePattern.GetDefaultPattern(1))
            {
                pattern = m_singlePattern;
            }

            ResetCurrentPatternSelection();

            foreach (var key in m_patternToButton.Keys)
            {
                if (key.Equals(pattern))
                {
                    return true;
                }
            }

            // Falls back to the default pattern's button as the visible selection when the
            // layout's pattern has none.
            if (m_defaultPattern != null && m_patternToButton.TryGetValue(m_defaultPattern, out var btn))
            {
                m_buttonSelected = btn;
            }

            var value = false;
            SetSelectedButtonOpacity();
            // Opens the extended view when the unmatched pattern is itself an extended one.
            ShowExtendedPatterns(pattern.Extended);

            return value;
        }

        private void SetSelectedButtonOpacity()
        {
            if (m_buttonSelected != null)
            {
                m_buttonSelected.Opacity = 0.35;
            }
        }

        private void OnLayoutSet()
        {
            // While a load is running the panels do not exist yet. OnPatternsLoaded syncs the
            // selection once they are built.
            if (IsLoading)
            {
                return;
            }

            UpdateSelectionFromPattern();
        }

        private bool OnShowExtendedCoerceValue(bool baseValue)
        {
            // Compact mode never shows the extended view, whatever value is requested.
            if (BasicMode)
            {
                return false;
            }

            return baseValue;
        }

        private void OnShowExtendedChanged()
        {
            m_favoriteStackPanel.Visibility = ShowExtended ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Static coercion callback required by the dependency property registration; forwards to
        /// the instance when the value is a bool.
        /// </summary>
        private static object OnPropertyShowExtendedCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is PatternPopupContent ctl && baseValue is bool newValue)
            {
                return ctl.OnShowExtendedCoerceValue(newValue);
            }

            return baseValue;
        }

        private static void OnPropertyShowExtendedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PatternPopupContent ctl)
            {
                ctl.OnShowExtendedChanged();
            }
        }

        /// <summary>
        /// Runs on the UI thread after the previews exist, then builds all controls.
        /// </summary>
        private void OnPatternsLoaded(bool shouldReloadCurrentPattern)
        {
            InitializePopupWithPatterns();

            // Only runs when some available pattern was flagged Default, since m_buttonSelected is
            // otherwise still null here.
            if (m_buttonSelected != null && Layout != null)
            {
                ResetCurrentPatternSelection();

                // With shouldReloadCurrentPattern false (after the editor), the layout's pattern
                // is left as is even if it no longer has a button.
                if (shouldReloadCurrentPattern && !UpdateSelectionFromPattern())
                {
                    Layout.Pattern = m_defaultPattern;
                }
            }

            IsLoading = false;
        }

        /// <summary>
        /// Handles the click event of the <see cref="System.Windows.Controls.Button"/> object.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonPopupPatternClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is System.Windows.Controls.Button button))
            {
                return;
            }

            if (!(button.Tag is ITilePattern pattern))
            {
                return;
            }

            if (Layout != null)
            {
                // Reassigning the same pattern would not re-run the layout, so PerformLayout is
                // called explicitly instead.
                if (Layout.Pattern != pattern)
                {
                    Layout.Pattern = pattern;
                }
                else
                {
                    Layout.PerformLayout();
                }
            }

            ResetCurrentPatternSelection();
            m_buttonSelected = button;
            SetSelectedButtonOpacity();

            CloseNeeded?.Invoke(this, null);
        }

        private void OnButtonShowMoreClick(object sender, RoutedEventArgs e)
        {
            ShowExtendedPatterns(true);
            // Marked handled so the click does not bubble to parent handlers, such as one that
            // closes the pop-up.
            e.Handled = true;
        }

        private void OnButtonShowPatternEditorClick(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the editor closes. All built controls and maps are then
            // discarded so Load rebuilds them from the edited pattern list.
            using (TilesPatternEditorDlg dlg = new TilesPatternEditorDlg())
            {
                dlg.Owner = ((Lantedor.Workspace.IWorkspace)Workspace).ActiveMonitor.Window;
                dlg.Initialize(Workspace);
                dlg.ShowDialog();

                m_groupBoxes.Clear();
                m_panelLeft.Children.Clear();
                m_panelRight.Children.Clear();
                m_patternToButton.Clear();
                m_favoritesGroupBox = null;
                m_favoriteStackPanel = null;

                // Passes false so the layout keeps its pattern even if the editor removed it.
                Load(false);
            }
        }

        /// <summary>
        /// Privileges can change with the logged-on user, so the editor button is re-evaluated on
        /// both log-on and log-off.
        /// </summary>
        private void OnProxyLoggedOn(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs e)
        {
            UpdatePrivileges();
        }

        private void OnProxyLoggedOff(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs e)
        {
            UpdatePrivileges();
        }
        #endregion
    }
}
