/*
 * Encrypts and decrypts strings, each call also taking a character count for the cipher.
 */
namespace TelroTo.Common.Helpers
{
    public interface ICryptographyHelper
    {
        string DecryptCipher(string cipher, int numberOfCharactersForCipher);
        string GetEncryptedString(string credentials, int numberOfCharactersForCipher);
    }
}
