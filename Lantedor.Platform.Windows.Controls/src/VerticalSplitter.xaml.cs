using Lantedor.Sentinel.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SmallImage = Lantedor.Sentinel.Common.Enumerations.Images.SmallImage;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VerticalSplitter.xaml
    /// </summary>
    public partial class VerticalSplitter
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="CollapsedSideHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CollapsedSideHeaderProperty =
            DependencyProperty.Register(
                nameof(CollapsedSideHeader),
                typeof(string),
                typeof(VerticalSplitter),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the <see cref="CollapsedSide"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CollapsedSideProperty =
            DependencyProperty.Register(
                nameof(CollapsedSide),
                typeof(CollapsedSides),
                typeof(VerticalSplitter),
                new PropertyMetadata(CollapsedSides.Left, OnPropertyCollapsedSideChanged));

        /// <summary>
        /// Identifies the <see cref="DefaultCollapsedSideWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultCollapsedSideWidthProperty =
            DependencyProperty.Register(
                nameof(DefaultCollapsedSideWidth),
                typeof(int),
                typeof(VerticalSplitter),
                new PropertyMetadata(250, OnPropertyDefaultCollapsedSideWidthChanged));

        /// <summary>
        /// Identifies the <see cref="IsCollapsed"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register(
                nameof(IsCollapsed),
                typeof(bool),
                typeof(VerticalSplitter),
                new PropertyMetadata(false, OnPropertyIsCollapsedChanged));

        /// <summary>
        /// Identifies the <see cref="IsGridSplitterVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsGridSplitterVisibleProperty =
            DependencyProperty.Register(
                nameof(IsGridSplitterVisible),
                typeof(bool),
                typeof(VerticalSplitter),
                new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="IsLeftControlVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsLeftControlVisibleProperty =
            DependencyProperty.Register(
                nameof(IsLeftControlVisible),
                typeof(bool),
                typeof(VerticalSplitter),
                new PropertyMetadata(true, OnPropertyIsLeftControlVisibleChanged));

        /// <summary>
        /// Identifies the <see cref="IsRightControlVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsRightControlVisibleProperty =
            DependencyProperty.Register(
                nameof(IsRightControlVisible),
                typeof(bool),
                typeof(VerticalSplitter),
                new PropertyMetadata(true, OnPropertyIsRightControlVisibleChanged));

        /// <summary>
        /// Identifies the <see cref="LeftControl"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftControlProperty =
            DependencyProperty.Register(
                nameof(LeftControl),
                typeof(UIElement),
                typeof(VerticalSplitter));

        /// <summary>
        /// Identifies the <see cref="PanesMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PanesMarginProperty =
            DependencyProperty.Register(
                nameof(PanesMargin),
                typeof(Thickness),
                typeof(VerticalSplitter),
                new UIPropertyMetadata(new Thickness(4, 4, 4, 4)));

        /// <summary>
        /// Identifies the <see cref="RightControl"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RightControlProperty =
            DependencyProperty.Register(
                nameof(RightControl),
                typeof(UIElement),
                typeof(VerticalSplitter));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VerticalSplitter"/> class.
        /// </summary>
        public VerticalSplitter()
        {
            InitializeComponent();

            // Applies the default CollapsedSide layout once the named columns and dock panels
            // exist. The property-changed callback does not fire for a default value, so without
            // this call the columns would keep their XAML sizes.
            SetCollapsedSide();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the collapsed side header.
        /// </summary>
        /// <value>The collapsed side header.</value>
        public string CollapsedSideHeader
        {
            get => (string)GetValue(CollapsedSideHeaderProperty);
            set => SetValue(CollapsedSideHeaderProperty, value);
        }

        /// <summary>
        /// Gets or sets the collapsed side.
        /// </summary>
        /// <value>The collapsed side.</value>
        public CollapsedSides CollapsedSide
        {
            get => (CollapsedSides)GetValue(CollapsedSideProperty);
            set => SetValue(CollapsedSideProperty, value);
        }

        /// <summary>
        /// Gets or sets the default collapsed side width.
        /// </summary>
        /// <value>The default collapsed side width.</value>
        public int DefaultCollapsedSideWidth
        {
            get => (int)GetValue(DefaultCollapsedSideWidthProperty);
            set => SetValue(DefaultCollapsedSideWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is collapsed.
        /// </summary>
        /// <value>The is collapsed.</value>
        public bool IsCollapsed
        {
            get => (bool)GetValue(IsCollapsedProperty);
            set => SetValue(IsCollapsedProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display GridSplitter.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the GridSplitter is visible, <see langword="false"/> otherwise.
        /// </value>
        public bool IsGridSplitterVisible
        {
            get => (bool)GetValue(IsGridSplitterVisibleProperty);
            set => SetValue(IsGridSplitterVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display left control.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the left control is visible, <see langword="false"/> otherwise.
        /// </value>
        public bool IsLeftControlVisible
        {
            get => (bool)GetValue(IsLeftControlVisibleProperty);
            set => SetValue(IsLeftControlVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display right control.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the right control is visible, <see langword="false"/> otherwise.
        /// </value>
        public bool IsRightControlVisible
        {
            get => (bool)GetValue(IsRightControlVisibleProperty);
            set => SetValue(IsRightControlVisibleProperty, value);
        }

        /// <summary>
        /// Gets or sets the left control.
        /// </summary>
        /// <value>The left control.</value>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public UIElement LeftControl
        {
            get => (UIElement)GetValue(LeftControlProperty);
            set => SetValue(LeftControlProperty, value);
        }

        /// <summary>
        /// Gets or sets the panes margin.
        /// </summary>
        /// <value>The panes margin.</value>
        public Thickness PanesMargin
        {
            get => (Thickness)GetValue(PanesMarginProperty);
            set => SetValue(PanesMarginProperty, value);
        }

        /// <summary>
        /// Gets or sets the right control.
        /// </summary>
        /// <value>The right control.</value>
        [System.ComponentModel.Bindable(true)]
        public UIElement RightControl
        {
            get => (UIElement)GetValue(RightControlProperty);
            set => SetValue(RightControlProperty, value);
        }

        /// <summary>
        /// Gets or sets the length of the collapsed side.
        /// </summary>
        /// <value>The length of the collapsed side.</value>
        private GridLength FormerCollapsedSideLength { get; set; }

        /// <summary>
        /// Gets or sets the minimum width of the left pane.
        /// </summary>
        /// <value>The minimum width of the left pane.</value>
        private double LeftMinWidth { get; set; }

        /// <summary>
        /// Obtains the column width when it's collapsed.
        /// </summary>
        private readonly GridLength CollapsedColumnWidth = new GridLength(25d);
        #endregion

        #region Property Changed... (events)
        /// <summary>
        /// Called when [property is collapsed property changed].
        /// </summary>
        /// <param name="d">The <see cref="System.Windows.DependencyObject"/> instance the property belongs to.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private static void OnPropertyCollapsedSideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Registered callbacks receive the owner as a DependencyObject, so the cast recovers
            // the instance before forwarding.
            if (d is VerticalSplitter splitter)
            {
                splitter.SetCollapsedSide();
            }
        }

        /// <summary>
        /// Called when [property default collapsed side width changed].
        /// </summary>
        /// <param name="d">The <see cref="System.Windows.DependencyObject"/> instance the property belongs to.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private static void OnPropertyDefaultCollapsedSideWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VerticalSplitter splitter)
            {
                // A new default width is applied by rebuilding the whole side layout, which also
                // resets any width the user dragged with the splitter.
                splitter.CollapsedSideWidthChanged();
            }
        }

        /// <summary>
        /// Called when [property is collapsed changed].
        /// </summary>
        /// <param name="d">The <see cref="System.Windows.DependencyObject"/> instance the property belongs to.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private static void OnPropertyIsCollapsedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VerticalSplitter splitter)
            {
                splitter.OnIsCollapsedChanged();
            }
        }

        /// <summary>
        /// Called when [property is left control visible changed].
        /// </summary>
        /// <param name="d">The <see cref="System.Windows.DependencyObject"/> instance the property belongs to.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private static void OnPropertyIsLeftControlVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VerticalSplitter splitter)
            {
                // Column width is handled first. The minimum width below then uses the current
                // IsCollapsed state to choose between the 25-pixel strip and the stored left
                // minimum.
                splitter.ToggleControlVisible(splitter._columnLeft, (bool)e.NewValue);
                // A hidden left column gets MinWidth 0, because a nonzero minimum would keep the
                // zero-width column visible.
                splitter.AdjustLeftPaneMinWidth((bool)e.NewValue);
            }
        }

        /// <summary>
        /// Called when [property is right control visible changed].
        /// </summary>
        /// <param name="d">The <see cref="System.Windows.DependencyObject"/> instance the property belongs to.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private static void OnPropertyIsRightControlVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is VerticalSplitter splitter)
            {
                splitter.ToggleControlVisible(splitter._columnRight, (bool)e.NewValue);
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the _dockPanelLeft control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private void OnDockPanelLeftMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicking anywhere in the left pane toggles collapse only when the left side is the
            // collapsible one. Clicks in the other pane do nothing.
            if (CollapsedSide == CollapsedSides.Left)
            {
                ToggleCollapse();
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the _dockPanelRight control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private void OnDockPanelRightMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (CollapsedSide == CollapsedSides.Right)
            {
                ToggleCollapse();
            }
        }

        /// <summary>
        /// Called when [is collapsed changed].
        /// </summary>
        private void OnIsCollapsedChanged()
        {
            // The splitter is hidden while collapsed so the fixed 25-pixel strip cannot be dragged
            // wider.
            IsGridSplitterVisible = !IsCollapsed;

            // Any value other than Left is handled as the right side.
            if (CollapsedSide == CollapsedSides.Left)
            {
                ToggleCollapseLeft();
            }
            else
            {
                ToggleCollapseRight();
            }
        }

        /// <summary>
        /// Called when [toggle button collapse click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "The method is part of the signature and requires the unused parameters.")]
        [SuppressMessage("Style", "IDE0051:Remove unused private members", Justification = "The method is automatically called from .xaml binding.")]
        private void OnToggleButtonCollapseClick(object sender, RoutedEventArgs e)
        {
            ToggleCollapse();
        }
        #endregion

        #region Methods (private)
        /// <summary>
        /// Adjust the Min width of the left pane.
        /// </summary>
        /// <param name="visible">The visibility of the left pane</param>
        private void AdjustLeftPaneMinWidth(bool visible)
        {
            // While collapsed, the floor is the strip width. Otherwise it is the minimum recorded
            // by SetCollapsedSide. For example, with the default of 250, an expanded visible left
            // pane has MinWidth 250, a collapsed one 25, and a hidden one 0.
            var width = IsCollapsed ? CollapsedColumnWidth.Value : LeftMinWidth;
            _columnLeft.MinWidth = visible ? width : 0;
        }

        /// <summary>
        /// Called when [property collapsed side width changed].
        /// </summary>
        private void CollapsedSideWidthChanged()
        {
            SetCollapsedSide();
        }

        /// <summary>
        /// Sets the collapsed side.
        /// </summary>
        private void SetCollapsedSide()
        {
            if (CollapsedSide == CollapsedSides.Left)
            {
                // The collapsible side gets a fixed pixel width, and the other side takes the
                // remaining space as one star.
                _columnLeft.Width = new GridLength(DefaultCollapsedSideWidth);
                // On the left, the default width is also the minimum, so the splitter cannot drag
                // the left pane narrower than its default.
                _columnLeft.MinWidth = _columnLeft.Width.Value;
                // This value is kept so that expanding or re-showing the left pane can restore the
                // minimum after the collapsed strip lowered it to 25.
                LeftMinWidth = _columnLeft.Width.Value;
                _columnRight.Width = new GridLength(1, GridUnitType.Star);
                // FindResource throws if a key is absent, so both style keys must stay defined in
                // the control's resources.
                _dockPanelLeft.Style = (Style)FindResource("HighlightingDockPanelStyle");
                _dockPanelRight.Style = (Style)FindResource("DockPanelStyle");
            }
            else
            {
                _columnRight.Width = new GridLength(DefaultCollapsedSideWidth);
                _columnLeft.Width = new GridLength(1, GridUnitType.Star);
                _dockPanelLeft.Style = (Style)FindResource("DockPanelStyle");
                _dockPanelRight.Style = (Style)FindResource("HighlightingDockPanelStyle");
            }

            if (IsCollapsed)
            {
                // The widths above are the expanded layout, so both sides are shown expanded and
                // the collapsed state is then applied again to the current collapsible side.
                ResetCollapsedVisuals();
                OnIsCollapsedChanged();
            }
        }

        /// <summary>
        /// Shows the expanded headers and content of both sides.
        /// </summary>
        private void ResetCollapsedVisuals()
        {
            if (LeftControl != null)
            {
                LeftControl.Visibility = System.Windows.Visibility.Visible;
            }

            if (RightControl != null)
            {
                RightControl.Visibility = System.Windows.Visibility.Visible;
            }

            _titleLeft.Visibility = System.Windows.Visibility.Visible;
            _HeaderLeftBorder.Visibility = System.Windows.Visibility.Visible;
            _HeaderLeftGlass.Visibility = System.Windows.Visibility.Visible;
            _titleLeftCollapsed.Visibility = System.Windows.Visibility.Collapsed;
            _dockPanelLeft.Margin = new Thickness(4);
            _imageButtonLeft.Source = (ImageSource)ImageProvider.GetImageSource(SmallImage.SmallImage382);
            _titleRight.Visibility = System.Windows.Visibility.Visible;
            _HeaderRightBorder.Visibility = System.Windows.Visibility.Visible;
            _HeaderRightGlass.Visibility = System.Windows.Visibility.Visible;
            _titleRightCollapsed.Visibility = System.Windows.Visibility.Collapsed;
            _dockPanelRight.Margin = new Thickness(4);
            _imageButtonRight.Source = (ImageSource)ImageProvider.GetImageSource(SmallImage.SmallImage383);
        }

        /// <summary>
        /// Toggles the collapsed state.
        /// </summary>
        private void ToggleCollapse()
        {
            // SetCurrentValue changes the value without replacing a binding or local value set by
            // the owner. Setting it directly would break a two-way binding on IsCollapsed.
            SetCurrentValue(IsCollapsedProperty, !IsCollapsed);
        }

        /// <summary>
        /// Toggles the collapse of the the left side.
        /// </summary>
        private void ToggleCollapseLeft()
        {
            // IsCollapsed already holds the new state here, so this branch builds the collapsed
            // strip.
            if (IsCollapsed)
            {
                if (LeftControl != null)
                {
                    // Both panes are optional. With no content, only the header and column change.
                    LeftControl.Visibility = System.Windows.Visibility.Collapsed;
                }

                _titleLeft.Visibility = System.Windows.Visibility.Collapsed;
                _HeaderLeftBorder.Visibility = System.Windows.Visibility.Collapsed;
                _HeaderLeftGlass.Visibility = System.Windows.Visibility.Collapsed;
                _titleLeftCollapsed.Visibility = System.Windows.Visibility.Visible;
                // Clearing the local margin drops the 4-pixel XAML margin, leaving the whole
                // 25-pixel strip for the rotated title.
                _dockPanelLeft.ClearValue(MarginProperty);

                // The width is saved before it is overwritten, so that expanding restores the
                // user's last width, including one dragged with the splitter. Only one length is
                // stored, and it is shared with the right side and with ToggleControlVisible.
                FormerCollapsedSideLength = _columnLeft.Width;
                _columnLeft.Width = CollapsedColumnWidth;
                // MinWidth is lowered to the strip width. The earlier minimum (250 by default)
                // would otherwise keep the column wider than 25.
                _columnLeft.MinWidth = CollapsedColumnWidth.Value;
                // The button icon is swapped so it reflects the direction of the next toggle. The
                // right side uses the same two images the other way round.
                _imageButtonLeft.Source = (ImageSource)ImageProvider.GetImageSource(SmallImage.SmallImage383);
            }
            else
            {
                if (LeftControl != null)
                {
                    LeftControl.Visibility = System.Windows.Visibility.Visible;
                }

                _titleLeft.Visibility = System.Windows.Visibility.Visible;
                _HeaderLeftBorder.Visibility = System.Windows.Visibility.Visible;
                _HeaderLeftGlass.Visibility = System.Windows.Visibility.Visible;
                _titleLeftCollapsed.Visibility = System.Windows.Visibility.Collapsed;
                // Restores the same 4-pixel margin that the XAML declares.
                _dockPanelLeft.Margin = new Thickness(4);

                // This assumes a matching collapse has stored the width first. Expanding without a
                // prior collapse would apply whatever length was stored last.
                _columnLeft.Width = FormerCollapsedSideLength;
                // The minimum is restored from LeftMinWidth, not from the current width, so the
                // floor stays at the default width.
                _columnLeft.MinWidth = LeftMinWidth;
                _imageButtonLeft.Source = (ImageSource)ImageProvider.GetImageSource(SmallImage.SmallImage382);
            }
        }

        /// <summary>
        /// Toggles the collapse of the the right side.
        /// </summary>
        private void ToggleCollapseRight()
        {
            if (IsCollapsed)
            {
                if (RightControl != null)
                {
                    RightControl.Visibility = System.Windows.Visibility.Collapsed;
                }

                _titleRight.Visibility = System.Windows.Visibility.Collapsed;
                _HeaderRightBorder.Visibility = System.Windows.Visibility.Collapsed;
                _HeaderRightGlass.Visibility = System.Windows.Visibility.Collapsed;
                _titleRightCollapsed.Visibility = System.Windows.Visibility.Visible;
                _dockPanelRight.ClearValue(MarginProperty);

                // Same save-then-shrink order as the left side. Reversing the two lines would
                // store 25 and make the pane unable to expand.
                FormerCollapsedSideLength = _columnRight.Width;
                _columnRight.Width = CollapsedColumnWidth;
                _imageButtonRight.Source = (ImageSource)ImageProvider.GetImageSource(SmallImage.SmallImage382);
            }
            else
            {
                if (RightControl != null)
                {
                    RightControl.Visibility = System.Windows.Visibility.Visible;
                }

                _titleRight.Visibility = System.Windows.Visibility.Visible;
                _HeaderRightBorder.Visibility = System.Windows.Visibility.Visible;
                _HeaderRightGlass.Visibility = System.Windows.Visibility.Visible;
                _titleRightCollapsed.Visibility = System.Windows.Visibility.Collapsed;
                _dockPanelRight.Margin = new Thickness(4);

                _columnRight.Width = FormerCollapsedSideLength;
                _imageButtonRight.Source = (ImageSource)ImageProvider.GetImageSource(SmallImage.SmallImage383);
            }
        }

        /// <summary>
        /// Toggles the control visibility.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="visible">if set to <see langword="true"/> [visible].</param>
        private void ToggleControlVisible(ColumnDefinition column, bool visible)
        {
            if (visible)
            {
                // Showing a pane brings the splitter back only if the collapsible side is not
                // collapsed.
                IsGridSplitterVisible = !IsCollapsed;

                if (column != (CollapsedSide == CollapsedSides.Left ? _columnLeft : _columnRight))
                {
                    // The side that is not collapsible always takes the remaining space.
                    column.Width = new GridLength(1, GridUnitType.Star);
                }
                else if (IsCollapsed)
                {
                    // A collapsed pane that is shown again returns as the 25-pixel strip, not at
                    // its full width.
                    column.Width = CollapsedColumnWidth;
                }
                else
                {
                    // Restores the width saved when the pane was hidden.
                    column.Width = FormerCollapsedSideLength;
                }
            }
            else
            {
                IsGridSplitterVisible = false;

                // A collapsed column only holds the strip width. Saving it would overwrite the
                // expanded width that the collapse stored.
                if (!IsCollapsed)
                {
                    FormerCollapsedSideLength = column.Width;
                }

                // A zero pixel width removes the column from the layout. The pane's content is not
                // otherwise hidden.
                column.Width = new GridLength(0);
            }
        }
        #endregion
    }

}
