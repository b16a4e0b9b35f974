/*
 * Base class for checks after installation. Validate looks up the version registered under a
 * display name and adds an error result unless it exactly equals the package item's expected
 * version. Derived validators build on this with the protected helpers. GetPorts reads port
 * numbers from XML configuration files. GetListeningPorts polls active TCP listeners until every
 * expected port is listening or a timeout passes. ValidateRunningServices marks services that are
 * running, and the Log helpers trace per-port and per-service states. All shared state is the
 * readonly injected managers and the item.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.AsyncResults;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace TelroTo.Business.InstallerValidators
{
    public abstract class InstallerValidator : IInstallerValidator
    {
        protected readonly GpackItem m_gpackItem;
        protected readonly ILoggerHelper m_logger;
        protected readonly IRegistryManager m_registryManager;
        protected readonly IServiceManager m_serviceManager;
        protected readonly IXmlManager m_xmlManager;

        protected InstallerValidator(IServiceManager serviceManager, IXmlManager xmlManager,
            IRegistryManager registryManager, GpackItem gpackItem, ILogHelperFactory logHelperFactory)
        {
            m_serviceManager = serviceManager;
            m_xmlManager = xmlManager;
            m_registryManager = registryManager;
            m_gpackItem = gpackItem;
            // The logger category is always the base class name, so derived validators log under
            // it too.
            m_logger = logHelperFactory.CreateLoggerHelper(nameof(InstallerValidator));
        }

        public virtual InstallationValidations Validate(string displayName)
        {
            var returnResults = new InstallationValidations();

            var version = m_registryManager.GetProductVersionByProductName(displayName);
            m_logger.TraceInformation(string.Format(CommonResources.STE_LOG_VALIDATE_INSTALLATION, displayName,
                version));
            // The version must match exactly. A newer installed version fails just like an older
            // one, and a missing version on either side fails too.
            if (!ValidateVersion(m_gpackItem.Version, version))
            {
                returnResults.Validations.Add(new InstallationValidationResult(
                    CommonResources.STE_FAILURE_INSTALLATION_FAILED_REAPPLY_UPDATES, 0,
                    InstallationValidationResult.MessageType.Error));
            }
            return returnResults;
        }

        protected IEnumerable<int> CheckPorts(IEnumerable<int> portsToCheck)
        {
            // The listener list is read once per call. Only IPv4 and IPv6 listeners count, on any
            // local address. The result is the expected ports that have a listener, in input order
            // and with any duplicates kept.
            var properties = IPGlobalProperties.GetIPGlobalProperties();
            var endPoints = properties.GetActiveTcpListeners().Where(x =>
                x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ||
                x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6);
            return portsToCheck.Where(expectedPort => endPoints.Any(e => e.Port == expectedPort));
        }

        /// <summary>
        /// Both timeout and pingInterval are in seconds. With the defaults, the method blocks the
        /// calling thread for up to 600 seconds, polling about every 10 seconds, so roughly 60
        /// checks.
        /// </summary>
        protected Dictionary<int, bool> GetListeningPorts(IEnumerable<int> ports, int timeout = 600, int pingInterval = 10)
        {
            var portCheckResults = new Dictionary<int, bool>();

            var endTime = DateTime.Now.AddSeconds(timeout);
            // Materializing the input lets it be enumerated only once and gives a Length to
            // compare against.
            var portsArray = ports as int[] ?? ports.ToArray();

            var listeningPorts = new List<int>();
            // If the timeout is zero or negative, the loop never runs, so every port is reported
            // as not listening. An empty port list breaks on the first pass because 0 equals 0.
            while (DateTime.Now < endTime)
            {
                listeningPorts = CheckPorts(portsArray).ToList();
                if (listeningPorts.Count == portsArray.Length) break;

                Thread.Sleep(pingInterval * 1000);
            }
            // A duplicate port in the input makes Add throw. Ports coming from GetPorts are
            // already distinct.
            foreach (var port in portsArray)
            {
                var isListening = listeningPorts.Contains(port);
                portCheckResults.Add(port, isListening);
            }

            return portCheckResults;
        }

        protected IEnumerable<int> GetPorts(Dictionary<string, string> configurationFilesPath)
        {
            var ports = new List<int>();

            // Each key is an attribute path, and each value is the configuration file to read it
            // from. The file is loaded again for every entry, even when entries share a file.
            foreach (var fileEntry in configurationFilesPath)
            {
                if (!File.Exists(fileEntry.Value))
                {
                    throw new ApplicationException(string.Format(CommonResources.STE_CONFIGURATION_FILE_NOT_FOUND, fileEntry));
                }

                var xDocument = m_xmlManager.Load(fileEntry.Value);

                var portStringValue = m_xmlManager.GetXmlAttributeValue(xDocument, fileEntry.Key);

                // A missing or empty attribute is skipped. A non-numeric or out-of-range value
                // makes int.Parse throw.
                if (!string.IsNullOrEmpty(portStringValue)) ports.Add(int.Parse(portStringValue));
            }

            // Distinct means that two attributes set to the same port, for example 8080 and 8080,
            // produce a single check.
            return ports.Distinct();
        }

        protected bool IsPortValidationSuccessful(Dictionary<int, bool> portCheckResults)
        {
            // An empty result set counts as success, because All over no elements is true.
            return portCheckResults.All(portResult => portResult.Value);
        }

        protected void LogListeningPorts(Dictionary<int, bool> portCheckResult, bool validationResult)
        {
            var result = validationResult ? "Success" : "Failure";
            m_logger.TraceInformation(CommonResources.STE_LOG_VALIDATION_LISTENING_PORTS, result);

            foreach (var portCheck in portCheckResult)
            {
                var portCheckStringValue = portCheck.Value ? "Listening" : "Not Listening";
                m_logger.TraceInformation(CommonResources.STE_LOG_PORT_NUMBER_STATE, portCheck.Key, portCheckStringValue);
            }
        }

        protected void LogRunningServices(Dictionary<string, bool> serviceCheckResult, bool validationResult)
        {
            var result = validationResult ? "Success" : "Failure";
            m_logger.TraceInformation(CommonResources.STE_LOG_VALIDATION_RUNNING_SERVICES_RESULT, result);
            foreach (var serviceCheck in serviceCheckResult)
            {
                var serviceCheckStringValue = serviceCheck.Value ? "Running" : "Not Running";
                m_logger.TraceInformation(CommonResources.STE_LOG_SERVICE_NAME_STATE, serviceCheck.Key,
                    serviceCheckStringValue);
            }
        }

        protected bool ValidateRunningServices(Dictionary<string, bool> serviceCheckResult)
        {
            // The keys are copied first so the dictionary can be written while iterating. Entries
            // are only ever set to true and never reset to false.
            foreach (var serviceName in serviceCheckResult.Keys.ToList().Where(serviceName => m_serviceManager.IsServiceRunning(serviceName)))
                serviceCheckResult[serviceName] = true;
            // Succeeds only if every listed service was running or was already marked true.
            return !serviceCheckResult.ContainsValue(false);
        }

        internal bool ValidateVersion(Version expectedVersion, Version installedVersion)
        {
            if (expectedVersion == null || installedVersion == null) return false;

            // Version.CompareTo treats unset components as lower, so an expected 1.2 does not
            // equal an installed 1.2.0 and fails here.
            return expectedVersion.CompareTo(installedVersion) == 0;
        }
    }
}
