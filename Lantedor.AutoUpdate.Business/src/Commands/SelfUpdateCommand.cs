/*
 * Performs an in-place update of a service: the argument array is parsed, the service is stopped,
 * an installer is run as a child process, and the service is started again. Execute drives the
 * whole sequence and reports its outcome as status changes (EndError, EndSuccessful or
 * EndException) rather than through return values or thrown exceptions. Update and
 * StartUpdateProcess handle the installer run: they first wait for the installer to be free, then
 * retry the launch once on a Win32Exception. Installer arguments go through
 * HideSensitiveDataInInstallationArguments before being logged, while the installer itself
 * receives them unchanged.
 */
namespace Lantedor.AutoUpdate.Business.Commands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;

    using Lantedor.Diagnostics.Logging;

    using TelroTo.Common;
    using TelroTo.Common.Attributes;
    using TelroTo.Common.CommandStructure;
    using TelroTo.Common.Events;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Resources;

    public class SelfUpdateCommand : CommandExecutor, IBusinessCommand
    {
        #region Fields

        private readonly ICommandParameterManager m_parameterManager;

        private readonly IProcessManager m_processManager;

        private readonly IRegistryManager m_registryManager;

        private readonly IServiceManager m_serviceManager;

        private readonly ILogger m_logger;

        #endregion

        #region Events

        /// <summary>
        /// Raised for each status change that the base class reports through
        /// CommandStatusChangedHandler; the link is made in the constructor.
        /// </summary>
        public event EventHandler<CommandStatusChangedArgs> CommandStatusChanged;

        #endregion

        #region Constructors and Destructors

        public SelfUpdateCommand(ICommandParameterManager parameterManager, IProcessManager processManager, IRegistryManager registryManager, IServiceManager serviceManager)
        {
            m_parameterManager = parameterManager;
            m_processManager = processManager;
            m_registryManager = registryManager;
            m_serviceManager = serviceManager;
            // Falls back to the null logger when no instance logger is created, so later Trace
            // calls need no null check.
            m_logger = GlobalLogManager.CreateInstanceLogger(this, "SelfUpdateCommand") ?? GlobalLogManager.NullLogger;

            // Forwards the base class's status notifications to the public CommandStatusChanged
            // event that IBusinessCommand callers subscribe to.
            this.CommandStatusChangedHandler += this.FireCommandStatusChanged;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Only the overload that takes parameters does any work; this one always throws.
        /// </summary>
        public void Execute()
        {
            throw new NotSupportedException();
        }

        public void Execute(object parameters)
        {
            try
            {
                // Parameters must be a non-null string[]; any other value throws here and ends in
                // the catch block with EndException.
                m_parameterManager.ValidateParameterType(typeof(string[]), parameters);
                SelfUpdaterArguments arguments = (new ArgumentsParser<SelfUpdaterArguments>()).Parse(parameters as string[]);

                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_APPLICATION_NAME, arguments.ApplicationName));
                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_EXUCUTABLE_PATH, arguments.ExecutablePath));
                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_INSTALLER_ARGUMENTS, HideSensitiveDataInInstallationArguments(arguments.InstallerArguments)));
                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_INSTALLER_LOCATION, arguments.InstallerLocation));
                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_SERVICE_NAME, arguments.ServiceName));

                // Only these three values are required, and ApplicationName and ExecutablePath are
                // only logged. Failing here ends with EndError before the service is touched.
                if (String.IsNullOrEmpty(arguments.InstallerArguments) ||
                    String.IsNullOrEmpty(arguments.InstallerLocation) ||
                    String.IsNullOrEmpty(arguments.ServiceName))
                {
                    m_logger.TraceError(String.Format(CommonResources.STE_LOG_INVALID_ARGUMENTS));
                    this.InvokeCommandStatusChanged(CommandState.EndError);
                    return;
                }

                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_STOPPING_X, arguments.ServiceName));
                // If the service cannot be stopped, nothing is installed and no restart is
                // attempted.
                if (!m_serviceManager.StopService(arguments.ServiceName))
                {
                    m_logger.TraceWarning(CommonResources.STE_LOG_CLOSE_UPDATE_APPLICATION_FAILED);
                    this.InvokeCommandStatusChanged(CommandState.EndError, String.Format("Unable to stop {0}.", arguments.ServiceName));
                    return;
                }

                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_INSTALLER_LOCATION_INSTALLER_ARGS, arguments.InstallerLocation, HideSensitiveDataInInstallationArguments(arguments.InstallerArguments)));
                var isSuccess = Update(arguments.InstallerLocation, arguments.InstallerArguments);

                // The service is restarted even when Update returned false, because it was stopped
                // above.
                m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_STARTING_X, arguments.ServiceName));
                var isStarted = m_serviceManager.StartService(arguments.ServiceName);
                
                string errorDescription = string.Empty;
                if (!isSuccess)
                {
                    errorDescription = string.Format("Installation failed: An error occurred when updating {0}.", arguments.ApplicationName);
                    m_logger.TraceWarning(errorDescription);
                }
                // When both steps fail, the restart message overwrites the installer message, so
                // only "Unable to restart the updated application" is reported.
                if (!isStarted)
                {
                    errorDescription = "Unable to restart the updated application";
                    m_logger.TraceWarning(errorDescription);
                }
                if (!isSuccess || !isStarted)
                {
                    this.InvokeCommandStatusChanged(CommandState.EndError, errorDescription);
                    return;
                }

                this.InvokeCommandStatusChanged(CommandState.EndSuccessful);   
            }
            catch (Exception e)
            {
                m_logger.TraceError(e, CommonResources.STE_LOG_ERROR_UNHANDLED);
                // Parses the arguments again because the variable from the try block is out of
                // scope here; the service is then started whichever step threw.
                var arguments = (new ArgumentsParser<SelfUpdaterArguments>()).Parse(parameters as string[]);

                // If success or not we restart the service.
                if (!string.IsNullOrEmpty(arguments.ServiceName))
                {
                    m_serviceManager.StartService(arguments.ServiceName);
                }

                this.InvokeCommandStatusChanged(CommandState.EndException);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks for null because the event holds no delegate until someone subscribes.
        /// </summary>
        private void FireCommandStatusChanged(object sender, CommandStatusChangedArgs commandStatusChangedArgs)
        {
            if (this.CommandStatusChanged != null)
            {
                this.CommandStatusChanged(sender, commandStatusChangedArgs);
            }
        }
        
        /// <summary>
        /// Returns true only when the installer file exists, WaitForInstallerServiceToBeFree
        /// succeeds within the five-minute TimeSpan, and the process exits with code 0. Each
        /// failure is logged and returns false.
        /// </summary>
        private bool Update(string installerPath, string installerArguments)
        {
            if (!File.Exists(installerPath))
            {
                m_logger.TraceError(String.Format(CommonResources.STE_LOG_INSTALLER_NOT_FOUND, installerPath));
                return false;
            }

            m_logger.TraceInformation(CommonResources.STE_LOG_STARTING_INSTALLATION);
            m_logger.TraceInformation(String.Format(CommonResources.STE_LOG_INSTALLER_PATH_INSTALLER_ARGS_TIME_TO, installerPath, HideSensitiveDataInInstallationArguments(installerArguments), 1200000));
            if (!m_processManager.WaitForInstallerServiceToBeFree(new TimeSpan(0, 5, 0)))
            {
                m_logger.TraceWarning(String.Format(CommonResources.STE_INSTALLATION_CURRENTLY_RUNNING, "Lantedor Update Service"));
                return false;
            }

            // The same 1200000 written to the log line above is given to the process manager as
            // timeToInstall.
            int exitCode = this.StartUpdateProcess(installerPath, installerArguments, 1200000);

            m_logger.TraceInformation(CommonResources.STE_LOG_ENDING_INSTALLATION);
            string logString = String.Format(CommonResources.STE_LOG_INSTALLER_EXIT_CODE, exitCode);
            if (exitCode == 0)
            {
                m_logger.TraceInformation(logString);
            }
            else
            {
                m_logger.TraceWarning(logString);
            }

            return exitCode == 0;
        }

        /// <summary>
        /// Tries StartProcess with its last argument true. On a Win32Exception it logs the error
        /// and retries once with false; an exception from the retry propagates to Execute's catch
        /// block.
        /// </summary>
        private int StartUpdateProcess(string installerPath, string installerArguments, int timeToInstall)
        {
            int exitCode;
            try
            {
                exitCode = m_processManager.StartProcess(installerPath, installerArguments, timeToInstall, true);
            }
            catch (Win32Exception e)
            {
                m_logger.TraceError(e, CommonResources.STE_LOG_START_SELF_UPDATE_FAILED);
                m_logger.TraceInformation(CommonResources.STE_LOG_SELF_UPDATE_NO_SHELL);
                exitCode = m_processManager.StartProcess(installerPath, installerArguments, timeToInstall, false);
            }

            return exitCode;
        }
        
        /// <summary>
        /// Used for every log line that shows installer arguments; Execute and Update still pass
        /// the unmodified string to the installer.
        /// </summary>
        private string HideSensitiveDataInInstallationArguments(string args)
        {
            var sensitiveTokens = new List<string>
                                      {
                                          "GUS_SERVICEUSERNAME=",
                                          "GUS_SERVICEPASSWORD="
                                      };
            return DataObfuscator.ObfuscateDataAfterFirstOccurence(args, sensitiveTokens);
        }

        #endregion
    }
}
