using System;
using System.Threading.Tasks;

namespace Lantedor.Synergis.Common.Interfaces.AccessManager;

/// <summary>
/// Contract for the VertX message cipher. DES members take an 8 byte key from GetKey, while the
/// Secure members use a 128 bit AES key in CBC mode.
/// </summary>
public interface IVertXEncryption
{
    /// <summary>
    /// This function gets the key from a string variable message and a shared seed.
    /// </summary>
    /// <param name="variableMessage">Random variable message used to generate the key</param>
    /// <param name="sharedSeed">This seed is built into the library during the VertX build. Must match on HIO and VertX.</param>
    /// <returns>8 bytes key generated</returns>
    byte[] GetKey(string variableMessage, string sharedSeed);

    /// <summary>
    /// This function gets the key from a string variable message and a shared seed.
    /// </summary>
    /// <param name="variableMessage">Random variable message used to generate the key</param>
    /// <param name="sharedSeed">This seed is built into the library during the VertX build. Must match on HIO and VertX.</param>
    /// <returns>8 bytes key generated</returns>
    Task<byte[]> GetKeyAsync(string variableMessage, string sharedSeed);

    /// <summary>
    /// This function encrypts a message using a 64 bit DES key.
    /// </summary>
    /// <param name="message">Null terminated string</param>
    /// <param name="key">8 byte encryption key</param>
    /// <returns>Encrypted data</returns>
    byte[] Encrypt(string message, byte[] key);

    /// <summary>
    /// This function uses the cipher block chaining (CBC) mode of AES to securely encrypt a message using a 128 bit
    /// AES encryption key
    /// </summary>
    /// <param name="rawData">16 byte aligned block of the data</param>
    /// <param name="key">AES key pulled from KBCBManager</param>
    /// <returns>Encrypted data</returns>
    byte[] EncryptSecure(byte[] rawData, byte[] key);

    /// <summary>
    /// This function encrypts a message using a 64 bit DES key.
    /// </summary>
    /// <param name="rawData">Null terminated string</param>
    /// <param name="key">8 byte encryption key</param>
    /// <returns>Encrypted data</returns>
    Task<byte[]> EncryptAsync(byte[] rawData, byte[] key);

    /// <summary>
    /// This function decrypts a message using a 64 bit DES key.
    /// </summary>
    /// <param name="encryptedMessage">Encrypted message</param>
    /// <param name="key">8 byte encryption key</param>
    /// <returns>Decrypted message</returns>
    string Decrypt(byte[] encryptedMessage, byte[] key);

    /// <summary>
    /// This function decrypts a message using the cipher block chaining (CBC) mode of AES to
    /// securely decrypt a message using a 128 bit AES encryption key
    /// </summary>
    /// <param name="encryptedMessage">encrypted data</param>
    /// <param name="key">AES key pulled from KBCBManager</param>
    /// <returns>Unencrypted data</returns>
    byte[] DecryptSecure(byte[] encryptedMessage, byte[] key);

    /// <summary>
    /// This function decrypts a message using a 64 bit DES key.
    /// </summary>
    /// <param name="encryptedMessage">Encrypted message</param>
    /// <param name="key">8 byte encryption key</param>
    /// <returns>Decrypted message</returns>
    Task<byte[]> DecryptAsync(byte[] encryptedMessage, byte[] key);

    /// <summary>
    /// This function returns the dll version
    /// </summary>
    Version GetVersion();

    /// <summary>
    /// This function gets the dll version async
    /// </summary>
    Task<Version> GetVersionAsync();
}
