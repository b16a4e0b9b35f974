// Stand-in for the host platform's Guid comparer for hash tables: hashes over all 16 bytes of the Guid.
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Common.Extensions
{
    public sealed class FairGuidComparer : IEqualityComparer<Guid>
    {
        public static FairGuidComparer Default { get; } = new FairGuidComparer();

        public bool Equals(Guid x, Guid y) => x == y;

        public int GetHashCode(Guid guid)
        {
            var bytes = guid.ToByteArray();
            unchecked
            {
                int hash = (int)2166136261;
                foreach (var b in bytes)
                    hash = (hash ^ b) * 16777619;
                return hash;
            }
        }
    }
}
