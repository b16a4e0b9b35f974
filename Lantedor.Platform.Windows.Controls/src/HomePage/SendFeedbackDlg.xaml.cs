/*
 * Builds a feedback package and uploads it to the cloud. At construction a background worker
 * starts an external harvester, which writes into a per-session temp folder; meanwhile the user
 * can add screenshots of each workspace monitor and arbitrary files. On send, the dialog hides and
 * registers a progress entry with the background-process notification service. It then finalizes
 * at once, or, if harvesting is still running, sets a flag so the worker's completion handler
 * finalizes instead. Finalizing can write license and options XML, zips the session folder plus
 * each attached file, and hands the archive to the cloud client, whose events drive the
 * notification. A value converter loads image files from disk for display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.License;
using Lantedor.Serialization;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Common.XmlBusinessObjects.ExternalSystem.Simulation.LantedorProtocol;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.Application;
using Lantedor.Windows.Data.Diagnostics;
using Lantedor.Workspace.Monitors;
using Microsoft.Win32;
using Lantedor.Synergis.Windows.Data.Cloud;

#pragma warning disable 0067, 0414, 1591

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using Directory = System.IO.Directory;
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// SendFeedbackDlg에 대한 상호 작용 논리
    /// </summary>
    public partial class SendFeedbackDlg : WorkspaceWindow
    {
        /// <summary>
        /// Bound by the dialog's XAML; Initialize sets it from the logon state and the
        /// ChangeClientViews privilege.
        /// </summary>
        public static readonly DependencyProperty CanAttachFilesProperty =
            DependencyProperty.Register(nameof(CanAttachFiles), typeof(bool), typeof(SendFeedbackDlg), new PropertyMetadata(false));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(string), typeof(SendFeedbackDlg), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsFilesCheckedProperty =
            DependencyProperty.Register(nameof(IsFilesChecked), typeof(bool), typeof(SendFeedbackDlg), new PropertyMetadata(false));

        public static readonly DependencyProperty IsScreenShotsCheckedProperty =
            DependencyProperty.Register(nameof(IsScreenShotsChecked), typeof(bool), typeof(SendFeedbackDlg), new PropertyMetadata(false));

        /// <summary>
        /// Starts true and is only ever set to false, by DisableSystemInformationHarvester when the
        /// harvester process cannot be started.
        /// </summary>
        public static readonly DependencyProperty IsSystemInformationAvailableProperty =
            DependencyProperty.Register(nameof(IsSystemInformationAvailable), typeof(bool), typeof(SendFeedbackDlg), new PropertyMetadata(true));

        /// <summary>
        /// Registered without metadata, so it starts at false; when true at finalization, license
        /// and options XML are added to the session folder.
        /// </summary>
        public static readonly DependencyProperty IsSystemInformationCheckedProperty =
            DependencyProperty.Register(nameof(IsSystemInformationChecked), typeof(bool), typeof(SendFeedbackDlg));

        public bool CanAttachFiles
        {
            get { return (bool)GetValue(CanAttachFilesProperty); }
            set { SetValue(CanAttachFilesProperty, value); }
        }

        /// <summary>
        /// Supplied through Initialize and only stored here.
        /// </summary>
        public ApplicationData Data { get; private set; }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Paths of user-chosen files; they are not copied into the session folder but added one by
        /// one to the archive after it is built.
        /// </summary>
        public ObservableCollection<string> Files { get; set; }

        public bool IsFilesChecked
        {
            get { return (bool)GetValue(IsFilesCheckedProperty); }
            set { SetValue(IsFilesCheckedProperty, value); }
        }

        public bool IsScreenShotsChecked
        {
            get { return (bool)GetValue(IsScreenShotsCheckedProperty); }
            set { SetValue(IsScreenShotsCheckedProperty, value); }
        }

        public bool IsSystemInformationAvailable
        {
            get { return (bool)GetValue(IsSystemInformationAvailableProperty); }
            set { SetValue(IsSystemInformationAvailableProperty, value); }
        }

        public bool IsSystemInformationChecked
        {
            get { return (bool)GetValue(IsSystemInformationCheckedProperty); }
            set { SetValue(IsSystemInformationCheckedProperty, value); }
        }

        /// <summary>
        /// Paths of JPEG files written into the session folder, so they are zipped with the folder
        /// itself.
        /// </summary>
        public ObservableCollection<string> Screenshots { get; set; }

        /// <summary>
        /// Shared parent folder under the user's temp path; the final archive is written here,
        /// outside the session folder, so it never zips itself.
        /// </summary>
        public static string FeedbackFolder = Path.Combine(Path.GetTempPath(), @"Lantedor\Feedback\");
        /// <summary>
        /// Field initializers run before the constructor body, so this timestamped folder (second
        /// resolution, taken at creation) already exists as a path when PreInitializeComponent
        /// starts the worker that writes into it.
        /// </summary>
        public string FeedbackSessionFolder = Path.Combine(FeedbackFolder, $"{DateTime.Now:yyyy-MM-dd_hh-mm-ss}");

        private readonly CloudClient m_cloudClient;
        private BackgroundWorker m_harvesterWorker;
        /// <summary>
        /// Set by the send handler when harvesting is still running, so the worker's completion
        /// handler knows it must finalize.
        /// </summary>
        private bool m_isReadyToSend;
        private IBackgroundProcessNotificationService m_notificationService;
        /// <summary>
        /// Token of the notification entry created on send; cleared to Guid.Empty once the upload
        /// ends.
        /// </summary>
        private Guid m_notificationToken;

        /// <summary>
        /// Upper bound for CopyStream's buffer: 4 * 1024 = 4096 bytes.
        /// </summary>
        private const long BUFFER_SIZE = 4 * 1024;

        public SendFeedbackDlg()
        {
            // Starts the harvester and creates both attachment lists before the XAML is loaded, so
            // bindings to Screenshots and Files find non-null collections.
            PreInitializeComponent();
            InitializeComponent();
            // The upload events are wired once here; both handlers use the notification service
            // and token set later by Initialize and the send handler.
            m_cloudClient = new CloudClient();
            m_cloudClient.UploadProgressChanged += OnUploadProgressChanged;
            m_cloudClient.UploadCompleted += OnUploadCompleted;
        }

        /// <summary>
        /// Clear memory when the window is closed.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Runs before the base close logic so the worker is cancelled and unhooked while the
            // window still exists.
            ClearMemory();
            base.OnClosed(e);
        }

        /// <summary>
        /// Package all results together.
        /// </summary>
        private void OnBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Any failure here, for example when the harvester produced no archive, is swallowed
            // so that a pending send still goes ahead below.
            try
            {
                //Move all the information into our temporary folder and clear the SIH folder
                string harvesterFolder = Path.Combine(FeedbackSessionFolder, "SIH");
                // The session folder may not exist yet if the harvester failed and no screenshot
                // was saved.
                if (!Directory.Exists(FeedbackSessionFolder))
                {
                    Directory.CreateDirectory(FeedbackSessionFolder);
                }

                //Move the sih archive hidden in the temp folder
                Directory.Move(System.IO.Path.Combine(harvesterFolder, "sih.zip"), System.IO.Path.Combine(FeedbackSessionFolder, "sih.zip"));
                // Removing the harvester's own folder leaves only the archive in the session
                // folder, so the later zip holds one harvester entry instead of its working files.
                Directory.Delete(harvesterFolder, true);
            }
            catch
            {
            }

            // A BackgroundWorker created on the UI thread raises this event there, so finalizing
            // from here can touch controls and dependency properties.
            if (m_isReadyToSend)
            {
                OnFinalizeEvent();
            }
        }

        /// <summary>
        /// Harvest system info.
        /// </summary>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; the call blocks until the harvester exits, which is what
            // lets completion mean the output is on disk.
            try
            {
                var startInfo = new ProcessStartInfo
                {
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                };

                // The harvester and its configuration are looked up beside this assembly, not in
                // the current directory.
                var dllLocation = Assembly.GetExecutingAssembly().Location;
                var pluginDir = Path.GetDirectoryName(dllLocation);
                startInfo.FileName = Path.Combine(pluginDir, "SystemInformationHarvester.exe");
                var configFile = Path.Combine(pluginDir, "SystemInformationHarvesterFeedbackConfiguration.xml");
                // Output goes to the SIH subfolder of the session folder, which the completion
                // handler later reads from.
                startInfo.Arguments = $"/s /c \"{configFile}\" /d \"{ Path.Combine(FeedbackSessionFolder, "SIH")}\"";
                Process.Start(startInfo).WaitForExit();
            }
            catch (Exception)
            {
                // Failure to start the process marks system information as unavailable; this
                // thread cannot set the property directly, so the method marshals itself.
                DisableSystemInformationHarvester();
            }
        }

        /// <summary>
        /// Attach a file to the feedback.
        /// </summary>
        private void OnButtonAttachFileClicked(object sender, RoutedEventArgs e)
        {
            // Several files may be picked at once; all selected paths are appended as they are.
            var picker = new OpenFileDialog();
            picker.RestoreDirectory = false;
            picker.CheckFileExists = true;
            picker.Multiselect = true;
            picker.Filter = "All files | *.*";

            var result = picker.ShowDialog();
            // ShowDialog returns a nullable bool, and only an explicit true adds files; false and
            // null both leave the list unchanged.
            if (true.Equals(result))
            {
                Files.AddRange(picker.FileNames);
            }
        }

        /// <summary>
        /// Attach a screenshot of every monitor to the feedback.
        /// </summary>
        private void OnButtonAttachScreenshotClicked(object sender, RoutedEventArgs e)
        {
            // Each monitor whose window is an IMonitorWindow is captured separately, so one
            // failure shows a message and the loop carries on with the rest.
            foreach (var monitor in Workspace.Monitors)
            {
                var win = monitor.Window as IMonitorWindow;
                if (win != null)
                {
                    try
                    {
                        // Captures that are not a BitmapSource are skipped silently.
                        var img = win.GetScreenshot() as BitmapSource;
                        if (img != null)
                        {
                            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                            BitmapFrame bitmapFrame = BitmapFrame.Create(img);
                            encoder.Frames.Add(bitmapFrame);

                            // The file name carries the monitor's logical id and the capture time,
                            // so captures of different monitors never share a path.
                            string path = Path.Combine(FeedbackSessionFolder, $"Monitor {monitor.LogicalId} screenshot - {string.Format("{0:yyyy-MM-dd_hh-mm-ss}", DateTime.Now)}.jpg");
                            if (!Directory.Exists(FeedbackSessionFolder))
                            {
                                Directory.CreateDirectory(FeedbackSessionFolder);
                            }

                            using (var fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                            {
                                encoder.Save(fileStream);
                            }

                            // The path is added only after the JPEG is saved, so the list never
                            // shows a file that failed to write.
                            Screenshots.Add(path);
                        }
                    }
                    catch (Exception exception)
                    {
                        var trace = Workspace?.Services.Get<IDiagnosticService>();
                        trace?.Trace("Unable to retrieve snapshot", exception);

                        // A SecurityException gets the access-denied text; every other failure
                        // gets the feedback title text.
                        if (exception is SecurityException)
                        {
                            EmoMessageBox.Show(TLanguage.GetString((int)Strings.ErrorOccurred), TLanguage.GetString((int)Strings.AccessDenied), TLanguage.GetString((int)Strings.OK), EmoMessageBoxImage.Error);
                        }
                        else
                        {
                            EmoMessageBox.Show(TLanguage.GetString((int)Strings.ErrorOccurred), TLanguage.GetString((int)Strings.FeedbackTitle), TLanguage.GetString((int)Strings.OK), EmoMessageBoxImage.Error);
                        }
                    }
                }
            }

            // Scrolls to the newest thumbnails, which the loop appended at the end.
            m_screenshotScrollViewer.ScrollToRightEnd();
        }

        /// <summary>
        /// Discard all the information gathered and close.
        /// </summary>
        private void OnButtonCancelClicked(object sender, RoutedEventArgs e)
        {
            // Closing triggers OnClosed and so ClearMemory; nothing gathered is sent.
            this.Close();
        }

        /// <summary>
        /// Remove a file from the attached files.
        /// </summary>
        private void OnButtonDeleteFileClicked(object sender, RoutedEventArgs e)
        {
            // Each row's button takes the file path as its DataContext, which is how the handler
            // knows which entry to drop.
            var button = sender as Button;
            if (button != null)
            {
                var filePath = button.DataContext as string;
                if (filePath != null)
                {
                    Files.Remove(filePath);
                }
            }
        }

        /// <summary>
        /// Remove a screenshot from the attached screenshots.
        /// </summary>
        private void OnButtonDeleteScreenshotClicked(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var filePath = button.DataContext as string;
                if (filePath != null)
                {
                    // The entry leaves the list before the delete, so the display updates even
                    // when the file is locked and the deletion fails silently.
                    Screenshots.Remove(filePath);
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Send the information when everything is ready.
        /// </summary>
        private void OnButtonSendClicked(object sender, RoutedEventArgs e)
        {
            // Hidden rather than closed so the worker and its completion handler stay alive while
            // harvesting finishes.
            Hide();

            // Without a notification service no entry is created and the token stays empty.
            if (m_notificationService != null)
            {
                m_notificationToken = m_notificationService.AddProcess(TLanguage.GetString((int)Strings.FeedbackSend), ImageProvider.GetImageSource(Images.SmallImage.TelecomMobilePhone));
            }

            // If the worker is busy, finalization is deferred to the completion handler; otherwise
            // the harvester output is already in place and packaging starts now.
            if (m_harvesterWorker.IsBusy)
            {
                m_isReadyToSend = true;
            }
            else
            {
                OnFinalizeEvent();
            }
        }

        /// <summary>
        /// Package all results to be sent to Cloud.
        /// </summary>
        private void OnFinalizeEvent()
        {
            // The extra XML files go into the session folder before zipping so they end up in the
            // archive.
            if (IsSystemInformationChecked)
            {
                SaveLicenseToFile();
                SaveOptionsToFile();
            }
            if (!Directory.Exists(FeedbackFolder))
            {
                Directory.CreateDirectory(FeedbackFolder);
            }
            // The archive name is fixed, so each send replaces the previous one in the shared
            // folder; CreateZipFile deletes any old copy first.
            string outPathName = Path.Combine(FeedbackFolder, $@"Feedback.zip");

            var compressionSuccess = CreateZipFile(outPathName, FeedbackSessionFolder, Files);

            // On a zip failure the user has already seen an error from CreateZipFile, and nothing
            // is uploaded.
            if (!compressionSuccess)
            {
                return;
            }

            // The upload description is "application; user; text", with "Disconnected" standing in
            // for the user when nobody is logged on, for example "App; Disconnected; crashes on
            // start".
            string username = "Disconnected";
            if (Workspace.Proxy.Login.IsLoggedOn)
            {
                username = Workspace.Proxy.Login.UserCredentials.ToString();
            }
            var description = $"{Workspace.Proxy.ApplicationName}; {username}; {Description}";
            // Each upload gets a fresh id, so repeated sends never collide in the cloud store.
            var fileId = Guid.NewGuid();
            const string category = "Feedback";
            m_cloudClient.Upload(fileId, outPathName, category, description, "feedback", "feedback");

            // The dialog closes right after the upload starts; progress and the result are
            // reported through the notification service rather than this window.
            Close();
        }

        /// <summary>
        /// Display the license and confidentiality legal statement when the hyperlink is triggered.
        /// </summary>
        private void OnHyperlinkLearnMore(object sender, RequestNavigateEventArgs e)
        {
            // Shows a fixed information box; the hyperlink's own target is not followed.
            var paragraph = new Paragraph();
            var warningMessage = "Legal information";
            paragraph.Inlines.Add(warningMessage);
            EmoMessageBox.Show("Legal information", new FlowDocument(paragraph), "OK", EmoMessageBoxImage.Information);
        }

        /// <summary>
        /// Send a notification of the upload status once it completed.
        /// </summary>
        private void OnUploadCompleted(object sender, CloudClient.UploadCompletedEventArgs uploadCompletedEventArgs)
        {
            Result result;
            string message;
            // The upload outcome picks both the notification result and its localized message.
            if (uploadCompletedEventArgs.IsSuccess)
            {
                result = Result.Success;
                message = TLanguage.GetString((int)Strings.AttachUploadSuccess);
            }
            else
            {
                result = Result.Fail;
                message = TLanguage.GetString((int)Strings.AttchUploadError);
            }

            m_notificationService.EndProcess(m_notificationToken, result, message);
            // Reset so a stale token is not reused for later progress updates.
            m_notificationToken = Guid.Empty;
        }

        /// <summary>
        /// Update the notification status once in a while.
        /// </summary>
        private void OnUploadProgressChanged(object sender, CloudClient.UploadProgressChangedEventArgs e)
        {
            // Forwards the cloud client's progress value unchanged to the entry opened on send.
            m_notificationService.UpdateProgress(m_notificationToken, e.Progress);
        }

        /// <summary>Do initializations and build the window.</summary>
        public void Initialize(IWorkspace workspace, ApplicationData data)
        {
            // Must run before the dialog is used: Workspace, Proxy and the notification service
            // are all read here and by later handlers.
            Initialize(workspace);

            Data = data;

            m_notificationService = Workspace.Services.Get<IBackgroundProcessNotificationService>();

            // Set the dialog owner which is used by the plugins to center the dialogs on the active monitor.
            Owner = Workspace.ActiveMonitor.Window;

            // Attaching files is allowed when nobody is logged on, or when the logged-on user
            // holds ChangeClientViews.
            CanAttachFiles = !Proxy.Login.IsLoggedOn || Workspace.Privileges.HasPrivilege(Privilege.ChangeClientViews);
        }

        private bool CreateZipFile(string outPathname, string folderName, IEnumerable<string> individualFiles)
        {
            // Removes any archive from an earlier send, since CreateFromDirectory does not
            // overwrite an existing file.
            DeleteFileIfExist(outPathname);
            try
            {
                // With includeBaseDirectory false, the session folder's contents sit at the
                // archive root; if that folder does not exist, the call throws and the catch below
                // reports it.
                ZipFile.CreateFromDirectory(folderName, outPathname, CompressionLevel.Optimal, false);
            }
            catch (System.Exception)
            {
                EmoMessageBox.Show(TLanguage.GetString((int)Strings.ErrorOccurred), TLanguage.GetString((int)Strings.AttchUploadError), TLanguage.GetString((int)Strings.OK), EmoMessageBoxImage.Error);
                return false;
            }

            // Attached files are added one by one, each reopening the archive, after the folder
            // contents are in place.
            foreach (var file in individualFiles)
            {
                AddFileToZip(outPathname, file);
            }

            return true;
        }

        private void DeleteFileIfExist(string filePath)
        {
            // Any error on delete is ignored; a file that is locked stays where it is.
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                }
            }
        }

        private static void AddFileToZip(string zipFilename, string fileToAdd)
        {
            // Opens the zip as a System.IO.Packaging package so a single part can be added in
            // place.
            using (Package zip = Package.Open(zipFilename, FileMode.OpenOrCreate))
            {
                // Only the file name is kept, so every attachment lands at the archive root
                // whatever its source folder.
                string destFilename = ".\\" + Path.GetFileName(fileToAdd);
                Uri uri = PackUriHelper.CreatePartUri(new Uri(destFilename, UriKind.Relative));
                // Two attachments with the same file name map to the same part, and the later one
                // replaces the earlier.
                if (zip.PartExists(uri))
                {
                    zip.DeletePart(uri);
                }

                PackagePart part = zip.CreatePart(uri, string.Empty, CompressionOption.Normal);
                using (FileStream fileStream = new FileStream(fileToAdd, FileMode.Open, FileAccess.Read))
                {
                    using (Stream dest = part.GetStream())
                    {
                        CopyStream(fileStream, dest);
                    }
                }
            }
        }

        private static void CopyStream(FileStream inputStream, Stream outputStream)
        {
            // The buffer is the smaller of the file length and 4096 bytes: a 1,000-byte file
            // copies in one 1,000-byte read; a 10,000-byte file reads 4096, 4096, then 1808 bytes.
            long bufferSize = inputStream.Length < BUFFER_SIZE ? inputStream.Length : BUFFER_SIZE;
            byte[] buffer = new byte[bufferSize];
            int bytesRead = 0;
            // For an empty file the buffer has length zero, the first Read returns 0, and the part
            // stays empty.
            while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                outputStream.Write(buffer, 0, bytesRead);
            }
        }

        private void DisableSystemInformationHarvester()
        {
            // We can only update dependency properties from the UI thread
            if (!Dispatcher.CheckAccess())
            {
                // Invoke is synchronous, so the worker thread waits until the property has been
                // set on the UI thread.
                Dispatcher.Invoke((Action)DisableSystemInformationHarvester);
                return;
            }

            IsSystemInformationAvailable = false;
        }

        /// <summary>
        /// Called from the constructor before InitializeComponent; harvesting starts as soon as the
        /// dialog is created, not when the user chooses to send.
        /// </summary>
        private void PreInitializeComponent()
        {
            m_harvesterWorker = new BackgroundWorker();
            m_harvesterWorker.WorkerSupportsCancellation = true;
            m_harvesterWorker.DoWork += OnBackgroundWorkerDoWork;
            m_harvesterWorker.RunWorkerCompleted += OnBackgroundWorkerCompleted;
            m_harvesterWorker.RunWorkerAsync();

            Screenshots = new ObservableCollection<string>();
            Files = new ObservableCollection<string>();
        }

        /// <summary>
        /// Extract information from the License object and save it as XML.
        /// </summary>
        private void SaveLicenseToFile()
        {
            // License details are only read over a live connection; otherwise no license file is
            // written.
            if (!Workspace.IsConnected)
            {
                return;
            }

            // The license is serialized by its runtime type, so the XML holds that type's members
            // and not just the interface.
            ILicense license = Workspace.Proxy.EntityManager.SystemConfiguration.License.ActualLicenseObject;
            if (license != null)
            {
                string licenceInfo = Path.Combine(FeedbackSessionFolder, "Licence.xml");
                string xmlLicence = SerializationHelper.SerializeToCompactXml(license, license.GetType(), true);

                try
                {
                    using (StreamWriter outputFile = new StreamWriter(licenceInfo))
                    {
                        outputFile.Write(xmlLicence);
                    }
                }
                catch (Exception exception)
                {
                    // A write failure is only traced, so finalization continues without the
                    // license file.
                    var trace = Workspace?.Services.Get<IDiagnosticService>();
                    trace?.Trace("Failed to save license to file", exception);
                }
            }
        }

        /// <summary>
        /// Extract information from Options and save it as XML.
        /// </summary>
        private void SaveOptionsToFile()
        {
            // An empty export writes no file.
            var options = Workspace.Options.Export();
            if (!string.IsNullOrEmpty(options))
            {
                string optionsInfo = Path.Combine(FeedbackSessionFolder, "Options.xml");
                using (StreamWriter outputFile = new StreamWriter(optionsInfo))
                {
                    outputFile.Write(options);
                }
            }
        }

        /// <summary>
        /// Remove the bitmaps from memory.
        /// </summary>
        private void ClearMemory()
        {
            // Combines both path lists so each can be handed to DeleteFileIfExist in one pass.
            List<string> allFiles = new List<string>(Screenshots.Count + Files.Count);
            allFiles.AddRange(Screenshots);
            allFiles.AddRange(Files);
            foreach (var file in allFiles)
            {
                DeleteFileIfExist(file);
            }

            allFiles.Clear();
            Screenshots.Clear();
            Files.Clear();
            // Cancelling and unhooking both handlers keeps a worker that is still running from
            // finalizing or touching this window once it has closed.
            m_harvesterWorker.CancelAsync();
            m_harvesterWorker.DoWork -= OnBackgroundWorkerDoWork;
            m_harvesterWorker.RunWorkerCompleted -= OnBackgroundWorkerCompleted;
            m_harvesterWorker.Dispose();

            // We force the collection of our SendFeedbackDlg instance since it is the only object
            // with pointer to BitmapSource to allow releasing of the memory right away
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, false);
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>
    /// Converter that allows image files on disk to display in WPF Image elements
    /// using a binding that passes in the source to the file as a string.
    ///
    /// This converter also allows decoding to smaller sizes on disk by passing
    /// in a DecodeWidth parameter for the converter (ConverterParameter) that
    /// decodes the image to the desired target size. The original aspect ratio
    /// of the Bitmap is preserved.
    /// </summary>
    [ValueConversion(typeof(string), typeof(BitmapImage))]
    public sealed class UriToBitmapConverter : IValueConverter
    {
        /// <summary>
        /// Always returns a BitmapImage; when the path is null, missing, or the decode fails, it
        /// returns an empty image instead of throwing, and the failure is traced.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bitmap = new BitmapImage();

            var file = value as string;
            if (file != null && File.Exists(file))
            {
                try
                {
                    // OnLoad caching decodes the whole image during EndInit, so the stream can
                    // close at the end of this block and the file is not kept locked.
                    using (var fileStream = new FileStream(file, FileMode.Open))
                    {
                        bitmap.BeginInit();

                        int decodePixelWidth;
                        // A numeric parameter such as "120" decodes the image 120 pixels wide,
                        // with the height scaled to keep its aspect ratio; any other parameter is
                        // ignored.
                        if (parameter != null && int.TryParse(parameter.ToString(), out decodePixelWidth))
                            bitmap.DecodePixelWidth = decodePixelWidth;

                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = fileStream;
                        bitmap.EndInit();
                        // Freezing makes the finished image read-only and usable from other
                        // threads.
                        bitmap.Freeze();
                    }
                }
                catch (Exception e)
                {
                    ApplicationDiagnostic.Trace("Unable to create image", e);
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Converts a [bound] value to the source property type.
        /// </summary>
        /// <param name="value">
        /// The value that is produced by the binding target.
        /// </param>
        /// <param name="targetType">
        /// The type to convert to (string)
        /// </param>
        /// <param name="parameter">
        /// The converter parameter to use.
        /// </param>
        /// <param name="culture">
        /// The culture to use in the converter.
        /// </param>
        /// <returns>
        /// A converted value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
