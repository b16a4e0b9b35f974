// Stand-in for the host platform's segment of a licence document (a group of its entries).
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public class LicenseSegment
    {
        /// <summary>The segment's entries (CustomLicenseEntry and the other kinds of entries).</summary>
        public IList<object> Entries { get; } = new List<object>();
    }
}
