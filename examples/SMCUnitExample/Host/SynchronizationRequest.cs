// One item of an offline synchronisation the example host asks of a unit: synchronise everything of the given types.
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;

namespace SMCUnitExample.Host
{
    public sealed class SynchronizationRequest : OfflineSynchronizationInfoBase
    {
        public SynchronizationRequest(OfflineSynchronizationOperationType type) : base(type, SerializationId.None)
        {
        }

        public override object Clone() => new SynchronizationRequest(Type);
    }
}
