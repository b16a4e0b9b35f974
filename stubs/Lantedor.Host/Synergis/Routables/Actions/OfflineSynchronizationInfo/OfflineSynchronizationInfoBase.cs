// Stand-in for the host platform's base of one offline synchronisation payload item: what to synchronise.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public abstract class OfflineSynchronizationInfoBase : ICloneable
    {
        protected OfflineSynchronizationInfoBase(OfflineSynchronizationOperationType type, SerializationId serializationId)
        {
            Type = type;
            Id = serializationId;
        }

        public OfflineSynchronizationOperationType Type { get; }

        /// <summary>The operation type under the name the SMC driver logs it by.</summary>
        public OfflineSynchronizationOperationType OfflineSynchronizationType => Type;
        public SerializationId Id { get; }

        public abstract object Clone();
    }
}
