/*
 * Refreshes the system ID and collection policy from Security Center's REST service and falls back
 * to the base class's sources when REST gives nothing. The system ID comes from the license
 * details, or else from a file. The collection policy comes from the server admin data, or else
 * from the base implementation. SetSystemInformation runs both steps in order and logs any
 * exception.
 */
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;

namespace TelroTo.Business.Helpers
{
    public class MasterSecurityCenterSystemInfoManager : SecurityCenterSystemInfoManager
    {
        private readonly IScRestManager _scRestManager;

        public MasterSecurityCenterSystemInfoManager(IScRestManager scRestManager, Model.IUpdaterServiceParameters updaterServiceParameters, ISerializationManager systemInfoSerializationManager, ISerializationManager localizationSerializationManager, ILogHelperFactory logHelperFactory, IDataObfuscator dataObfuscator, IRegistryManager registryManager, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(updaterServiceParameters, systemInfoSerializationManager, localizationSerializationManager, logHelperFactory, dataObfuscator, registryManager, securityCenterConfigurationFolderManager)
        {
            _scRestManager = scRestManager;
        }

        public override void SetSystemInformation()
        {
            try
            {
                SetSystemId();
                SetCollectionPolicy();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_REFRESH_SC_INFO);
            }
        }

        public override void SetSystemId()
        {
            // A null or empty REST system ID, or a CustomException from the REST call, falls
            // through to the file; any other exception propagates to the caller.
            string systemId = (GetSystemIdFromRest() ?? GetSystemIdFromFile());
            SetSystemId(systemId);
        }

        public override void SetCollectionPolicy()
        {
            try
            {
                // Any exception from the REST call is swallowed, so a failed call and a missing
                // policy both end in the logged fallback to the base implementation below.
                var serverAdmin = _scRestManager.GetServerAdmin();

                if(serverAdmin.CollectionPolicy != null)
                {
                    SetCollectionPolicy(serverAdmin.CollectionPolicy.Value);
                    return;
                }
            }
            catch(Exception) { }

            _logger.TraceInformation(CommonResources.STE_LOG_COLLECTION_POLICY_SERVER_ADMIN_REST);
            base.SetCollectionPolicy();
        }

        private string GetSystemIdFromRest()
        {
            try
            {
                _logger.TraceDebug(CommonResources.STE_LOG_REFRESHING_SYSTEM_ID_WITH_REST);
                string systemId = _scRestManager.GetLicenseDetails().SystemId;
                // Empty strings become null so that the ?? in SetSystemId treats them as missing.
                return string.IsNullOrEmpty(systemId) ? null : systemId;
            }
            catch (CustomException)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SYSTEM_ID_SERVER_ADMIN_REST);
            }
            return null;
        }
    }
}
