using System.Linq;
using System.Windows;
using APIBridge.Metro.Services;
using APIBridge.Metro.ViewModels;

namespace APIBridge.Metro
{
    /// <summary>
    /// The application: holds the one Security Center service and the log shared by all steps, and
    /// opens the main window. Started with --install-service (after the UAC elevation of the Windows
    /// Service step) it marks AutoInstallService, so the main view model goes on with the install.
    /// </summary>
    public partial class App : Application
    {
        public static LantedorService LantedorService { get; } = new LantedorService();

        public static LoggingService LoggingService => Services.LoggingService.Instance;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            SentryReport.Init();
            if (e.Args.Contains("--install-service"))
                Properties["AutoInstallService"] = true;
            var window = new MainWindow { DataContext = new MainViewModel() };
            MainWindow = window;
            window.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            LantedorService.Dispose();
            base.OnExit(e);
        }
    }
}
