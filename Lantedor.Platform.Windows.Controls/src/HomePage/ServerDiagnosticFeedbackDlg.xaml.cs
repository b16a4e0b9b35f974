using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using WorkspaceConverter = Lantedor.Synergis.Windows.Data.WorkspaceConverter;
    /// <summary>
    /// Interaction logic for ServerDiagnosticFeedbackDlg.xaml
    /// </summary>
    public partial class ServerDiagnosticFeedbackDlg : WorkspaceWindow
    {
        #region Static Fields
        /// <summary>
        /// Identifies the <see cref="ShowMoreDetails"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowMoreDetailsProperty =
            DependencyProperty.Register("ShowMoreDetails", typeof(bool), typeof(ServerDiagnosticFeedbackDlg), new PropertyMetadata(true));

        /// <summary>
        /// Identifies the <see cref="TotalProgress"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TotalProgressProperty =
            DependencyProperty.Register("TotalProgress", typeof(double), typeof(ServerDiagnosticFeedbackDlg));
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public ServerDiagnosticFeedbackDlg()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// A service that's responsible for running/stopping server diagnostics.
        /// </summary>
        public ILantedorServerDiagnosticService DiagnosticService { get; private set; }

        /// <summary>
        /// Detaches all bindings and handlers from a Control (UserControl, Dialog, Window, etc).
        /// Frees the resources used by the control (which rely on a Toolkit or internal object being alive at the time)
        /// </summary>
        /// <param name="disposing">The value indicating whether the Dispose is called explicitly (not by Finalizer/Destructor).</param>
        protected override void Dispose(bool disposing)
        {
            // Unhooks the three events added in Initialize so the service no longer holds this
            // window alive and calls it after disposal.
            if (disposing && DiagnosticService != null)
            {
                DiagnosticService.DiagnosticStarted -= OnDiagnosticUpdated;
                DiagnosticService.DiagnosticUpdated -= OnDiagnosticUpdated;
                DiagnosticService.DiagnosticCompleted -= OnDiagnosticUpdated;
                DiagnosticService = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets/sets a value indicating whether the more detail of error message.
        /// </summary>
        public bool ShowMoreDetails
        {
            get { return (bool)GetValue(ShowMoreDetailsProperty); }
            set { SetValue(ShowMoreDetailsProperty, value); }
        }

        /// <summary>
        /// Gets/sets the total progress value to show as progress bar at the top of the dialog.
        /// </summary>
        public double TotalProgress
        {
            get { return (double)GetValue(TotalProgressProperty); }
            set { SetValue(TotalProgressProperty, value); }
        }
        #endregion

        #region Event Handlers
        private void OnButtonCancelClicked(object sender, RoutedEventArgs e)
        {
            DiagnosticService.StopDiagnostics();
        }

        private void OnButtonDropFolderClicked(object sender, RoutedEventArgs e)
        {
            Process.Start(DiagnosticService.OutputDirectory);
        }

        private void OnButtonShowErrorClicked(object sender, RoutedEventArgs e)
        {
            // Hyperlink is a FrameworkContentElement, not a FrameworkElement, so the DataContext
            // is read through that type.
            if (!(sender is FrameworkContentElement control))
                return;

            if (!(control.DataContext is ILantedorServerDiagnostic diag))
                return;

            // With no readable message, the raw exception text is wrapped in a new exception so
            // the exception box can show it.
            if (string.IsNullOrEmpty(diag.ErrorMessage))
            {
                EmoMessageBox.ShowException(
                    title: TLanguage.GetString(LogonStringID.ExceptionOccured),
                    exception: new Exception(diag.Exception));
            }
            else
            {
                EmoMessageBox.Show(
                    imageType: EmoMessageBoxImage.Error,
                    text: diag.ErrorMessage,
                    title: string.Empty,
                    buttonText: TLanguage.GetString(SentinelStringId.Ok));
            }
        }

        private void OnButtonClearCompletedClicked(object sender, RoutedEventArgs e)
        {
            DiagnosticService.ClearDiagnostics();
        }

        private void OnDiagnosticCancelClicked(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
                return;

            var item = element.DataContext as ILantedorServerDiagnostic;
            if (item == null)
                return;

            // One button serves two actions: it stops a running diagnostic and removes a finished
            // one from the list.
            if (item.IsActive)
                DiagnosticService.StopDiagnostic(item.Id);
            else
                DiagnosticService.ClearDiagnostic(item.Id);

            // Refreshes right away rather than waiting for a service event to update the totals.
            RefreshProgress();
        }

        private void OnDiagnosticUpdated(object sender, DiagnosticEventArgs e)
        {
            // Service events may be raised off the UI thread, but RefreshProgress sets dependency
            // properties and visibility, which need the dispatcher thread.
            Action refreshProgress = () => RefreshProgress();
            if (Dispatcher.CheckAccess())
            {
                refreshProgress();
            }
            else
            {
                // Queued asynchronously, so the refresh can run after later service updates, and
                // it reads the list again when it runs.
                Dispatcher.BeginInvoke(refreshProgress);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Initialize the internal components for the window.
        /// </summary>
        /// <param name="workspace">Interface to the current workspace.</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            InitializeConverters();

            // The service is looked up through the Lantedor.Workspace interface, so the workspace
            // passed in must also implement it.
            DiagnosticService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<ILantedorServerDiagnosticService>();
            if (DiagnosticService != null)
            {
                DiagnosticService.DiagnosticStarted += OnDiagnosticUpdated;
                DiagnosticService.DiagnosticUpdated += OnDiagnosticUpdated;
                DiagnosticService.DiagnosticCompleted += OnDiagnosticUpdated;
                // The list binds directly to the service collection, so items appear and disappear
                // as the service changes it.
                m_diagnostics.ItemsSource = DiagnosticService.ActiveDiagnostics;
            }

            // Runs even when no service was found, to set the initial progress and Cancel All
            // visibility.
            RefreshProgress();
        }
        #endregion

        #region Private function

        private void InitializeConverters()
        {
            // Both converters are optional resources. Any that exists is given the workspace
            // before the list renders entity names and icons.
            var converter = Resources["EntityToNameConverter"] as WorkspaceConverter;
            if (converter != null)
            {
                converter.Initialize(Workspace);
            }
            converter = Resources["EntityToIconConverter"] as WorkspaceConverter;
            if (converter != null)
            {
                converter.Initialize(Workspace);
            }
        }

        private void RefreshProgress()
        {
            // Takes a snapshot so that service changes during the loop do not disturb the
            // enumeration.
            var activeDiagnostics = DiagnosticService?.ActiveDiagnostics.ToList();

            var targetProgress = 0.0;
            var active = false;

            if (activeDiagnostics?.Count > 0)
            {
                foreach (var diagnostic in activeDiagnostics)
                {
                    if (diagnostic.IsActive)
                        active = true;

                    targetProgress += diagnostic.TotalProgress;
                }

                // Averages per-diagnostic percentages. For example, runs at 40 and 80 give 120 /
                // 200 × 100 = 60. An empty list stays at 0.
                targetProgress = (targetProgress / (activeDiagnostics.Count * 100)) * 100;
            }


            // When nothing is running the bar shows 100, whatever the average was.
            TotalProgress = active ? targetProgress : 100;

            var bgService = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<IBackgroundProcessNotificationService>();
            if (bgService != null && DiagnosticService != null)
            {
                // Send notification for global progress
                bgService.UpdateProgress(DiagnosticService.NotificationId, TotalProgress);
            }
            // Cancel All is shown only while at least one diagnostic is still active.
            m_cancelAll.Visibility = active ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion
    }
}
