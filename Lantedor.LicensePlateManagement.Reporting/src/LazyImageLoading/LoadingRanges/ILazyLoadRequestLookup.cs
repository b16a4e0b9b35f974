using System;
using System.Collections.Generic;
using Lantedor.LicensePlateManagement.Interfaces;

namespace Lantedor.Synergis.Reporting.AutoVu.LazyImageLoading.LoadingRanges
{
    /// <summary>The image requests under way, by request id, and the plate reads each asked for.</summary>
    public interface ILazyLoadRequestLookup
    {
        /// <summary>Records a request for these plate reads; returns its id (-1 for none).</summary>
        int AddEntry(ICollection<PlateReadInfo> plateReadInfo);

        /// <summary>Whether a pending request already asks for this read.</summary>
        bool IsQueried(Guid eventId);

        bool IsPendingRequest(int requestId);

        bool RemoveEntry(int requestId);

        void Clear();
    }
}
