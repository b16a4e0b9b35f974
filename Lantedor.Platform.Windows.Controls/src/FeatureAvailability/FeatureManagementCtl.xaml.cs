/*
 * Shows a tree of feature checkboxes bound to a FeatureManagementPresenter and sends each user
 * check or uncheck to it. Each checkbox's Uid holds a feature Guid. The Checked and Unchecked
 * handlers pass that Guid with the new state to Presenter.ChangeAvailability and then raise
 * IsModified. Initialize or Reload fills the presenter through LoadFeatures. Ctrl+double-click on
 * the image toggles hidden features and reloads. IsSmall is updated on every size change so the
 * XAML can switch to a compact layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Platform.Windows.Controls.FeatureAvailability
{
    /// <summary>
    ///     Interaction logic for FeatureManagementCtl.xaml
    /// </summary>
    public partial class FeatureManagementCtl : UserControl
    {
        public static readonly DependencyProperty IsLocalFeaturesProperty =
            DependencyProperty.Register("IsLocalFeatures",
                typeof(bool),
                typeof(FeatureManagementCtl),
                new UIPropertyMetadata(false));

        /// <summary>
        /// Read-only to the outside: only OnSizeChanged assigns it, through the private setter that
        /// uses this key.
        /// </summary>
        public static readonly DependencyPropertyKey IsSmallPropertyKey =
            DependencyProperty.RegisterReadOnly("IsSmall", typeof(bool), typeof(FeatureManagementCtl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty PresenterProperty = DependencyProperty.Register(
            "Presenter",
            typeof(FeatureManagementPresenter),
            typeof(FeatureManagementCtl),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Passed to Presenter.LoadFeatures on every Reload, so it must be set before Initialize or
        /// Reload is called to take effect.
        /// </summary>
        public static readonly DependencyProperty ShouldInitializeToDefaultProperty =
            DependencyProperty.Register("ShouldInitializeToDefault",
                typeof(bool),
                typeof(FeatureManagementCtl),
                new UIPropertyMetadata(false));

        public FeatureManagementCtl()
        {
            InitializeComponent();
            // Each instance starts with its own presenter, and callers can replace it through the
            // Presenter property.
            Presenter = new FeatureManagementPresenter();
        }

        public bool IsLocalFeatures
        {
            get => (bool)GetValue(IsLocalFeaturesProperty);
            set => SetValue(IsLocalFeaturesProperty, value);
        }

        public bool IsSmall
        {
            get => (bool)GetValue(IsSmallPropertyKey.DependencyProperty);
            private set => SetValue(IsSmallPropertyKey, value);
        }

        public FeatureManagementPresenter Presenter
        {
            get => (FeatureManagementPresenter)GetValue(PresenterProperty);
            set => SetValue(PresenterProperty, value);
        }

        public bool ShouldInitializeToDefault
        {
            get => (bool)GetValue(ShouldInitializeToDefaultProperty);
            set => SetValue(ShouldInitializeToDefaultProperty, value);
        }

        #region Events

        /// <summary>
        /// Raised once per forwarded checkbox change, and only once after a whole check-all or
        /// uncheck-all pass.
        /// </summary>
        public event EventHandler IsModified;

        private void OnCheckBoxFeaturesChecked(object sender, RoutedEventArgs e)
        {
            // Re-entrancy guard: a Checked or Unchecked event raised while ChangeAvailability or
            // an IsModified handler is still running is swallowed, so it is not forwarded a second
            // time.
            if (!m_isEditing)
            {
                m_isEditing = true;

                if (sender is CheckBox checkbox && !m_isLoading)
                {
                    // The Uid must be a valid Guid string, otherwise the Guid constructor throws
                    // FormatException.
                    Presenter.ChangeAvailability(new Guid(checkbox.Uid), true);
                    IsModified?.Invoke(this, new EventArgs());
                }

                m_isEditing = false;
            }

            e.Handled = true;
        }

        private void OnCheckBoxFeaturesLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkbox)
            {
                m_isLoading = true;

                var uid = new Guid(checkbox.Uid);

                // The root nodes are hidden.
                if (uid == Guid.Empty)
                {
                    checkbox.Visibility = Visibility.Hidden;
                }

                m_isLoading = false;
            }

            e.Handled = true;
        }

        private void OnCheckBoxFeaturesUnchecked(object sender, RoutedEventArgs e)
        {
            if (!m_isEditing)
            {
                m_isEditing = true;

                if (sender is CheckBox checkbox && !m_isLoading)
                {
                    Presenter.ChangeAvailability(new Guid(checkbox.Uid), false);
                    IsModified?.Invoke(this, new EventArgs());
                }

                m_isEditing = false;
            }

            e.Handled = true;
        }

        private void OnButtonCheckAllClick(object sender, RoutedEventArgs e)
        {
            // Both the model's IsChecked and the presenter are updated, so the tree display and
            // the stored availability stay in step.
            foreach (var feature in Presenter.FeatureList)
            {
                feature.IsChecked = true;
                Presenter.ChangeAvailability(feature.FeatureGuid, true);
            }

            IsModified?.Invoke(this, new EventArgs());
        }

        private void OnButtonUncheckAllClick(object sender, RoutedEventArgs e)
        {
            foreach (var feature in Presenter.FeatureList)
            {
                feature.IsChecked = false;
                Presenter.ChangeAvailability(feature.FeatureGuid, false);
            }

            IsModified?.Invoke(this, new EventArgs());
        }

        private void OnImageMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+double-click does nothing.
            // Single clicks are also marked handled so they do not bubble further.
            if (e.ClickCount == 2 && Keyboard.Modifiers == ModifierKeys.Control)
            {
                Presenter.LoadHiddenFeatures = !Presenter.LoadHiddenFeatures;
                Reload();
            }

            e.Handled = true;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A width of 549.9 gives true and 550 gives false.
            IsSmall = ActualWidth < 550;
        }

        #endregion

        /// <summary>
        /// m_isLoading is true only inside OnCheckBoxFeaturesLoaded, and changes that arrive while
        /// it is set are not forwarded. m_isEditing backs the guard in the Checked and Unchecked
        /// handlers.
        /// </summary>
        private bool m_isLoading;
        private bool m_isEditing;

        /// <summary>
        /// Initialize this control.
        /// </summary>
        public void Initialize()
        {
            IsLocalFeatures = FeatureAvailabilityManager.Instance.IsLocalSave;
            Reload();
        }

        /// <summary>
        /// Load the presenter with the relevant information to update the internal tree view of feature.
        /// </summary>
        public void Reload()
        {
            // IsLocalFeatures is refreshed from the manager on every reload, not only in
            // Initialize, so it tracks any change to where the features are saved.
            IsLocalFeatures = FeatureAvailabilityManager.Instance.IsLocalSave;
            Presenter.LoadFeatures(ShouldInitializeToDefault);
        }
    }
}
