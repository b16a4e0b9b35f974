// Stand-in for the host platform's licence document: its entries by item.
using Lantedor.Platform.Interfaces.License;

namespace Lantedor.Sentinel.Common.Interfaces.License
{
    public interface ILicenseObject : ILicense
    {
        /// <summary>The entry of that item, or null when the licence has none.</summary>
        T GetEntry<T>(LicenseItem item) where T : class;

        /// <summary>The licence's segments, in order.</summary>
        System.Collections.Generic.IList<LicenseSegment> Segments { get; }

        /// <summary>The licensed count of that item (0 when the licence has none).</summary>
        int GetCount(LicenseItem item);
    }
}
