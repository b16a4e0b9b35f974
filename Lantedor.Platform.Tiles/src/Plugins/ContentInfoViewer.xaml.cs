/*
 * Drives a WPF tile overlay that shows a title, a main text and image, and left and right side
 * texts, and animates them with five storyboards taken from the control's resources. Whether the
 * side texts and toolbar parts start hidden depends on IsTileViewerExtended and on three flags
 * read from the workspace's Visuals options. Initialize must supply a workspace before auto-hide
 * can take effect, because without one every flag reads false. Placing the control inside a tile
 * binds font sizes and DisplayAutoHideControls to that tile. Changes to that property, to the
 * content, to the extension state or to mouse hover then start, stop or reset the storyboards,
 * with ClearAllAnimations as the common reset.
 */
using Lantedor.Synergis.Common.Interfaces.Export;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;

namespace Lantedor.Synergis.Tiles.Plugins
{
    /// <summary>
    /// Interaction logic for ContentInfoViewer.xaml
    /// </summary>
    public partial class ContentInfoViewer : IContentInfoViewer
    {
        #region Dependency Properties

        /// <summary>
        /// The default is the shared Brushes.Transparent instance, the same one HideToolbar writes
        /// and OnBackgroundChanged tests against by reference.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register(nameof(BackgroundBrush), typeof(Brush), typeof(ContentInfoViewer), new PropertyMetadata(Brushes.Transparent, OnPropertyBackgroundChanged));
        /// <summary>
        /// OnVisualParentChanged binds this to the hosting tile's property of the same name, and
        /// each change re-runs the toolbar show or hide logic.
        /// </summary>
        public static readonly DependencyProperty DisplayAutoHideControlsProperty = DependencyProperty.Register(nameof(DisplayAutoHideControls), typeof(bool), typeof(ContentInfoViewer), new PropertyMetadata(false, OnPropertyDisplayAutoHideControlsChanged));
        /// <summary>
        /// Each change is relayed to listeners through the IsActiveChanged event.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(ContentInfoViewer), new PropertyMetadata(false, OnPropertyIsActiveChanged));
        public static readonly DependencyProperty LeftAdditionalInfoProperty = DependencyProperty.Register(nameof(LeftAdditionalInfo), typeof(string), typeof(ContentInfoViewer));
        public static readonly DependencyProperty MainInfoImageProperty = DependencyProperty.Register(nameof(MainInfoImage), typeof(ImageSource), typeof(ContentInfoViewer), new PropertyMetadata(null));
        public static readonly DependencyProperty MainInfoTextProperty = DependencyProperty.Register(nameof(MainInfoText), typeof(string), typeof(ContentInfoViewer));
        public static readonly DependencyProperty OutboundedAdditionalInformationProperty = DependencyProperty.Register(nameof(OutboundedAdditionalInformation), typeof(FrameworkElement), typeof(ContentInfoViewer));
        public static readonly DependencyProperty RightAdditionalInfoProperty = DependencyProperty.Register(nameof(RightAdditionalInfo), typeof(string), typeof(ContentInfoViewer));
        public static readonly DependencyProperty TitleContentProperty = DependencyProperty.Register(nameof(TitleContent), typeof(DependencyObject), typeof(ContentInfoViewer), new PropertyMetadata(null));

        #endregion


        #region Members

        /// <summary>
        /// The constructor looks these storyboards up by key, and each may be null if the resource
        /// is not a Storyboard, which is why most uses test them first.
        /// </summary>
        private readonly Storyboard m_hideInfoAnimation;
        private readonly Storyboard m_loadedAnimation;
        private readonly Storyboard m_showInfoAnimation;
        private readonly Storyboard m_showToolBarAnimation;
        private readonly Storyboard m_hideToolBarAnimation;

        /// <summary>
        /// This is a plain field rather than a dependency property, so it has no change callback
        /// and no binding support.
        /// </summary>
        private bool m_isTileViewerExtended;

        #endregion


        #region Constructors

