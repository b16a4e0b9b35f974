using Lantedor.IO;
using Lantedor.Net.Http;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.CustomWindow;
using Lantedor.Threading.Tasks;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Dialogue that displays a download progress. This dialog is design to
    /// be opened on top of a docker configuration please don't set it as a modal.
    /// </summary>
    public partial class DownloadProgressDlg : CustomWindow
    {
        #region Fields
        /// <summary>
        /// Action  name property
        /// </summary>
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(nameof(ActionText), typeof(string), typeof(DownloadProgressDlg));

        /// <summary>
        /// Error property
        /// </summary>
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register(nameof(Error), typeof(FlowDocument), typeof(DownloadProgressDlg), new PropertyMetadata(null, OnPropertyErrorChanged));

        /// <summary>
        /// Logo attribute.
        /// </summary>
        public static readonly DependencyProperty LogoProperty = DependencyProperty.Register(nameof(Logo), typeof(ImageSource), typeof(DownloadProgressDlg));

        /// <summary>
        /// Progress localize name property
        /// </summary>
        public static readonly DependencyProperty ProgressProperty = DependencyProperty.Register(nameof(Progress), typeof(double), typeof(DownloadProgressDlg), new PropertyMetadata(0.0));

        /// <summary>
        /// Download status message
        /// </summary>
        public static readonly DependencyProperty StatusTextProperty = DependencyProperty.Register(nameof(StatusText), typeof(string), typeof(DownloadProgressDlg));

        /// <summary>
        /// Set to true when the user request a retry or when is performed internally
        /// </summary>
        private bool m_retry;

        /// <summary>
        /// Object that permits to cancel the job when requested
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>
        /// AutoResetEvent, permits to await until dialogue wants to close or user wants to retry after an error
        /// </summary>
        private readonly AutoResetEvent m_mutexClose = new AutoResetEvent(false);
        #endregion

        #region Properties
        /// <summary>
        /// Action name 
        /// </summary>
        public string ActionText
        {
            get => (string)GetValue(ActionTextProperty);
            set => SetValue(ActionTextProperty, value);
        }

        /// <summary>
        /// Error to display.
        /// </summary>
        public FlowDocument Error
        {
            get => (FlowDocument)GetValue(ErrorProperty);
            private set => SetValue(ErrorProperty, value);
        }

        /// <summary>
        /// Logo / icon to display
        /// </summary>
        public ImageSource Logo
        {
            get { return (ImageSource)GetValue(LogoProperty); }
            set { SetValue(LogoProperty, value); }
        }

        /// <summary>
        /// Total progress 
        /// </summary>
        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            private set => SetValue(ProgressProperty, value);
        }

        /// <summary>
        /// Display the downloaded bytes from the server and the total bytes.
        /// </summary>
        public string StatusText
        {
            get => (string)GetValue(StatusTextProperty);
            private set => SetValue(StatusTextProperty, value);
        }

        /// <summary>
        /// Indicate if an internal link is in use
        /// </summary>
        private bool SkipDownload => false;
        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public DownloadProgressDlg()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods


        /// <summary>
        /// Cancel the download.
        /// </summary>
        public void Cancel()
        {
            m_cancellationTokenSource?.Cancel();
        }



        /// <summary>
        /// Show the dialog and start the download.
        /// </summary>
        /// <param name="isModal">
        /// When set to true the dialog is open in modal mode othewise it is open in non-modal
        /// </param>
        /// <param name="owner">
        /// Owner of the dialog, this is ignore the non-modal mode.
        /// </param>
        public async Task<bool> ShowDownloadAsync(string url, string destinationFilePath, bool isModal = false, Window owner = null)
        {
            // A second call on the same instance throws while the token source from the first call
            // is still set; it is cleared only in the finally block of PerformDownloadAsync.
            if (m_cancellationTokenSource != null)
            {
                throw new Exception("The download is already started");
            }

            // SkipDownload is always false here, so this shortcut is never taken and every call
            // downloads.
            if (SkipDownload && File.Exists(destinationFilePath))
            {
                var fileInfo = new FileInfo(destinationFilePath);
                // A zero-length file would count as a failed earlier download, so it is not
                // reused.
                if (fileInfo.Length > 0)
                {
                    return true;
                }
            }

            bool success;
            do
            {
                // Both flags are cleared before each attempt so that a Set left over from the
                // previous attempt cannot end the wait for the next error at once.
                m_retry = false;
                m_mutexClose.Reset();
                success = await DownloadAsync(url, destinationFilePath, isModal, owner);
            } while (success == false && m_retry);

            return success;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Execute a download task that will start the download and wait to see if the user want to retry
        /// in case this is in error.
        /// </summary>
        /// <param name="destinationFilePath"></param>
        /// <param name="isModal"></param>
        /// <param name="owner"></param>
        /// <param name="downloadUrl"></param>
        private async Task<bool> DownloadAsync(string downloadUrl, string destinationFilePath, bool isModal, Window owner)
        {
            var success = false;

            if (!string.IsNullOrEmpty(downloadUrl) && !string.IsNullOrEmpty(destinationFilePath))
            {

                // A fresh token source is needed for every attempt because PerformDownloadAsync
                // sets the field to null when it finishes.
                m_cancellationTokenSource = new CancellationTokenSource();

                Task<bool> downloadTask = null;
                async Task<bool> PerformWithRetryAsync()
                {
                    var attempt = await PerformDownloadAsync(downloadUrl, destinationFilePath, isModal);
                    // In modal mode ShowDialog is still blocking, so a Retry starts the next
                    // attempt here while the window stays open.
                    while (!attempt && isModal && m_retry)
                    {
                        m_retry = false;
                        m_mutexClose.Reset();
                        m_cancellationTokenSource = new CancellationTokenSource();
                        attempt = await PerformDownloadAsync(downloadUrl, destinationFilePath, isModal);
                    }
                    return attempt;
                }
                void DownloadDelegate()
                {
                    downloadTask = PerformWithRetryAsync();
                }

                // The download is queued on the dispatcher before the window is shown, because
                // ShowDialog blocks this call until the window closes; the queued delegate runs
                // inside the modal message loop.
                var updateTask = Dispatcher.BeginInvoke((Action)DownloadDelegate);

                if (isModal)
                {
                    Owner = owner;
                    ShowDialog();
                }
                else
                {
                    Show();
                }

                // Awaiting the dispatcher operation guarantees that downloadTask has been assigned
                // before it is awaited below.
                await updateTask;

                //Perform the download.
                var result = await downloadTask;
                // In modal mode the window is already closed by the time this line runs, so a
                // failed modal download cannot wait for Retry here; closing ended the wait.
                success = result;
            }

            return success;
        }

        /// <summary>
        /// Handle error by showing the error in the right field.
        /// </summary>
        private void OnErrorChanged()
        {
            // An empty document replaces null because RichTextBox.Document cannot be set to null.
            m_tbError.Document = Error ?? new FlowDocument();
        }


        /// <summary>
        /// Retry the download.
        /// </summary>
        private void Retry()
        {
            m_retry = true;
            // Wakes the error wait in PerformDownloadAsync so that the outer loop can start a new
            // attempt.
            m_mutexClose.Set();
        }
        /// <summary>
        /// Execute the download
        /// </summary>
        private async Task<bool> PerformDownloadAsync(string downloadUrl, string destinationFilePath, bool isModal)
        {
            var success = false;
            try
            {
                using (var downloader =
                    new HttpClientDownloadWithProgress(downloadUrl, destinationFilePath))
                {
                    downloader.ProgressChanged += OnHttpClientProgressChanged;

                    await downloader.StartDownloadAsync(m_cancellationTokenSource.Token);
                    // Unsubscribed only on success; on an exception the downloader is disposed by
                    // the using block while still subscribed.
                    downloader.ProgressChanged -= OnHttpClientProgressChanged;
                    success = true;

                    if (isModal)
                    {
                        // In non-modal mode the window stays open after a successful download and
                        // the caller closes it.
                        Close();
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                // Log error
                string errorLogPath = GlogFile.Write("Error", e);
                // Setting Error shows the error box and the Retry button, which are collapsed
                // while Error is null.
                Error = EmoMessageBox.BuildFlowDocumentFromException(e, errorLogPath);
                // Blocks until Retry or closing sets the event, or until the token is cancelled; a
                // cancellation while waiting ends the wait and the method returns false.
                try
                {
                    await TaskEx.WaitAsync(m_mutexClose, m_cancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                }
            }
            finally
            {
                // Clearing the field lets ShowDownloadAsync start again and turns a later Cancel
                // call into a no-op.
                m_cancellationTokenSource = null;
            }

            return success;
        }

        private static void OnPropertyErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DownloadProgressDlg)?.OnErrorChanged();
        }

        /// <summary>
        /// Handle status change from the download component.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHttpClientProgressChanged(object sender, DownloadProgressEventArgs e)
        {
            void UpdateDelegate()
            {
                // e.TotalFileSize and e.Progress can be null when the server reports no length;
                // both then show as 0, for example "1.2 MB of 0 B (0%)".
                var totalBytesDownloadedString = TLanguage.FormatFileSize(e.TotalBytesDownloaded);
                var totalFileSizeString = TLanguage.FormatFileSize(e.TotalFileSize ?? 0);

                var progressValue = e.Progress ?? 0;
                Progress = progressValue;
                StatusText = $"{totalBytesDownloadedString} of {totalFileSizeString} ({progressValue}%)";
            }

            // Progress events can arrive off the UI thread, so dependency properties are only set
            // through the dispatcher.
            Dispatcher.BeginInvoke((Action)UpdateDelegate);
        }

        /// <summary>
        /// This event is raired when the Window is closing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            //Make sure that we cancel any progression now.
            Cancel();
            // Releases a pending error wait so a failed attempt ends once the window closes.
            m_mutexClose.Set();
        }



        /// <summary>
        /// Request a retry of the connection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonRetryClick(object sender, RoutedEventArgs e)
        {
            // Clearing the error first hides the error box and Retry button before the next
            // attempt begins.
            Error = null;
            Retry();
        }


        /// <summary>
        /// Close the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Free up resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            m_cancellationTokenSource?.Cancel();
            m_mutexClose.Dispose();
        }
        #endregion
    }
}
