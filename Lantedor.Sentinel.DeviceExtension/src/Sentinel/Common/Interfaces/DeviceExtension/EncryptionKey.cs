namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Implementations own key state; Generate replaces it, so data encrypted under the previous
    /// key cannot be decrypted afterwards. Encrypt and Decrypt work on the slice from nIndex of
    /// length nLen.
    /// </summary>
    public abstract class EncryptionKey
    {
        /// <summary>
        /// Generates a new key.
        /// </summary>
        public abstract void Generate();

        /// <summary>
        /// Decrypts the blocks stored in the buffer passed.
        /// </summary>
        /// <param name="aData">The encrypted data to decrypt.</param>
        /// <param name="nIndex">The starting byte offset in the buffer.</param>
        /// <param name="nLen">The data size, in bytes.</param>
        /// <returns>Decrypted buffer.</returns>
        public abstract byte[] Decrypt(byte[] aData, int nIndex, int nLen);

        /// <summary>
        /// Encrypts the blocks stored in the buffer and returns the ciphered result.
        /// </summary>
        /// <param name="aData">The data to encrypt.</param>
        /// <param name="nIndex">The index to start at.</param>
        /// <param name="nLen">The number of bytes to encrypt.</param>
        /// <returns>Ciphered buffer.</returns>
        public abstract byte[] Encrypt(byte[] aData, int nIndex, int nLen);
    }
}