        public ContentInfoViewer()
        {
            this.InitializeComponent();

            // Resources are filled by InitializeComponent, so these lookups must come after it;
            // the as casts give null rather than throwing when an entry has the wrong type.
            this.m_hideInfoAnimation = Resources["HideInfoAnimation"] as Storyboard;
            this.m_loadedAnimation = Resources["LoadedAnimation"] as Storyboard;
            this.m_showInfoAnimation = Resources["ShowInfoAnimation"] as Storyboard;
            this.m_showToolBarAnimation = Resources["ShowToolBarAnimation"] as Storyboard;
            this.m_hideToolBarAnimation = Resources["HideToolBarAnimation"] as Storyboard;
        }

        #endregion


        #region Properties

        /// <summary>
        /// The top margin of -24 pulls a side text up out of view; ClearAllAnimations pairs it with
        /// opacity 0 when the viewer is extended.
        /// </summary>
        public Thickness CollapsedMargin => new Thickness(4, -24, 4, 4);

        public Thickness LeftInfoMargin => new Thickness(8, 0, 0, 0);

        public Thickness RightInfoMargin => new Thickness(0, 0, 8, 0);

        public Brush BackgroundBrush
        {
            get => (Brush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public bool IsTileViewerExtended
        {
            get => m_isTileViewerExtended;
            set
            {
                m_isTileViewerExtended = value;
                // This runs on every assignment, even with an unchanged value, so each set stops
                // all storyboards and may restart the loaded animation.
                OnIsTileViewerExtendedChanged();
            }
        }

        /// <summary>
        /// The option is re-read on each access, so a change in the Visuals options is seen the
        /// next time a handler runs. It is false while no workspace has been given, and the cast
        /// assumes the option holds a bool.
        /// </summary>
        private bool IsAutoHideEventsAndAlarms => Workspace != null && (bool)((IDependencyPropertyContainer)Workspace.Options["Visuals"])["AutoHideEventsAndAlarmsTileToolbars"];

        private bool IsAutoHideTileNumber => Workspace != null && (bool)((IDependencyPropertyContainer)Workspace.Options["Visuals"])["AutoHideTileNumber"];

        /// <summary>
        /// This reads the AutoHideTileToolbars key. When it is true together with
        /// IsAutoHideTileNumber the whole grid animates as one; otherwise it only decides whether
        /// the title joins the per-element animations.
        /// </summary>
        private bool IsAutoHideTileName => Workspace != null && (bool)((IDependencyPropertyContainer)Workspace.Options["Visuals"])["AutoHideTileToolbars"];

        public bool DisplayAutoHideControls
        {
            get => (bool)GetValue(DisplayAutoHideControlsProperty);
            set => SetValue(DisplayAutoHideControlsProperty, value);
        }

        public string LeftAdditionalInfo
        {
            get => (string)GetValue(LeftAdditionalInfoProperty);
            set => SetValue(LeftAdditionalInfoProperty, value);
        }

        public ImageSource MainInfoImage
        {
            get => (ImageSource)GetValue(MainInfoImageProperty);
            set => SetValue(MainInfoImageProperty, value);
        }

        public string MainInfoText
        {
            get => (string)GetValue(MainInfoTextProperty);
            set => SetValue(MainInfoTextProperty, value);
        }

        public FrameworkElement OutboundedAdditionalInformation
        {
            get => (FrameworkElement)GetValue(OutboundedAdditionalInformationProperty);
            set => SetValue(OutboundedAdditionalInformationProperty, value);
        }

        public string RightAdditionalInfo
        {
            get => (string)GetValue(RightAdditionalInfoProperty);
            set => SetValue(RightAdditionalInfoProperty, value);
        }

        public DependencyObject TitleContent
        {
            get => (DependencyObject)GetValue(TitleContentProperty);
            set => SetValue(TitleContentProperty, value);
        }
        #endregion


        #region Events

        /// <summary>
        /// OnIsActiveChanged raises this with EventArgs.Empty after IsActive has taken its new
        /// value.
        /// </summary>
        public event EventHandler IsActiveChanged;

        #endregion


        #region Private Methods

        #region Event Handling



        /// <summary>
        /// After the loaded animation ends, the toolbar and side texts collapse only when the
        /// pointer is not over the control, so hovering keeps them visible. This also requires the
        /// viewer to be extended and the events-and-alarms auto-hide option to be on.
        /// </summary>
        private void OnLoadedAnimationCompleted(object sender, EventArgs e)
        {
            if (!IsMouseOver && IsTileViewerExtended && IsAutoHideEventsAndAlarms && m_showToolBarAnimation != null && m_hideToolBarAnimation != null)
            {
                HideToolbar();
                m_hideInfoAnimation.Begin(m_leftAdditionalInfo, true);
                m_hideInfoAnimation.Begin(m_rightAdditionalInfo, true);
            }
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);

            // The tile is looked up again on each parent change, so moving the control to another
            // tile rebinds to that tile and leaving a tile drops the bindings.
            var tile = Tile.RetrieveTileFromVisualTree(this);

            if (tile != null)
            {
                // One binding instance serves all three texts; the converter turns the tile's
                // ActualHeight into a font size so the text scales with the tile.
                var binding = new Binding("ActualHeight");
                binding.Source = tile;
                binding.Converter = new TileHeightToFontSizeConverter();

                m_mainInfo.SetBinding(FontSizeProperty, binding);
                m_leftAdditionalInfo.SetBinding(FontSizeProperty, binding);
                m_rightAdditionalInfo.SetBinding(FontSizeProperty, binding);

                Binding hideTileToolbarsBinding = new Binding(nameof(DisplayAutoHideControls));
                hideTileToolbarsBinding.Source = tile;
                // If the tile's property cannot be resolved, the binding yields true, which shows
                // the toolbar rather than hiding it.
                hideTileToolbarsBinding.FallbackValue = true;

                SetBinding(DisplayAutoHideControlsProperty, hideTileToolbarsBinding);
            }
            else
            {
                // With no tile above, the side texts' font sizes and DisplayAutoHideControls are
                // unbound so they stop following a former tile.
                BindingOperations.ClearBinding(m_leftAdditionalInfo, FontSizeProperty);
                BindingOperations.ClearBinding(m_rightAdditionalInfo, FontSizeProperty);
                BindingOperations.ClearBinding(this, DisplayAutoHideControlsProperty);
            }

            // In auto-hide mode a new placement starts collapsed; otherwise every element is reset
            // to its static state.
            if (IsTileViewerExtended && IsAutoHideEventsAndAlarms && m_showToolBarAnimation != null && m_hideToolBarAnimation != null)
            {
                HideToolbar();
                m_hideInfoAnimation.Begin(m_leftAdditionalInfo, true);
                m_hideInfoAnimation.Begin(m_rightAdditionalInfo, true);
            }
            else
            {
                ClearAllAnimations();
            }
        }


        /// <summary>
        /// Static property callbacks receive the owning object, and the type test forwards the
        /// change to that instance.
        /// </summary>
        private static void OnPropertyBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ContentInfoViewer contentInfoViewer)
            {
                contentInfoViewer.OnBackgroundChanged();
            }
        }

        private static void OnPropertyDisplayAutoHideControlsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ContentInfoViewer contentInfoViewer)
            {
                contentInfoViewer.OnDisplayAutoHideControlsChanged();
            }
        }

        private static void OnPropertyIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ContentInfoViewer contentInfoViewer)
            {
                contentInfoViewer.OnIsActiveChanged();
            }
        }


        private void OnBackgroundChanged()
        {
            // While the grid shows Brushes.Transparent, as HideToolbar leaves it, the new brush is
            // not applied at once. ContentChanged, the show branch or ClearAllAnimations copy
            // BackgroundBrush into the grid later.
            if (m_gridBackgroundBrush.Background != Brushes.Transparent)
            {
                m_gridBackgroundBrush.Background = BackgroundBrush;
            }
        }

        private void OnDisplayAutoHideControlsChanged()
        {
            // The toolbar is animated only when the viewer is extended, the events-and-alarms
            // auto-hide option is on and both toolbar storyboards exist; in every other case all
            // elements are reset.
            if (IsTileViewerExtended && IsAutoHideEventsAndAlarms && m_showToolBarAnimation != null && m_hideToolBarAnimation != null)
            {
                if (DisplayAutoHideControls)
                {
                    // For example, with tile-number auto-hide on and tile-name auto-hide off, the
                    // title is left alone, while the image, main text and additional information
                    // animate and the background is restored.
                    if (IsAutoHideTileNumber && IsAutoHideTileName)
                    {
                        m_showToolBarAnimation.Begin(m_gridBackgroundBrush, true);
                    }
                    else
                    {
                        if (IsAutoHideTileName)
                        {
                            m_showToolBarAnimation.Begin(m_contentTitle, true);
                        }
                        m_showToolBarAnimation.Begin(m_mainInformationImage, true);
                        m_showToolBarAnimation.Begin(m_mainInfo, true);
                        m_showToolBarAnimation.Begin(m_contentAdditionalInformation, true);
                        // This restores the brush that HideToolbar replaced with Transparent.
                        m_gridBackgroundBrush.Background = BackgroundBrush;
                    }
                }
                else
                {
                    // A false value collapses the toolbar parts with the same element choice as
                    // the show branch.
                    HideToolbar();
                }
            }
            else
            {
                ClearAllAnimations();
            }
        }

        private void OnIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnIsTileViewerExtendedChanged()
        {
            // Stopping everything first keeps a running storyboard from holding the side texts'
            // old margin or opacity once the new extension state is applied.
            ClearAllAnimations();

            // The loaded animation is skipped while the pointer is over the control, so side texts
            // revealed by OnMouseEntered are not reset.
            if (m_loadedAnimation != null && !IsMouseOver && IsTileViewerExtended)
            {
                m_loadedAnimation.Begin(m_leftAdditionalInfo, true);
                m_loadedAnimation.Begin(m_rightAdditionalInfo, true);
            }
        }


        private void OnMouseEntered(object sender, MouseEventArgs e)
        {
            if (!IsTileViewerExtended)
            {
                return;
            }

            // Begin is called with isControllable true so that a later Stop on the same target can
            // halt it; the opposite hide storyboard is stopped so that it no longer competes for
            // the same properties.
            if (m_showInfoAnimation != null)
            {
                m_showInfoAnimation.Begin(m_leftAdditionalInfo, true);
                m_showInfoAnimation.Begin(m_rightAdditionalInfo, true);
            }
            if (m_hideInfoAnimation != null)
            {
                m_hideInfoAnimation.Stop(m_leftAdditionalInfo);
                m_hideInfoAnimation.Stop(m_rightAdditionalInfo);
            }
        }

        /// <summary>
        /// This mirrors OnMouseEntered: the hide storyboard starts and the show storyboard is
        /// stopped, only while the viewer is extended.
        /// </summary>
        private void OnMouseLeft(object sender, MouseEventArgs e)
        {
            if (!IsTileViewerExtended)
            {
                return;
            }

            if (m_hideInfoAnimation != null)
            {
                m_hideInfoAnimation.Begin(m_leftAdditionalInfo, true);
                m_hideInfoAnimation.Begin(m_rightAdditionalInfo, true);
            }
            if (m_showInfoAnimation != null)
            {
                m_showInfoAnimation.Stop(m_leftAdditionalInfo);
                m_showInfoAnimation.Stop(m_rightAdditionalInfo);
            }
        }

        #endregion


        /// <summary>
        /// Called when the displayed content changes, this replays the loaded animation on the side
        /// texts and re-shows the toolbar parts. Unlike OnDisplayAutoHideControlsChanged, this path
        /// does not test IsAutoHideEventsAndAlarms.
        /// </summary>
        public void ContentChanged()
        {
            if (m_loadedAnimation != null && !IsMouseOver && IsTileViewerExtended)
            {
                m_loadedAnimation.Begin(m_leftAdditionalInfo, true);
                m_loadedAnimation.Begin(m_rightAdditionalInfo, true);
            }

            if (IsTileViewerExtended && m_showToolBarAnimation != null && m_hideToolBarAnimation != null)
            {
                if (IsAutoHideTileNumber && IsAutoHideTileName)
                {
                    m_showToolBarAnimation.Begin(m_gridBackgroundBrush, true);
                }
                else
                {
                    if (IsAutoHideTileName)
                    {
                        m_showToolBarAnimation.Begin(m_contentTitle, true);
                    }
                    m_showToolBarAnimation.Begin(m_mainInformationImage, true);
                    m_showToolBarAnimation.Begin(m_mainInfo, true);
                    m_showToolBarAnimation.Begin(m_contentAdditionalInformation, true);
                    m_gridBackgroundBrush.Background = BackgroundBrush;
                }
            }
            else
            {
                ClearAllAnimations();
            }
        }

        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// A null argument is ignored and keeps any workspace set earlier, so the auto-hide flags
        /// keep reading from it.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            if (workspace != null)
            {
                Workspace = workspace;
            }
        }

        /// <summary>
        /// Stop only affects storyboards begun as controllable on the same target, which is why
        /// every Begin call in this class passes true.
        /// </summary>
        private void ClearAllAnimations()
        {
            //Show animations
            m_showToolBarAnimation?.Stop(m_contentTitle);
            m_showToolBarAnimation?.Stop(m_mainInformationImage);
            m_showToolBarAnimation?.Stop(m_mainInfo);
            m_showToolBarAnimation?.Stop(m_contentAdditionalInformation);
            m_showToolBarAnimation?.Stop(m_gridBackgroundBrush);
            m_showInfoAnimation?.Stop(m_leftAdditionalInfo);
            m_showInfoAnimation?.Stop(m_rightAdditionalInfo);

            //Hide animations
            m_hideToolBarAnimation?.Stop(m_contentTitle);
            m_hideToolBarAnimation?.Stop(m_mainInformationImage);
            m_hideToolBarAnimation?.Stop(m_mainInfo);
            m_hideToolBarAnimation?.Stop(m_contentAdditionalInformation);
            m_hideToolBarAnimation?.Stop(m_gridBackgroundBrush);
            m_hideInfoAnimation?.Stop(m_leftAdditionalInfo);
            m_hideInfoAnimation?.Stop(m_rightAdditionalInfo);

            // This puts the configured background back, undoing a Transparent set by HideToolbar.
            m_gridBackgroundBrush.Background = BackgroundBrush;
            // Passing null removes any remaining animation on Margin and Opacity, so the local
            // values assigned below take effect.
            m_leftAdditionalInfo.BeginAnimation(MarginProperty, null);
            m_leftAdditionalInfo.BeginAnimation(OpacityProperty, null);
            m_rightAdditionalInfo.BeginAnimation(MarginProperty, null);
            m_rightAdditionalInfo.BeginAnimation(OpacityProperty, null);
            // When extended, the side texts sit hidden above with opacity 0 until hover; otherwise
            // they show at their side margins with full opacity.
            if (IsTileViewerExtended)
            {
                m_leftAdditionalInfo.Margin = CollapsedMargin;
                m_leftAdditionalInfo.Opacity = 0;
                m_rightAdditionalInfo.Margin = CollapsedMargin;
                m_rightAdditionalInfo.Opacity = 0;
            }
            else
            {
                m_leftAdditionalInfo.Margin = LeftInfoMargin;
                m_leftAdditionalInfo.Opacity = 1;
                m_rightAdditionalInfo.Margin = RightInfoMargin;
                m_rightAdditionalInfo.Opacity = 1;
            }
        }

        /// <summary>
        /// All callers check that both toolbar storyboards exist before calling, since
        /// m_hideToolBarAnimation is used here without a null test.
        /// </summary>
        private void HideToolbar()
        {
            if (IsAutoHideTileNumber && IsAutoHideTileName)
            {
                m_hideToolBarAnimation.Begin(m_gridBackgroundBrush, true);
            }
            else
            {
                if (IsAutoHideTileName)
                {
                    m_hideToolBarAnimation.Begin(m_contentTitle, true);
                }
                m_hideToolBarAnimation.Begin(m_mainInformationImage, true);
                m_hideToolBarAnimation.Begin(m_mainInfo, true);
                m_hideToolBarAnimation.Begin(m_contentAdditionalInformation, true);
                // A transparent grid background lets the bar vanish while its elements are hidden
                // one by one; the show paths restore BackgroundBrush.
                m_gridBackgroundBrush.Background = Brushes.Transparent;
            }
        }

        #endregion
    }

    /// <summary>
    /// Interaction logic for AssetInfo.xaml
    /// </summary>
    public partial class AssetInfo : Grid
    {
        #region Dependency Properties

        /// <summary>
        /// These are plain string properties without metadata, so they default to null and have no
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty FullNameProperty = DependencyProperty.Register(nameof(FullName), typeof(string), typeof(AssetInfo));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(nameof(Description), typeof(string), typeof(AssetInfo));

        #endregion


        #region Properties

        public string FullName
        {
            get => (string)GetValue(FullNameProperty);
            set => SetValue(FullNameProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
        #endregion


        #region Constructors

        public AssetInfo()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
