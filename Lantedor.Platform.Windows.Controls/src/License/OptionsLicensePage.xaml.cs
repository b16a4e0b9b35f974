/*
 * Serves as the base control for license option pages. It keeps the page's presenter in a
 * dependency property that markup can bind to, and records the workspace passed to Initialize.
 * Initialize only stores the workspace and does not pass it to the presenter.
 */
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.License;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.License
{
	/// <summary>
	/// Base page for the license option pages.
	/// </summary>
	public class OptionsLicensePage : UserControl
	{
		#region Properties

		public OptionsLicensePagePresenter Presenter
		{
			get { return (OptionsLicensePagePresenter)GetValue(PresenterProperty); }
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

		#region Public function
		public void Initialize(IWorkspace workspace)
		{
			this.Workspace = workspace;
		}
		#endregion
		/// <summary>
		/// Registered with a null default, so Presenter stays null until a derived page assigns
		/// one, as LicensePlanManagerPage does in its constructor.
		/// </summary>
		public static readonly DependencyProperty PresenterProperty = DependencyProperty.Register("Presenter", typeof(OptionsLicensePagePresenter), typeof(OptionsLicensePage), new UIPropertyMetadata(null));
	}
}
