/*
 * Acts as the main window's view model: it builds a fixed, ordered list of navigation steps, each
 * pairing a title with a view whose DataContext is set here, and logs every selection. It turns
 * the SDK service's logon status events into the IsConnected and ConnectionStatus values the
 * window binds to. Footer commands open web pages through the shell or run the UI test routine.
 * After construction it may jump to the Windows Service step and start an install, if the
 * application properties carry the flag for it.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;
using APIBridge.Metro.Views;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Every step's view and view model is created in the constructor, before any step is shown, so
    /// each page keeps its state while the user moves between steps.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Starting texts for the status bindings; OnDisconnected restores the same "Not Connected"
        /// text later.
        /// </summary>
        private string _statusMessage = "Ready";
        private bool _isConnected;
        private string _connectionStatus = "Not Connected";
        private StepViewModel _selectedStep;

        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public bool IsConnected
        {
            get => _isConnected;
            set => SetProperty(ref _isConnected, value);
        }

        public string ConnectionStatus
        {
            get => _connectionStatus;
            set => SetProperty(ref _connectionStatus, value);
        }

        /// <summary>
        /// Read-only display string of the executing assembly's version.
        /// </summary>
        public string AppVersionDisplay
        {
            get
            {
                var v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return v != null ? $"Version {v}" : "Version unknown";
            }
        }

        /// <summary>
        /// Calls SdkInfoService on every read rather than caching, and falls back to a fixed label
        /// when the reported version is null or empty.
        /// </summary>
        public string SdkVersionDisplay
        {
            get
            {
                var info = APIBridge.Metro.Services.SdkInfoService.GetLoaded();
                return !string.IsNullOrEmpty(info.AssemblyVersion)
                    ? $"SDK {info.AssemblyVersion}"
                    : "SDK unknown";
            }
        }

        /// <summary>
        /// Holds real steps and spacer entries in display order; a spacer has the title
        /// "---SPACER---" and null Content, so code reading this list must allow for steps without
        /// content.
        /// </summary>
        public ObservableCollection<StepViewModel> Steps { get; } = new();

        public StepViewModel SelectedStep
        {
            get => _selectedStep;
            // OnSelectedStepChanged runs on every assignment, whatever SetProperty decides, so
            // assigning the current step again still writes a navigation log entry.
            set
            {
                SetProperty(ref _selectedStep, value);
                OnSelectedStepChanged(value);
            }
        }

        // Log Panel (shared across all views)
        public LogPanelViewModel LogPanel { get; }

        // Footer Links
        public RelayCommand OpenPrivacyPolicyCommand { get; }
        public RelayCommand OpenPciDssCommand { get; }
        public RelayCommand OpenContactUsCommand { get; }
        public RelayCommand OpenLantedorWebsiteCommand { get; }
        public RelayCommand RunComprehensiveTestCommand { get; }

        /// <summary>
        /// Footer commands come first, then the logon event subscription, then the step list, and
        /// the step list must exist before SelectedStep and CheckAutoInstallService read it.
        /// </summary>
        public MainViewModel()
        {
            // Initialize Log Panel
            LogPanel = new LogPanelViewModel();

            // Initialize footer commands
            OpenPrivacyPolicyCommand = new RelayCommand(OpenPrivacyPolicy);
            OpenPciDssCommand = new RelayCommand(OpenPciDss);
            OpenContactUsCommand = new RelayCommand(OpenContactUs);
            OpenLantedorWebsiteCommand = new RelayCommand(OpenLantedorWebsite);
            // RelayCommand takes a plain action here, so the test task is started from an async
            // lambda and the command itself does not wait for it to finish.
            RunComprehensiveTestCommand = new RelayCommand(async () => await RunComprehensiveTest());

            // Welcome message
            var loggingService = APIBridge.Metro.Services.LoggingService.Instance;
            loggingService.LogInfo("Northwind Streaming Security Center Data Bridge initialized");
            loggingService.LogInfo("Version: 0.7.3.27 | SDK: Lantedor Security Center 5.9");
            loggingService.LogDebug("Main view model created");

            // Subscribe to connection events
            App.LantedorService.LogonStatusChanged += OnLantedorLogonStatusChanged;

            // Initialize navigation steps — organized into logical sections with visual spacers
            // Group 1: Getting Started (Setup)
            Steps.Add(new StepViewModel { Title = "Connectivity & Permissions", Content = new ConnectivityVerificationView { DataContext = new ConnectivityVerificationViewModel() } });
            // Spacers separate the groups in the list; a step inserted between groups moves every
            // later index, though only Steps[0] and the "Windows Service" title are looked up in
            // this file.
            Steps.Add(new StepViewModel { Title = "Connect to Security Center", Content = new ConnectSecurityView { DataContext = new ConnectSecurityViewModel() } });
            // Visual spacer after Getting Started
            Steps.Add(new StepViewModel { Title = "---SPACER---", Content = null });

            // Group 2: Discovery (View Data)
            Steps.Add(new StepViewModel { Title = "List Cameras", Content = new ListCamerasView { DataContext = new ListCamerasViewModel() } });
            Steps.Add(new StepViewModel { Title = "List Decoders", Content = new ListDecodersView { DataContext = new ListDecodersViewModel() } });
            Steps.Add(new StepViewModel { Title = "List All Entities", Content = new ListEntitiesView { DataContext = new ListEntitiesViewModel() } });
            Steps.Add(new StepViewModel { Title = "Review Data", Content = new ReviewDataView { DataContext = new ReviewDataViewModel() } });
            // Visual spacer after Discovery
            Steps.Add(new StepViewModel { Title = "---SPACER---", Content = null });

            // Group 3: Monitor & Decoder Management (Modify)
            Steps.Add(new StepViewModel { Title = "Associate Monitors Evenly", Content = new UpdateDecoderNamesView { DataContext = new UpdateDecoderNamesViewModel() } });
            Steps.Add(new StepViewModel { Title = "Sync Decoder Names", Content = new DecoderNameSyncView { DataContext = new DecoderNameSyncViewModel() } });
            Steps.Add(new StepViewModel { Title = "Apply Associations", Content = new AssociateMonitorsView { DataContext = new AssociateMonitorsViewModel() } });
            Steps.Add(new StepViewModel { Title = "Bulk CSV Association", Content = new BulkAssociationView { DataContext = new BulkAssociationViewModel() } });
            Steps.Add(new StepViewModel { Title = "Duplicate Detector", Content = new DuplicateDetectorView { DataContext = new DuplicateDetectorViewModel() } });
            Steps.Add(new StepViewModel { Title = "Reassociate Unit", Content = new ReassociateUnitView { DataContext = new ReassociateUnitViewModel() } });
            Steps.Add(new StepViewModel { Title = "Macro Generator", Content = new MacroGeneratorView { DataContext = new MacroGeneratorViewModel() } });
            Steps.Add(new StepViewModel { Title = "Camera Stream Cycler", Content = new StreamCycleView { DataContext = new StreamCycleViewModel() } });
            Steps.Add(new StepViewModel { Title = "Unconnected Decoders", Content = new UnconnectedDecodersView { DataContext = new UnconnectedDecodersViewModel() } });
            // The only step whose view model receives the SDK service and the logger through its
            // constructor instead of creating its own.
            Steps.Add(new StepViewModel { Title = "Mismatched Connections", Content = new MismatchedConnectionsView { DataContext = new MismatchedConnectionsViewModel(App.LantedorService, LoggingService.Instance) } });
            Steps.Add(new StepViewModel { Title = "Add to Partition", Content = new AddCamerasToPartitionView { DataContext = new AddCamerasToPartitionViewModel() } });
            Steps.Add(new StepViewModel { Title = "Organize Areas", Content = new OrganizeAreasView { DataContext = new OrganizeAreasViewModel() } });
            // Visual spacer after Management
            Steps.Add(new StepViewModel { Title = "---SPACER---", Content = null });

            // Group 4: Data Export
            Steps.Add(new StepViewModel { Title = "Forge & Export Data", Content = new ExportDataView { DataContext = new ExportDataViewModel() } });
            Steps.Add(new StepViewModel { Title = "Extract Archive State", Content = new ArchiveExtractorView { DataContext = new ArchiveExtractorViewModel() } });
            Steps.Add(new StepViewModel { Title = "Parallel Bulk Export", Content = new BulkParallelExportView() });
            // Visual spacer after Data Extraction
            Steps.Add(new StepViewModel { Title = "---SPACER---", Content = null });

            // Group 5: Application (Settings and Service at end)
            Steps.Add(new StepViewModel { Title = "Settings", Content = new SettingsView { DataContext = new SettingsViewModel() } });
            Steps.Add(new StepViewModel { Title = "Windows Service", Content = new WindowsServiceView { DataContext = new WindowsServiceViewModel() } });

            // Log navigation summary
            loggingService.LogInfo($"Total navigation items: {Steps.Count}");

            // Select the first step to avoid blank initial content
            SelectedStep = Steps[0];

            // Check for auto-install flag after UAC elevation
            CheckAutoInstallService();
        }

        /// <summary>
        /// Called from the constructor and not awaited: it runs up to its first delay, the
        /// constructor then returns, and the rest runs later on the UI context.
        /// </summary>
        private async void CheckAutoInstallService()
        {
            // The "AutoInstallService" key only has to be present in the application properties;
            // its value is never read.
            if (System.Windows.Application.Current.Properties.Contains("AutoInstallService"))
            {
                await Task.Delay(500); // Wait for UI to settle

                // Find the Windows Service step and navigate to it
                var windowsServiceStep = System.Linq.Enumerable.FirstOrDefault(Steps, s => s.Title == "Windows Service");

                if (windowsServiceStep != null)
                {
                    // Selecting the step shows the page, and the second delay gives the view time
                    // to load before its command runs.
                    SelectedStep = windowsServiceStep;
                    await Task.Delay(500); // Wait for view to load

                    // Get the WindowsServiceView and trigger installation
                    if (windowsServiceStep.Content is WindowsServiceView view &&
                        view.DataContext is WindowsServiceViewModel viewModel)
                    {
                        APIBridge.Metro.Services.LoggingService.Instance.LogInfo("Auto-installing Windows Service after UAC elevation");
                        viewModel.InstallServiceCommand.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// Success is the only status that sets IsConnected to true, and only Success, Lost and
        /// Failure write a log line among the named cases.
        /// </summary>
        private void OnLantedorLogonStatusChanged(object sender, LogonStatusChangedEventArgs e)
        {
            var logging = APIBridge.Metro.Services.LoggingService.Instance;

            switch (e.Status)
            {
                case ConnectionStateCode.Success:
                    IsConnected = true;
                    ConnectionStatus = "Connected";
                    logging.LogSuccess("Successfully connected to Lantedor Security Center");
                    break;
                case ConnectionStateCode.Lost:
                    IsConnected = false;
                    ConnectionStatus = "Connection Lost";
                    logging.LogError("Lost connection to Lantedor Security Center");
                    break;
                case ConnectionStateCode.Failure:
                    IsConnected = false;
                    ConnectionStatus = "Connection Failed";
                    logging.LogError("Failed to connect to Lantedor Security Center");
                    break;
                case ConnectionStateCode.InvalidCredentials:
                    IsConnected = false;
                    ConnectionStatus = "Invalid Credentials";
                    break;
                case ConnectionStateCode.Connecting:
                    IsConnected = false;
                    ConnectionStatus = "Connecting...";
                    break;
                case ConnectionStateCode.Authenticating:
                    IsConnected = false;
                    ConnectionStatus = "Authenticating...";
                    break;
                default:
                    // Statuses not named above show their enum name and keep whatever IsConnected
                    // value was last set.
                    ConnectionStatus = e.Status.ToString();
                    logging.LogInfo($"Connection status: {e.Status}");
                    break;
            }
        }

        /// <summary>
        /// Public so other code can reset the display; it changes only these two properties and
        /// writes no log entry.
        /// </summary>
        public void OnDisconnected()
        {
            IsConnected = false;
            ConnectionStatus = "Not Connected";
        }

        private void OpenPrivacyPolicy()
        {
            try
            {
                // UseShellExecute hands the address to the system's default handler, which is
                // normally the browser; without it Process.Start would try to run the address as a
                // program.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "https://www.vendor.example/privacy",
                    UseShellExecute = true
                });
            }
            catch
            {
                // Silently fail if browser can't be opened
            }
        }

        private void OpenPciDss()
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "https://www.vendor.example/pcidss",
                    UseShellExecute = true
                });
            }
            catch
            {
                // Silently fail if browser can't be opened
            }
        }

        private void OpenContactUs()
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "https://www.vendor.example/contact-us",
                    UseShellExecute = true
                });
            }
            catch
            {
                // Silently fail if browser can't be opened
            }
        }

        private void OpenLantedorWebsite()
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = "https://www.lantedor.com",
                    UseShellExecute = true
                });
            }
            catch
            {
                // Silently fail if browser can't be opened
            }
        }

        /// <summary>
        /// If RunTestsFromUI throws, the completion message is not set and the running message
        /// stays in StatusMessage.
        /// </summary>
        private async Task RunComprehensiveTest()
        {
            StatusMessage = "Running comprehensive system test...";
            await TestingService.RunTestsFromUI();
            StatusMessage = "Test completed - check the log panel for results";
        }

        private void OnSelectedStepChanged(StepViewModel value)
        {
            // Log navigation choices
            if (value != null)
            {
                // A null selection writes nothing; any other selection logs its title, and that
                // includes a spacer if the view lets one be selected.
                APIBridge.Metro.Services.LoggingService.Instance.LogInfo($"Navigated to: {value.Title}");
            }
        }
    }
}
