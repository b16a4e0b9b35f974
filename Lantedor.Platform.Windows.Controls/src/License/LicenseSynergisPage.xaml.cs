namespace Lantedor.Platform.Windows.Controls.License
{
	/// <summary>Synergis License Page</summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public partial class LicenseSynergisPage : OptionsLicensePage
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseSynergisPage"/> class.
		/// </summary>
		public LicenseSynergisPage()
		{
			// The presenter must be set before InitializeComponent so that bindings created while
			// loading the XAML find it.
			PreInitializeComponent();
			// Loads the XAML, which contains the ItemsControl that shows the license entries.
			InitializeComponent();
		}

		/// <summary>
		/// Preinitializes the component.
		/// </summary>
		private void PreInitializeComponent()
		{
			Presenter = new LicenseSynergisPagePresenter();
		}

		#endregion
    }
}
