using TelroTo.Business.Model;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Unlike the base class, fills the system id and policy only when they are missing, and never
    /// overwrites or expires values already stored.
    /// </summary>
    public class SlaveSecurityCenterSystemInfoManager : SecurityCenterSystemInfoManager
    {
        public SlaveSecurityCenterSystemInfoManager(IUpdaterServiceParameters updaterServiceParameters, ISerializationManager systemInfoSerializationManager,
            ISerializationManager localizationSectionSerializationManager, ILogHelperFactory logHelperFactory,
            IDataObfuscator dataObfuscator, IRegistryManager registryManager, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(updaterServiceParameters, systemInfoSerializationManager, localizationSectionSerializationManager, logHelperFactory, dataObfuscator, 
                registryManager, securityCenterConfigurationFolderManager)
        {
        }

        /// <summary>
        /// Sets collection policy and system id in the system information text file, 
        /// only if they are not already set.
        /// </summary>
        public override void SetSystemInformation()
        {
            try
            {
                // The two checks are independent, so a stored id does not stop a missing policy
                // from being filled.
                if (!IsSystemIdSet())
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_SLAVE_REFRESHING_SYSTEM_ID);
                    SetSystemId();
                }

                if (!IsCollectionPolicySet())
                {
                    _logger.TraceInformation(CommonResources.STE_LOG_SLAVE_REFRESHING_COLLECTION_POLICY);
                    SetCollectionPolicy();
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_REFRESH_SC_INFO);
            }
        }


        private bool IsSystemIdSet()
        {
            // A whitespace-only id counts as unset here, while the base expiry logic treats it as
            // a stored id.
            return !string.IsNullOrWhiteSpace(_updaterServiceParameters.SystemIdInformation?.SystemId);
        }

        private bool IsCollectionPolicySet()
        {
            var collectionPolicyInformation = _updaterServiceParameters.CollectionPolicyInformation;
            if (collectionPolicyInformation == null)
            {
                return false;
            }
            // A stored Unknown counts as set, so it is not replaced from the file.
            return collectionPolicyInformation.CollectionPolicy.HasValue;
        }
    }
}
