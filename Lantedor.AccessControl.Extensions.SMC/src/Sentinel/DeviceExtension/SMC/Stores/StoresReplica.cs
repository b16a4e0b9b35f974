/*
 * Keeps in-memory copies of a role's store pages. Cardholder, group and parent pages are lists
 * indexed by page. Details pages are a map by id, and credential pages are a map by bit count.
 * SyncHandle hashes these pages into guards and encodes them into requests.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>A replica held in memory, as built from the given pages.</summary>
    public sealed class StoresReplica : IStoresReplica
    {
        public StoresReplica(IEnumerable<byte[]> cardholderPages, IEnumerable<byte[]> cardholderGroupPages, IEnumerable<byte[]> cardholderParentPages,
            IDictionary<uint, byte[]> cardholderDetailsPages, IDictionary<int, IReadOnlyList<byte[]>> credentialPages)
        {
            // The sequences and maps are copied, so later changes to the caller's collections
            // don't reach the replica. The page byte arrays themselves are shared, not copied.
            CardholderPages = cardholderPages.ToList();
            CardholderGroupPages = cardholderGroupPages.ToList();
            CardholderParentPages = cardholderParentPages.ToList();
            CardholderDetailsPages = new Dictionary<uint, byte[]>(cardholderDetailsPages);
            CredentialPages = new Dictionary<int, IReadOnlyList<byte[]>>(credentialPages);
        }

        /// <summary>
        /// One shared replica with no pages at all, so a handle built on it reports empty guards.
        /// </summary>
        public static StoresReplica Empty { get; } = new StoresReplica(new byte[0][], new byte[0][], new byte[0][], new Dictionary<uint, byte[]>(), new Dictionary<int, IReadOnlyList<byte[]>>());

        public IReadOnlyList<byte[]> CardholderPages { get; }
        public IReadOnlyList<byte[]> CardholderGroupPages { get; }
        public IReadOnlyList<byte[]> CardholderParentPages { get; }
        public IReadOnlyDictionary<uint, byte[]> CardholderDetailsPages { get; }
        public IReadOnlyDictionary<int, IReadOnlyList<byte[]>> CredentialPages { get; }
    }
}
