/*
 * Declares a cloud service that lists key IDs and asks a decryption endpoint to turn an encrypted
 * key for a given key ID into key bytes; both calls may throw CloudException.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public interface IBlockKeyRetriever: ICloudService
    {
        ///<exception cref="CloudException"></exception>
        Task<byte[]> DecryptKey(string decryptUrl, string encryptedKey, StringId<KeyId> keyId, CancellationToken ct = default);

        ///<exception cref="CloudException"></exception>
        Task<IReadOnlyList<StringId<KeyId>>> GetKeyIds(CancellationToken ct = default);
    }
}
