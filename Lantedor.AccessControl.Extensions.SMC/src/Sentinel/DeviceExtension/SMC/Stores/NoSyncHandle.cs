/*
 * Acts as a sync handle with no stores behind it. Every guard list and the details map are empty,
 * so no page can look dirty. Each request getter throws InvalidOperationException, which names the
 * pages asked for where there are any.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>
    /// The handle given while the stores are not ready: it holds no page, so nothing is found dirty, and
    /// asking it for a page is an error.
    /// </summary>
    public sealed class NoSyncHandle : ISyncHandle
    {
        /// <summary>
        /// Each read returns a new empty array, so callers never share one instance.
        /// </summary>
        public long[] CardholderGuards => new long[0];
        public long[] CardholderGroupsGuards => new long[0];
        public int[] CardholderParentsGuards => new int[0];
        public ImmutableDictionary<int, long[]> CredentialGuards => ImmutableDictionary<int, long[]>.Empty;

        /// <summary>
        /// Returns a completed task holding an empty map, so awaiting it never waits.
        /// </summary>
        public Task<Dictionary<uint, long>> GetCardholderDetailsGuards() => Task.FromResult(new Dictionary<uint, long>());

        /// <summary>
        /// The pages are listed in the message; for example, pages 2 and 5 give "no page 2,5". The
        /// throw works because NoPage returns the exception instead of throwing it.
        /// </summary>
        public IRequest GetCredentialPageBulkUpdateRequest(int bitCount, IEnumerable<int> pages) => throw NoPage(pages.Select(p => (long)p));
        public IRequest GetCardholderPageBulkUpdateRequest(IEnumerable<int> pages) => throw NoPage(pages.Select(p => (long)p));
        public IRequest GetCardholderGroupsPageBulkUpdateRequest(IEnumerable<int> pages) => throw NoPage(pages.Select(p => (long)p));
        public IRequest GetCardholderParentsPageBulkUpdateRequest(IEnumerable<int> pages) => throw NoPage(pages.Select(p => (long)p));
        public IRequest GetCardholderParentsCommitUpdateRequest() => throw new InvalidOperationException("The stores are not initialized");
        public IRequest GetDeleteCardholderDetailsPageBulkRequest(IEnumerable<uint> pageIds) => throw NoPage(pageIds.Select(p => (long)p));
        public IRequest GetCardholderDetailsPageBulkUpdateRequest(IEnumerable<uint> pageIds, Action keepAlive) => throw NoPage(pageIds.Select(p => (long)p));

        /// <summary>
        /// Nothing is held, so releasing does nothing and may be repeated.
        /// </summary>
        public void Release()
        {
        }

        /// <summary>
        /// Widening to long lets both int and uint page ids go through this one helper.
        /// </summary>
        private static Exception NoPage(IEnumerable<long> pages)
            => new InvalidOperationException("The stores are not initialized; no page " + string.Join(",", pages));
    }
}
