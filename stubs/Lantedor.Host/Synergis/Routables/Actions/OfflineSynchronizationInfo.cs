// Stand-in for the host platform's offline synchronisation payload types: the typed items a
// synchronisation request carries and their collection.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public static class OfflineSynchronizationInfo
    {
        public enum SerializationId
        {
            None = 0,
            FastCredentialAccessStatus,
            OSSBlacklist,
        }

        /// <summary>One item of a synchronisation request: what to synchronise.</summary>
        public abstract class OfflineSynchronizationInfoBase : ICloneable
        {
            protected OfflineSynchronizationInfoBase(OfflineSynchronizationOperationType type, SerializationId serializationId)
            {
                Type = type;
                Id = serializationId;
            }

            public OfflineSynchronizationOperationType Type { get; }
            public SerializationId Id { get; }

            public abstract object Clone();
        }

        /// <summary>A plain item that carries only its operation type.</summary>
        public sealed class TypeOnlyInfo : OfflineSynchronizationInfoBase
        {
            public TypeOnlyInfo(OfflineSynchronizationOperationType type) : base(type, SerializationId.None) { }
            public override object Clone() => new TypeOnlyInfo(Type);
        }

        public class OfflineSynchronizationInfoCollection : List<OfflineSynchronizationInfoBase>
        {
            public OfflineSynchronizationInfoCollection() { }
            public OfflineSynchronizationInfoCollection(IEnumerable<OfflineSynchronizationInfoBase> items) : base(items) { }

            /// <summary>A deep copy: every item is cloned.</summary>
            public OfflineSynchronizationInfoCollection Clone()
                => new OfflineSynchronizationInfoCollection(this.Select(i => (OfflineSynchronizationInfoBase)i.Clone()));

            /// <summary>The union of the items' operation types.</summary>
            public OfflineSynchronizationOperationType GetOfflineSynchronizationOperationTypes()
                => this.Aggregate(OfflineSynchronizationOperationType.NotSet, (acc, i) => acc | i.Type);
        }
    }
}
