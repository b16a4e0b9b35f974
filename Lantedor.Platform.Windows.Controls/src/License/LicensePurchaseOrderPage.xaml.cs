namespace Lantedor.Platform.Windows.Controls.License
{
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// Represents the views plugin license purshase order page.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class LicensePurchaseOrderPage
    {
        #region dependency properties

        /// <summary>
        /// The "Presenter" dependency property.
        /// </summary>
        public static readonly DependencyProperty PresenterProperty =
            DependencyProperty.Register(nameof(Presenter), typeof(LicensePurshaseOrderPagePresenter), typeof(LicensePurchaseOrderPage));
        #endregion dependency properties

        /// <summary>
        /// Initializes a new instance of the <see cref="LicensePurchaseOrderPage"/> class.
        /// </summary>
        public LicensePurchaseOrderPage()
        {
            // The presenter is assigned before InitializeComponent so that markup bindings to
            // Presenter resolve against a live object.
            this.Presenter = new LicensePurshaseOrderPagePresenter();
            InitializeComponent();
        }

        /// <summary>
        /// Gets the presenter.
        /// </summary>
        /// <value>
        /// The presenter.
        /// </value>
        public LicensePurshaseOrderPagePresenter Presenter
        {
            get { return (LicensePurshaseOrderPagePresenter)GetValue(PresenterProperty); }
            set { SetValue(PresenterProperty, value); }
        }
    }
}
