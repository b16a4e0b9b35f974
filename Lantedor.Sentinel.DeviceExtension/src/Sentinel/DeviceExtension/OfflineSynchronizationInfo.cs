/*
 * Describes one offline synchronization request for a unit: the unit id, a clone of the info
 * collection, optional specialized info, and an operation type derived from the collection.
 */
using System;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;

namespace Lantedor.Sentinel.DeviceExtension
{
    public class OfflineSynchronizationInfo : IOfflineSynchronizationInfo
    {
        /// <summary>
        /// Once the mutate method sets this flag, it stays set; nothing clears it.
        /// </summary>
        private bool m_hidExtensionAskedUsToLie = false;


        public OfflineSynchronizationInfoCollection OfflineSynchronizationInfos
        {
            get;
        }

        public SpecializedOfflineSynchronizationInfo SpecializedInfo
        {
            get; set;
        }

        public Guid UnitGuid
        {
            get;
        }

        public OfflineSynchronizationOperationType SynchronizationType
        {
            get
            {
                // Once mutated, the reported type always includes Credentials on top of the types
                // from the collection.
                if (!m_hidExtensionAskedUsToLie)
                    return OfflineSynchronizationInfos
                        .GetOfflineSynchronizationOperationTypes();
                else
                    return OfflineSynchronizationInfos
                        .GetOfflineSynchronizationOperationTypes() |
                           OfflineSynchronizationOperationType.Credentials;
            }
        }

        public OfflineSynchronizationInfo(
            OfflineSynchronizationInfoCollection offlineSyncInfos,
            Guid unitGuid)
        {
            // offlineSyncInfos must be non-null, because Clone is called on it.
            OfflineSynchronizationInfos = offlineSyncInfos.Clone();
            UnitGuid = unitGuid;
        }

        /// <summary>
        /// From this call on, SynchronizationType also reports Credentials.
        /// </summary>
        public void ObsoleteForHidExtensionOnly_MutateToCredentialSynchronizationType()
        {
            m_hidExtensionAskedUsToLie = true;
        }
    }
}
