// Stand-in for the host platform's key of a correlation datum (Lantedor.Correlation.DatumKey): the source role, data type and source id of the datum.
using System;

namespace Lantedor.Correlation
{
    public struct DatumKey : IEquatable<DatumKey>
    {
        public DatumKey(Datum datum)
        {
            if (datum == null)
            {
                throw new ArgumentNullException(nameof(datum));
            }
            SourceRole = datum.SourceRole;
            DataType = datum.DataType;
            SourceId = datum.SourceId;
        }

        public Guid SourceRole { get; }

        public Guid DataType { get; }

        public string SourceId { get; }

        public bool Equals(DatumKey other)
        {
            return SourceRole == other.SourceRole && DataType == other.DataType && string.Equals(SourceId, other.SourceId, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return obj is DatumKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (SourceRole.GetHashCode() * 397 ^ DataType.GetHashCode()) * 397 ^ (SourceId?.GetHashCode() ?? 0);
            }
        }
    }
}
