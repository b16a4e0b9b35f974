// Stand-in for the host platform's collection of offline synchronisation payload items.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo
{
    public class OfflineSynchronizationInfoCollection : List<OfflineSynchronizationInfoBase>
    {
        public OfflineSynchronizationInfoCollection() { }
        public OfflineSynchronizationInfoCollection(IEnumerable<OfflineSynchronizationInfoBase> items) : base(items) { }

        /// <summary>A deep copy: every item is cloned.</summary>
        public OfflineSynchronizationInfoCollection Clone()
            => new OfflineSynchronizationInfoCollection(this.Select(i => (OfflineSynchronizationInfoBase)i.Clone()));

        /// <summary>The items of that operation type.</summary>
        public IEnumerable<OfflineSynchronizationInfoBase> this[OfflineSynchronizationOperationType type]
            => this.Where(i => i.Type == type);

        /// <summary>The union of the items' operation types.</summary>
        public OfflineSynchronizationOperationType GetOfflineSynchronizationOperationTypes()
            => this.Aggregate(OfflineSynchronizationOperationType.NotSet, (acc, i) => acc | i.Type);
    }
}
