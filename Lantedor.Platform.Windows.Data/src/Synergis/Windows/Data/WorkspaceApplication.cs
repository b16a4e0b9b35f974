using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;
using Lantedor.Utils;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data.Diagnostics;

namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// Base of the workspace client applications: reads the command line, checks that a single instance runs,
    /// shows the splash screen until the workspace is initialized, and traces unhandled exceptions.
    /// </summary>
    public abstract class WorkspaceApplication : WpfApplication
    {
        /// <summary>The splash screen shown while the workspace loads, or null.</summary>
        protected Lantedor.Windows.Controls.SplashScreen m_splashScreen;

        /// <summary>The loading text the splash screen shows.</summary>
        protected string m_loadingStatusText;

        protected WorkspaceApplication()
        {
            Logger = GlobalLogManager.GetClassLogger(GetType());

            // The command line is read here, so that a derived application's Initialize finds it before it calls this one's.
            Parameters = CreateCommandLineArguments();
            ParseCommandLineParameters();
        }

        /// <summary>Gets the workspace the application hosts, once <see cref="Initialize"/> has created it.</summary>
        public Lantedor.Workspace.IWorkspace Workspace { get; private set; }

        /// <summary>Gets the command line arguments, parsed when the application is created.</summary>
        public Lantedor.Windows.Data.CommandLine.DefaultCommandLineArguments Parameters { get; private set; }

        /// <summary>Gets a value indicating whether the application is shutting down.</summary>
        public bool IsExiting { get; protected set; }

        /// <summary>Gets the application's logger.</summary>
        protected ILogger Logger { get; }

        /// <summary>Gets a value indicating whether only one instance of the application may run.</summary>
        protected virtual bool IsSingleInstance => false;

        /// <summary>
        /// Initializes the application: traces the command line, checks the single instance, then skin, splash screen and the workspace.
        /// </summary>
        public virtual void Initialize()
        {
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => OnAppDomainUnhandledException(e);
            DispatcherUnhandledException += OnDispatcherUnhandledException;

            TraceCommandLineParameters();

            if (IsSingleInstance && !VerifySingleInstance() && OnSingleInstanceCheckFailed())
            {
                IsExiting = true;
                Shutdown();
                return;
            }

            InitializeApplicationSkin();

            m_splashScreen = CreateSplashScreen(0, true);

            Workspace = CreateWorkspace();
            if (Workspace != null)
            {
                if (Workspace.IsInitialized)
                    OnWorkspaceInitialized(Workspace, new Lantedor.Workspace.InitializedEventArgs());
                else
                    Workspace.Initialized += OnWorkspaceInitialized;
            }
        }

        /// <summary>Hands the command line of a later instance to this one.</summary>
        public void SignalNextInstance(string commandLine)
        {
            OnStartupNextInstance(new StartupNextInstanceEventArgs(commandLine));
        }

        /// <summary>Creates the workspace the application hosts.</summary>
        protected abstract Lantedor.Workspace.IWorkspace CreateWorkspace();

        /// <summary>Creates the command line argument object; a derived application returns a derived type.</summary>
        protected virtual Lantedor.Windows.Data.CommandLine.DefaultCommandLineArguments CreateCommandLineArguments()
        {
            return new Lantedor.Windows.Data.CommandLine.DefaultCommandLineArguments();
        }

        /// <summary>Reads the process's command line into <see cref="Parameters"/>.</summary>
        protected virtual void ParseCommandLineParameters()
        {
            var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            Lantedor.Utils.CommandLine.Process(Parameters, args, null);
        }

        /// <summary>Traces the command line arguments.</summary>
        protected virtual void TraceCommandLineParameters()
        {
            ApplicationDiagnostic.TraceFormat("Language = {0}", Parameters.Language);
            ApplicationDiagnostic.TraceFormat("Fullscreen = {0}", Parameters.Fullscreen);
            ApplicationDiagnostic.TraceFormat("ForceFullscreen = {0}", Parameters.ForceFullscreen);
        }

        /// <summary>Called when another instance already runs; true when this one must exit.</summary>
        protected virtual bool OnSingleInstanceCheckFailed()
        {
            return true;
        }

        /// <summary>Applies the application's skin.</summary>
        protected virtual void InitializeApplicationSkin()
        {
        }

        /// <summary>Creates the splash screen on the screen of that index (-1: the main screen), shown when asked.</summary>
        protected virtual Lantedor.Windows.Controls.SplashScreen CreateSplashScreen(int screenIndex, bool show)
        {
            var splash = new Lantedor.Windows.Controls.SplashScreen
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = m_loadingStatusText,
            };

            var screens = System.Windows.Forms.Screen.AllScreens;
            if (screenIndex >= 0 && screenIndex < screens.Length)
            {
                var area = screens[screenIndex].WorkingArea;
                splash.WindowStartupLocation = WindowStartupLocation.Manual;
                splash.Left = area.Left;
                splash.Top = area.Top;
            }

            if (show)
                splash.Show();

            return splash;
        }

        /// <summary>Closes the splash screen.</summary>
        protected virtual void CloseSplash()
        {
            m_splashScreen?.Close();
            m_splashScreen = null;
        }

        /// <summary>Called when the workspace is initialized: the splash screen closes.</summary>
        protected virtual void OnWorkspaceInitialized(object sender, Lantedor.Workspace.InitializedEventArgs e)
        {
            if (Workspace != null)
                Workspace.Initialized -= OnWorkspaceInitialized;

            CloseSplash();
        }

        /// <summary>Receives the command line of a later instance.</summary>
        protected virtual void OnStartupNextInstance(StartupNextInstanceEventArgs e)
        {
        }

        /// <summary>Called when the application domain has an unhandled exception.</summary>
        protected virtual void OnAppDomainUnhandledException(UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ex)
                Logger.TraceFatal(ex, "Unhandled exception");
        }

        /// <summary>Called when a dispatcher has an unhandled exception: it is traced.</summary>
        protected virtual void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Logger.TraceError(e.Exception, "Unhandled dispatcher exception");
        }

        protected override void OnExit(ExitEventArgs e)
        {
            IsExiting = true;
            base.OnExit(e);
        }
    }
}
