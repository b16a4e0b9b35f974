/*
 * Serves one role's store pages to a unit from an in-memory replica. Each page's guard is derived
 * from its bytes, so it can be compared with the guards the unit reports. Requests then carry only
 * the asked pages, base64 encoded inside a Pages XML body. Guards are recomputed on every read,
 * and the replica is never changed here.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml.Linq;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>
    /// One unit's view of the role's stores during a synchronisation: the guard of a page is a hash of its
    /// content, and the requests carry the asked pages (base64) to the unit.
    /// </summary>
    public sealed class SyncHandle : ISyncHandle
    {
        private readonly IStoresReplica m_replica;

        public SyncHandle(IStoresReplica replica, string unitSerialNumber)
        {
            m_replica = replica;
            UnitSerialNumber = unitSerialNumber;
        }

        public string UnitSerialNumber { get; }

        public bool Released { get; private set; }

        /// <summary>
        /// The array index is the page index, the same index the page requests send.
        /// </summary>
        public long[] CardholderGuards => m_replica.CardholderPages.Select(Guard).ToArray();

        public long[] CardholderGroupsGuards => m_replica.CardholderGroupPages.Select(Guard).ToArray();

        /// <summary>
        /// The int cast keeps only the low 32 bits of the 64-bit guard.
        /// </summary>
        public int[] CardholderParentsGuards => m_replica.CardholderParentPages.Select(p => (int)Guard(p)).ToArray();

        /// <summary>
        /// Holds one guard array for each credential bit count, keyed like the replica.
        /// </summary>
        public ImmutableDictionary<int, long[]> CredentialGuards
            => m_replica.CredentialPages.ToImmutableDictionary(kv => kv.Key, kv => kv.Value.Select(Guard).ToArray());

        public Task<Dictionary<uint, long>> GetCardholderDetailsGuards()
            => Task.FromResult(m_replica.CardholderDetailsPages.ToDictionary(kv => kv.Key, kv => Guard(kv.Value)));

        /// <summary>
        /// An unknown bit count makes the indexer throw KeyNotFoundException as the request is
        /// built.
        /// </summary>
        public IRequest GetCredentialPageBulkUpdateRequest(int bitCount, IEnumerable<int> pages)
            => Pages("/Stores/Credentials/" + bitCount + "/Pages", m_replica.CredentialPages[bitCount], pages);

        public IRequest GetCardholderPageBulkUpdateRequest(IEnumerable<int> pages) => Pages("/Stores/Cardholders/Pages", m_replica.CardholderPages, pages);

        public IRequest GetCardholderGroupsPageBulkUpdateRequest(IEnumerable<int> pages) => Pages("/Stores/Groups/Pages", m_replica.CardholderGroupPages, pages);

        public IRequest GetCardholderParentsPageBulkUpdateRequest(IEnumerable<int> pages) => Pages("/Stores/CardholderParents/Pages", m_replica.CardholderParentPages, pages);

        public IRequest GetCardholderParentsCommitUpdateRequest()
            => new Request(DateTime.UtcNow, Method.Post, "/Stores/CardholderParents/Commit", RequestSettings.Default);

        /// <summary>
        /// The body holds only the ids, as Page elements with an Id attribute and no content.
        /// </summary>
        public IRequest GetDeleteCardholderDetailsPageBulkRequest(IEnumerable<uint> pageIds)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Delete, "/Stores/CardholderDetails/Pages", RequestSettings.Default,
                new XElement("Pages", pageIds.Select(id => new XElement("Page", new XAttribute("Id", id)))));

        /// <summary>
        /// keepAlive, when given, runs once after each page is added; for example, three ids give
        /// three calls. An id missing from the replica throws KeyNotFoundException.
        /// </summary>
        public IRequest GetCardholderDetailsPageBulkUpdateRequest(IEnumerable<uint> pageIds, Action keepAlive)
        {
            var root = new XElement("Pages");
            foreach (var id in pageIds)
            {
                root.Add(new XElement("Page", new XAttribute("Id", id), Convert.ToBase64String(m_replica.CardholderDetailsPages[id])));
                keepAlive?.Invoke();
            }
            return new RequestWithXmlBody(DateTime.UtcNow, Method.Put, "/Stores/CardholderDetails/Pages", RequestSettings.Default, root);
        }

        /// <summary>
        /// Only sets the flag. Nothing checks it, so later calls still build requests.
        /// </summary>
        public void Release()
        {
            Released = true;
        }

        /// <summary>
        /// The XElement constructor enumerates the pages at once. For example, pages 0 and 3 give
        /// two Page elements with Index 0 and 3. An index outside the store makes the list indexer
        /// throw.
        /// </summary>
        private static IRequest Pages(string uri, IReadOnlyList<byte[]> store, IEnumerable<int> pages)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, uri, RequestSettings.Default,
                new XElement("Pages", pages.Select(i => new XElement("Page", new XAttribute("Index", i), Convert.ToBase64String(store[i])))));

        /// <summary>The first eight bytes of the page's SHA-1 (0 for an empty page, as the unit has for a page it never got).</summary>
        private static long Guard(byte[] page)
        {
            // This check comes first because hashing an empty array would give a nonzero value.
            if (page == null || page.Length == 0)
                return 0;
            // A new SHA-1 instance is created per call. BitConverter reads the first eight digest
            // bytes in the machine's byte order.
            using (var sha = SHA1.Create())
                return BitConverter.ToInt64(sha.ComputeHash(page), 0);
        }
    }
}
