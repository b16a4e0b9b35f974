using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading.Tasks;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// One unit's hold on the host-side stores (cardholders, groups, parents, details, credentials by bit count)
    /// for the time of a synchronisation: the guards (one hash a page) of what the host holds now, and the bulk
    /// requests that carry the given pages to the unit. Released once the stage is done.
    /// </summary>
    public interface ISyncHandle
    {
        long[] CardholderGuards { get; }

        long[] CardholderGroupsGuards { get; }

        int[] CardholderParentsGuards { get; }

        /// <summary>Guards of the credential store of each bit count.</summary>
        ImmutableDictionary<int, long[]> CredentialGuards { get; }

        /// <summary>Guards of the cardholder details pages, keyed by page id.</summary>
        Task<Dictionary<uint, long>> GetCardholderDetailsGuards();

        IRequest GetCredentialPageBulkUpdateRequest(int bitCount, IEnumerable<int> pages);

        IRequest GetCardholderPageBulkUpdateRequest(IEnumerable<int> pages);

        IRequest GetCardholderGroupsPageBulkUpdateRequest(IEnumerable<int> pages);

        IRequest GetCardholderParentsPageBulkUpdateRequest(IEnumerable<int> pages);

        /// <summary>Makes the unit switch to the parent pages sent so far.</summary>
        IRequest GetCardholderParentsCommitUpdateRequest();

        IRequest GetDeleteCardholderDetailsPageBulkRequest(IEnumerable<uint> pageIds);

        /// <summary><paramref name="keepAlive"/> is called while a large request is being built.</summary>
        IRequest GetCardholderDetailsPageBulkUpdateRequest(IEnumerable<uint> pageIds, Action keepAlive);

        void Release();
    }
}
