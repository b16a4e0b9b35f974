using System.Threading.Tasks;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS
{
    /// <summary>What the channel does to each frame: Init takes the unit's greeting (the key is made from it).</summary>
    public interface IVertXCrypto
    {
        Task Init(string message);

        Task<byte[]> Encrypt(byte[] message);

        Task<byte[]> Decrypt(byte[] message);
    }
}
