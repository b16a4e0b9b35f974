/*
 * Wraps Windows service control and queries. The start mode is read through WMI, running state
 * comes from ServiceController, start and stop wait up to one minute, and the database service is
 * found by its display name. IsServiceInstalled compares every installed service name, ignoring
 * case. GetStartupType and StartService call it to return early, while IsServiceRunning and
 * StopService do not check and so raise ServiceController's own exceptions for a missing service.
 * StartService and StopService turn timeouts into false, but only StartService also catches
 * InvalidOperationException.
 */
using System;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.ServiceProcess;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Common.Helpers
{
    public class ServiceManager : IServiceManager
    {
        /// <summary>
        /// One minute, used for both the start wait and the stop wait.
        /// </summary>
        private readonly TimeSpan m_defaultStartTimespan = new TimeSpan(0, 1, 0);
        private readonly ILoggerHelper m_logger;

        /// <summary>
        /// Asks the factory for a logger under the name "ServiceManager".
        /// </summary>
        public ServiceManager(ILogHelperFactory logHelperFactory)
        {
            m_logger = logHelperFactory.CreateLoggerHelper("ServiceManager");
        }

        /// <summary>
        /// Returns Unknown for a service that is not installed. It throws when WMI finds anything
        /// other than exactly one match, and it throws InvalidCastException when the StartMode text
        /// does not match a StartupType member name, ignoring case.
        /// </summary>
        public StartupType GetStartupType(string serviceName)
        {
            if (!IsServiceInstalled(serviceName))
            {
                return StartupType.Unknown;
            }

            // Escapes backslashes before quotes for the WQL string literal, so the backslashes
            // added for quotes are not doubled again. For example, a'b\c becomes a\'b\\c.
            string escapedServiceName = serviceName.Replace("\\", "\\\\").Replace("'", "\\'");

            using (var serviceStartTypeQuery =
                new ManagementObjectSearcher($"SELECT * FROM Win32_service WHERE Name = '{escapedServiceName}'"))
            using (var services = serviceStartTypeQuery.Get())
            {
                if (services.Count != 1)
                {
                    throw new Exception(string.Format(
                        CommonResources.STE_ERROR_INVALID_NUMBER_OF_SERVICE_INSTANCES, serviceName));
                }

                // Single cannot fail here because the count was checked to be exactly one.
                using (var service = services.Cast<ManagementBaseObject>().Single())
                {
                    StartupType elementType;

                    string startMode = service.GetPropertyValue("StartMode").ToString();
                    if (!Enum.TryParse(startMode, true, out elementType))
                    {
                        throw new InvalidCastException(string.Format(CommonResources.STE_INVALID_CAST_EXCEPTION_FORMAT, 
                            startMode));
                    }
                    return elementType;
                }
            }
        }

        /// <summary>
        /// A service name that does not exist makes reading Status throw InvalidOperationException.
        /// </summary>
        public bool IsServiceRunning(string serviceName)
        {
            using (var serviceController = new ServiceController(serviceName))
            {
                return serviceController.Status == ServiceControllerStatus.Running;
            }
        }

        /// <summary>
        /// Calls Start only when the service is Stopped, and otherwise just waits for Running. A
        /// Paused service therefore waits out the full minute and returns false. A missing service,
        /// a start failure or a timeout also returns false after a warning is logged.
        /// </summary>
        public bool StartService(string serviceName)
        {
            try
            {
                if (!IsServiceInstalled(serviceName))
                {
                    m_logger.TraceWarning(CommonResources.STE_LOG_WINDOWS_SERVICE_DOES_NOT_EXIST, serviceName);
                    return false;
                }

                using (var serviceController = new ServiceController(serviceName))
                {
                    if (serviceController.Status == ServiceControllerStatus.Stopped)
                    {
                        serviceController.Start();
                    }

                    // Make sure the service started and didn't crash during startup or failed to start.
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, m_defaultStartTimespan);
                    // Re-reads the status after the wait, so the result reflects the service's
                    // state at return rather than a cached value.
                    serviceController.Refresh();

                    return serviceController.Status == ServiceControllerStatus.Running;
                }
            }
            catch (InvalidOperationException)
            {
                m_logger.TraceWarning(CommonResources.STE_LOG_WINDOWS_SERVICE_NOT_FOUND, serviceName);
                return false;
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                m_logger.TraceWarning(CommonResources.STE_LOG_WINDOWS_SERVICE_START_TIMEDOUT, serviceName);
                return false;
            }
        }

        /// <summary>
        /// Returns true as soon as the wait reaches Stopped, and also returns true for a service
        /// that was already stopped. A timeout returns false, while other exceptions, such as those
        /// for a missing service, reach the caller.
        /// </summary>
        public bool StopService(string serviceName)
        {
            try
            {
                m_logger.TraceInformation(string.Format(CommonResources.STE_LOG_STOPPING_X, serviceName));

                using (var serviceController = new ServiceController(serviceName))
                {
                    if (serviceController.Status != ServiceControllerStatus.Stopped)
                    {
                        serviceController.Stop();
                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, m_defaultStartTimespan);
                        return true;
                    }

                    return serviceController.Status == ServiceControllerStatus.Stopped;
                }
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the service name of the first service whose display name contains "SQL Server
        /// (...)", for example "SQL Server (MSSQLSERVER)". "SQL Server Agent (MSSQLSERVER)" does
        /// not match, because "Agent" comes before the parenthesis. When several services match,
        /// the order from GetServices decides which one is returned. No match, or any exception,
        /// gives an empty string.
        /// </summary>
        public string GetDatabaseServiceName()
        {
            try
            {
                var sqlService = ServiceController.GetServices().FirstOrDefault(y =>
                    Regex.IsMatch(y.DisplayName, @"SQL\sServer\s\(.*\)"));

                if (sqlService != null)
                {
                    return sqlService.ServiceName;
                }
            }
            catch
            {
                // ignored
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches on the service name, not the display name, and ignores case. Only the controller
        /// that was found is disposed; a null result in using is allowed.
        /// </summary>
        private static bool IsServiceInstalled(string serviceName)
        {
            using (ServiceController serviceController = ServiceController.GetServices().FirstOrDefault(s =>
                s.ServiceName.Equals(serviceName, StringComparison.InvariantCultureIgnoreCase)))
            {
                return serviceController != null;
            }
        }
    }
}
