// What the host asks a unit to synchronise.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IOfflineSynchronizationInfo
    {
        Guid UnitGuid { get; }

        OfflineSynchronizationOperationType SynchronizationType { get; }

        SpecializedOfflineSynchronizationInfo SpecializedInfo { get; set; }

        /// <summary>The individual requests this synchronisation gathers.</summary>
        Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo.OfflineSynchronizationInfoCollection OfflineSynchronizationInfos { get; }
    }
}
