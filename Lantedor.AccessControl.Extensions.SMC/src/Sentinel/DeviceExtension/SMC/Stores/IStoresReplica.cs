using System.Collections.Generic;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Stores
{
    /// <summary>
    /// The role's copy of the stores it hands to its units, page by page as the units keep them: cardholders,
    /// cardholder groups, cardholder parent links, cardholder details (by page id) and credentials (by bit count).
    /// </summary>
    public interface IStoresReplica
    {
        IReadOnlyList<byte[]> CardholderPages { get; }

        IReadOnlyList<byte[]> CardholderGroupPages { get; }

        IReadOnlyList<byte[]> CardholderParentPages { get; }

        IReadOnlyDictionary<uint, byte[]> CardholderDetailsPages { get; }

        IReadOnlyDictionary<int, IReadOnlyList<byte[]>> CredentialPages { get; }
    }
}
