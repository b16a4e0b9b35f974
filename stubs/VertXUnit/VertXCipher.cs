// The unit's side of the session encryption: the same native library the drivers load (stubs/vertx_encryption),
// so a key made from the greeting and the shared seed decrypts what the host encrypts, and the reverse.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace VertXUnit
{
    public static class VertXCipher
    {
        [DllImport("vertx_encryption.dll")]
        private static extern int vertx_generate_key(string variableMessage, string sharedSeed, [Out] byte[] key, uint keySize);

        [DllImport("vertx_encryption.dll")]
        private static extern int vertx_encrypt(byte[] plain, uint plainLength, [Out] byte[] encrypted, uint encryptedSize, ref uint encryptedLength, byte[] key);

        [DllImport("vertx_encryption.dll")]
        private static extern int vertx_decrypt(byte[] encrypted, uint encryptedLength, [Out] byte[] plain, uint plainSize, ref uint plainLength, byte[] key);

        public static byte[] Key(string greeting, string sharedSeed)
        {
            var key = new byte[32];
            Check(vertx_generate_key(greeting, sharedSeed, key, (uint)key.Length));
            return key;
        }

        /// <summary>A frame as the host reads it: the frame's whole length in four ASCII digits, ';', the cipher text.</summary>
        public static byte[] EncryptFrame(string message, byte[] key)
        {
            var plain = Encoding.ASCII.GetBytes(message);
            var cipher = new byte[plain.Length + 64];
            uint length = 0;
            Check(vertx_encrypt(plain, (uint)plain.Length, cipher, (uint)cipher.Length, ref length, key));
            var frame = new byte[length + 5];
            Encoding.ASCII.GetBytes((length + 5).ToString("0000") + ";").CopyTo(frame, 0);
            Array.Copy(cipher, 0, frame, 5, length);
            return frame;
        }

        /// <summary>The message of a frame's cipher text (the bytes after the length prefix).</summary>
        public static string Decrypt(byte[] cipher, byte[] key)
        {
            var plain = new byte[cipher.Length + 1];
            uint length = 0;
            Check(vertx_decrypt(cipher, (uint)cipher.Length, plain, (uint)plain.Length, ref length, key));
            return Encoding.ASCII.GetString(plain, 0, (int)length);
        }

        private static void Check(int code)
        {
            if (code != 0)
                throw new InvalidOperationException("vertx_encryption returned " + code);
        }
    }
}
