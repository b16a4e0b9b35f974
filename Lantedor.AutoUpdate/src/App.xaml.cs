/*
 * Starts the self-update app. After base startup it hooks a dispatcher exception handler and
 * checks that only one instance runs. It then builds the view model on a business object and
 * command manager, builds the main window, and passes the command-line arguments to the view
 * model. A second instance logs and shuts down. Any failure during startup, or any unhandled
 * dispatcher exception later, is logged and also shuts the app down.
 */
using System;
using TelroTo.Common.Resources;
using Lantedor.Diagnostics.Logging;
using Lantedor.Windows.Controls;
using System.Windows;

namespace Lantedor.AutoUpdate
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : WpfApplication
    {
        private readonly ILogger m_logger;

        #region ctor

        public App()
        {
            // Falls back to the null logger when no instance logger is created, so the handlers
            // below can log without null checks.
            m_logger = GlobalLogManager.CreateInstanceLogger(this, "App") ?? GlobalLogManager.NullLogger;
        }

        #endregion ctor

        #region Event handlers

        private void OnAppDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            m_logger.TraceError(e.Exception, CommonResources.STE_LOG_APPLICATION_UNHANDLED_EXCEPTION);

            // always shut down
            e.Handled = true;

            // Marking the exception handled keeps WPF from treating it as fatal, and Shutdown then
            // ends the app in an orderly way.
            Current.Shutdown();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            m_logger.TraceInformation(CommonResources.STE_LOG_APP_CLOSING);

            base.OnExit(e);
        }

        #endregion Event handlers

        #region Override methods

        protected override void OnStartup(StartupEventArgs startupEventArgs)
        {
            try
            {
                base.OnStartup(startupEventArgs);

                // Registered before the remaining startup steps so dispatcher exceptions raised
                // after this point reach the logging handler.
                DispatcherUnhandledException += OnAppDispatcherUnhandledException;

                // Stays false when the check throws CannotStartSingleInstanceException, so a
                // failed check is treated like another instance already running.
                bool isSingleInstance = false;

                try
                {
                    isSingleInstance = VerifySingleInstance();
                }
                catch (Utils.CannotStartSingleInstanceException)
                {
                    // Do not log the exception and let the executable fast fail
                }

                if (!isSingleInstance)
                {
                    m_logger.TraceError(CommonResources.STE_LOG_APP_ALREADY_RUNNING);

                    Current.Shutdown();
                    // Shutdown does not leave this method, so without the return the window would
                    // still be built and the update still started.
                    return;
                }

                var viewModel = new ViewModel.SelfUpdaterViewModel(new Business.SelfUpdaterBusiness(new Business.Commands.SelfUpdaterCommandManager()));

                // The window subscribes to ApplicationReadyToClose in its constructor, so it must
                // exist before BeginSelfUpdate; if an ending were reported during that call, no
                // handler would be attached yet.
                new MainWindow(viewModel);
                viewModel.BeginSelfUpdate(startupEventArgs.Args);
            }
            catch (Exception exception)
            {
                m_logger.TraceError(exception, CommonResources.STE_LOG_APPLICATION_UNHANDLED_EXCEPTION );
                Current.Shutdown();
            }
        }

        #endregion Override methods
    }
}
