/*
 * Adds mobile server checks on top of the base version check. Only when the version matched, it
 * verifies that the mobile service is running and that the two ports in its configuration file are
 * listening. Each failure becomes an error result, and the per-service and per-port states are
 * logged. Any exception during these checks is logged and reported as both a port failure and a
 * service failure.
 */
using TelroTo.Business.Helpers;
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

namespace TelroTo.Business.InstallerValidators
{
    public class MobileInstallerValidator : InstallerValidator
    {
        private readonly IMobileConfigurationFolderManager _mobileConfigurationFolderManager;
        /// <summary>
        /// This name is joined to the configuration folder that is resolved from the product's
        /// installed location.
        /// </summary>
        private const string MOBILE_CONFIGURATION_FILE_NAME = "Lantedor.Mobile.Server.exe.gconfig";

        public MobileInstallerValidator(IServiceManager serviceManager, IXmlManager xmlManager, IRegistryManager registryManager, GpackItem gpackItem, ILogHelperFactory logHelperFactory, IMobileConfigurationFolderManager mobileConfigurationFolderManager)
            : base(serviceManager, xmlManager, registryManager, gpackItem, logHelperFactory)
        {
            _mobileConfigurationFolderManager = mobileConfigurationFolderManager;
        }

        public override InstallationValidations Validate(string displayName)
        {
            var returnResults = base.Validate(displayName);

            Dictionary<int, bool> portCheckResults = null;
            Dictionary<string, bool> serviceCheckResult = null;
            // Start as true so a failed version check, which skips these checks, reports no port or
            // service failure.
            var portValidationResult = true;
            var serviceValidationResult = true;
            try
            {
                // An empty list here means the base version check passed, because that check adds
                // nothing on success.
                if (returnResults.Validations.Count == 0)
                {
                    // Services are checked before ports, and the port check can then block for up
                    // to the default 600 seconds.
                    serviceValidationResult = ValidateServicesRunning(out serviceCheckResult);
                    portValidationResult = ValidatePortListening(out portCheckResults, displayName);
                }
                
            }
            catch (Exception e)
            {
                // Both flags are cleared even when the service check finished successfully before
                // the port check threw.
                portValidationResult = false;
                serviceValidationResult = false;
                m_logger.TraceError(e, CommonResources.STE_LOG_FAILED_VALIDATION_MOBILE_INSTALLATION);
            }

            if (!portValidationResult) returnResults.Validations.Add(new InstallationValidationResult(CommonResources.STE_INSTALL_FAILED_TO_VALIDATE_PORTS, 0, InstallationValidationResult.MessageType.Error));
            // Logging only happens for dictionaries that were produced. If the exception came from
            // the port check, the service states are still logged, but as a Failure.
            if (portCheckResults != null) LogListeningPorts(portCheckResults, portValidationResult);
            if (!serviceValidationResult) returnResults.Validations.Add(new InstallationValidationResult(CommonResources.STE_INSTALL_FAILED_TO_START_LANTEDOR_SERVICE, 0, InstallationValidationResult.MessageType.Error));
            if (serviceCheckResult != null) LogRunningServices(serviceCheckResult, serviceValidationResult);

            return returnResults;
        }

        internal bool ValidatePortListening(out Dictionary<int, bool> portCheckResults, string displayName)
        {
            var productInstalledLocation = m_registryManager.GetProductInstalledLocationByProductName(displayName);
            var configurationFolder= _mobileConfigurationFolderManager.GetConfigurationFolderPath(productInstalledLocation);
            var mobileConfigurationFilePath = Path.Combine(configurationFolder, MOBILE_CONFIGURATION_FILE_NAME);
            // Both attributes are read from the same file. If they hold the same port, it is
            // checked only once.
            var portsToValidate =
                GetPorts(
                    new Dictionary<string, string>
                    {
                        {"configuration/gNetServer/@gNetServerPort", mobileConfigurationFilePath},
                        {"configuration/gNetServer/@webServerPort", mobileConfigurationFilePath}
                    }).ToList();

            portCheckResults = GetListeningPorts(portsToValidate);
            return IsPortValidationSuccessful(portCheckResults);
        }

        internal bool ValidateServicesRunning(out Dictionary<string, bool> servicesToValidate)
        {
            // The service starts as false, and ValidateRunningServices flips it to true only if it
            // is running.
            servicesToValidate = new Dictionary<string, bool>
            {
                {"LantedorSecurityCenterMobileServer", false}
            };

            return ValidateRunningServices(servicesToValidate);
        }
    }
}
