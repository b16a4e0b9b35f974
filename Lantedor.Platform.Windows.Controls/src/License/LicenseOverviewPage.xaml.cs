namespace Lantedor.Platform.Windows.Controls.License
{
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Platform.Windows.Controls.HomePage;

    /// <summary>
    /// Represents the views plugin license overview page.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class LicenseOverviewPage
    {
        #region dependency properties

        /// <summary>
        /// The "Presenter" dependency property.
        /// </summary>
        public static readonly DependencyProperty PresenterProperty =
            DependencyProperty.Register(nameof(Presenter), typeof(LicenseOverviewPagePresenter), typeof(LicenseOverviewPage));
        #endregion dependency properties

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseOverviewPage"/> class.
        /// </summary>
        public LicenseOverviewPage()
        {
            // The presenter is created before InitializeComponent so that bindings set up in the
            // markup find a non-null Presenter when they are first resolved.
            this.Presenter = new LicenseOverviewPagePresenter();
            InitializeComponent();
        }

        /// <summary>
        /// Gets the presenter.
        /// </summary>
        /// <value>
        /// The presenter.
        /// </value>
        public LicenseOverviewPagePresenter Presenter
        {
            get { return (LicenseOverviewPagePresenter)GetValue(PresenterProperty); }
            set { SetValue(PresenterProperty, value); }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Called when [upgrade button clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnUpgradeButtonClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The resource string is handed to the shell as a target, so the default handler
                // for it, normally the browser, opens it.
                Process.Start(new ProcessStartInfo(Sentinel.Resources.TLanguage.GetString(17852)));
            }
            catch (System.Exception ex)
            {
                // Only log if browser is not available 
                GlobalLogManager.GetClassLogger(typeof(About)).Warning?.Trace(ex, "Failed to open the following link:\n" + Sentinel.Resources.TLanguage.GetString(17852));
            }
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            // The workspace must be stored here before the presenter is initialized; the presenter
            // reads it later when a license update arrives.
            this.Workspace = workspace;
            this.Presenter.Initialize(this.Workspace);
        }
    }
}
