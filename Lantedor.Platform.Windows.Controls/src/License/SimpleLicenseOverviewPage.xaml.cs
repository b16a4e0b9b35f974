/*
 * Hosts a license overview page. The constructor creates its presenter before the markup loads.
 * Initialize then stores the workspace and passes it on to the presenter, so the presenter only
 * receives a workspace once Initialize has been called after construction.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.License
{
	/// <summary>
	/// Interaction logic for SimpleLicenseOverviewPage.xaml
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public partial class SimpleLicenseOverviewPage : UserControl
	{
		#region Properties

		public LicenseOverviewPagePresenter Presenter
		{
			get { return (LicenseOverviewPagePresenter)GetValue(PresenterProperty); }
			set { SetValue(PresenterProperty, value); }
		}

		/// <summary>
		/// Gets the workspace the page belongs to.
		/// </summary>
		public IWorkspace Workspace
		{
			get;
			private set;
		}

		#endregion

		#region Constructor

		public SimpleLicenseOverviewPage()
		{
			Presenter = new LicenseOverviewPagePresenter();
			InitializeComponent();
		}

		#endregion

		#region Public function

		//-----------------------------------------------

		/// <summary>
		/// Initializes the page
		/// </summary>
		/// <param name="workspace">The workspace</param>
		public void Initialize(IWorkspace workspace)
		{
			Workspace = workspace;
			// Passes the just-stored property, so the page and its presenter hold the same
			// workspace.
			Presenter.Initialize(Workspace);
		}

		#endregion

		/// <summary>
		/// No metadata is given, so the default is null. The constructor replaces it before
		/// InitializeComponent.
		/// </summary>
		public static readonly DependencyProperty PresenterProperty = DependencyProperty.Register("Presenter",
																																typeof(LicenseOverviewPagePresenter),
																																typeof(SimpleLicenseOverviewPage));
	}
}
