/*
 * Extends the Security Center validation for server installs. After the inherited checks, it works
 * out the installation type from the installed version. For two installation types only, it waits
 * for Server Admin, then for the Directory, through the REST manager, and then checks the license.
 * Every other type gets the inherited result unchanged. A CustomException from any of these calls
 * adds an informational license-validation message instead of failing the validation.
 */
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.AsyncResults;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System.Collections.Generic;

namespace TelroTo.Business.InstallerValidators
{
    public class SecurityCenterSrInstallerValidator : SecurityCenterInstallerValidator
    {
        private readonly IScRestManager _scRestManager;

        public SecurityCenterSrInstallerValidator(IServiceManager serviceManager, IXmlManager xmlManager, IRegistryManager registryManager, GpackItem gpackItem,
            IScRestManager scRestManager, SecurityCenterMode securityCenterMode, ILogHelperFactory logHelperFactory, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(serviceManager, xmlManager, registryManager, gpackItem, securityCenterMode, logHelperFactory, securityCenterConfigurationFolderManager)
        {
            _scRestManager = scRestManager;
        }

        public override InstallationValidations Validate(string displayName)
        {
            var returnResults = base.Validate(displayName);
            // The version is read again from the registry and used to pick the installation type
            // through the inherited helper.
            var productVersion = m_registryManager.GetProductVersionByProductName(displayName);
            var scConfiguration = GetSecurityCenterConfiguration(productVersion);

            if (scConfiguration != SecurityCenterInstallationType.AllSeparated && scConfiguration != SecurityCenterInstallationType.AllIntegrateWithRemoteDirectory)
            {
                return returnResults;
            }

            try
            {
                // The Server Admin wait is only logged and adds no result. It runs before the
                // Directory wait.
                WaitingForServerAdminToRespond();
                var directoryValidationResults = WaitForDirectoryToRespond();
                foreach (var validationResult in directoryValidationResults)
                {
                    returnResults.Validations.Add(validationResult);
                }

                m_logger.TraceInformation(CommonResources.STE_LOG_VALIDATING_SC_LICENSE);
                // An inactive license is reported as Information, not as an error.
                if (!_scRestManager.GetLicenseDetails().Valid)
                {
                    returnResults.Validations.Add(new InstallationValidationResult(CommonResources.STE_LOG_LICENSE_INACTIVE, 0, InstallationValidationResult.MessageType.Information));
                }
            }
            catch (CustomException)
            {
                returnResults.Validations.Add(new InstallationValidationResult(CommonResources.STE_ERROR_VALIDATING_SECURITY_CENTER_LICENSE, 0, InstallationValidationResult.MessageType.Information));
            }

            return returnResults;
        }

        internal void WaitingForServerAdminToRespond()
        {
            m_logger.TraceInformation(CommonResources.STE_LOG_WAITING_SERVER_ADMIN);
            // The same arguments are passed as for the Directory wait below.
            var isResponding = _scRestManager.WaitForServerAdminToRespond(30000, 5);
            var respondingStringValue = isResponding ? CommonResources.STE_RESPONDING : CommonResources.STE_NOT_RESPONDING;
            m_logger.TraceInformation(CommonResources.STE_LOG_SERVER_ADMIN_STATE, respondingStringValue);
        }

        internal IEnumerable<InstallationValidationResult> WaitForDirectoryToRespond()
        {
            var validationResults = new List<InstallationValidationResult>();
            m_logger.TraceInformation(CommonResources.STE_LOG_WAITING_DIRECTORY);
            var isResponding = _scRestManager.WaitForDirectoryToRespond(30000, 5);
            var respondingStringValue = isResponding ? CommonResources.STE_RESPONDING : CommonResources.STE_NOT_RESPONDING;
            m_logger.TraceInformation(CommonResources.STE_LOG_DIRECTORY_RESPONDING_STATE, respondingStringValue);
            // Only the Directory not responding adds a result, and it is a Warning rather than an
            // Error.
            if (!isResponding)
            {
                validationResults.Add(new InstallationValidationResult(
                    CommonResources.STE_DIRECTORY_NOT_RESPONDING, 0, InstallationValidationResult.MessageType.Warning));
            }

            return validationResults;
        }
    }
}
