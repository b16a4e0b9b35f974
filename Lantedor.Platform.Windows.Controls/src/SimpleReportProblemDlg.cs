/*
 * A problem-report user control that moves through three panels: an entry form, a progress bar,
 * then a success panel. OK hides the entry panel and animates the progress bar's Value from 0 to
 * 100, passing Handler to the animation call, and Handler then swaps the progress panel for the
 * success panel. Cancel closes the modal with No, and the final close button closes it with Ok.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls
{
	public partial class SimpleReportProblemDlg : UserControl
	{
		/// <summary>
		/// Registered with an empty-string default, so the getter returns an empty string rather
		/// than null until a value is set.
		/// </summary>
		public static readonly DependencyProperty ProblemTitleProperty = DependencyProperty.Register(nameof(ProblemTitle), typeof(string), typeof(SimpleReportProblemDlg), new PropertyMetadata(string.Empty));

		public string ProblemTitle
		{
			get => (string)GetValue(ProblemTitleProperty);
			set => SetValue(ProblemTitleProperty, value);
		}

		public static readonly DependencyProperty ProblemDescriptionProperty = DependencyProperty.Register(nameof(ProblemDescription), typeof(string), typeof(SimpleReportProblemDlg), new PropertyMetadata(string.Empty));

		public string ProblemDescription
		{
			get => (string)GetValue(ProblemDescriptionProperty);
			set => SetValue(ProblemDescriptionProperty, value);
		}

		public SimpleReportProblemDlg()
		{
			InitializeComponent();
		}

		private void OnOkClicked(object sender, RoutedEventArgs e)
		{
			m_stackEntry.Visibility = Visibility.Collapsed;
			m_stackProgress.Visibility = Visibility.Visible;

			// Handler is passed to LaunchOnce, and this call is the only place it is referenced in
			// this code.
			Animation.LaunchOnce(m_progress, RangeBase.ValueProperty, 0.0, 100.0, 2000, Handler, FillBehavior.Stop, false);
		}

		/// <summary>
		/// Only changes panel visibility, so the dialog stays open until the user presses the final
		/// close button.
		/// </summary>
		private void Handler(object sender, EventArgs eventArgs)
		{
			m_stackProgress.Visibility = Visibility.Collapsed;
			m_stackSuccess.Visibility = Visibility.Visible;
		}

		private void OnCancelClicked(object sender, RoutedEventArgs e)
		{
			// Reports No to the modal host, while the final close button reports Ok, so the caller
			// can tell the two exits apart.
			Modal.Close(this, EmoMessageBoxInput.No);
		}

		private void OnFinalCloseClicked(object sender, RoutedEventArgs e)
		{
			Modal.Close(this, EmoMessageBoxInput.Ok);
		}
	}
}
