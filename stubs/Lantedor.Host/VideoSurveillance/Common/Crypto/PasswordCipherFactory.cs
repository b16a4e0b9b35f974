// Stand-in for the host platform's cipher factory of password-protected video files (keeps the password and the file's encryption artifacts; no decryption here).
using System;
using System.Security;

namespace Lantedor.VideoSurveillance.Common.Crypto
{
    public class PasswordCipherFactory
    {
        public PasswordCipherFactory(SecureString password, byte[] encryptionArtifacts)
        {
            Password = password?.Copy() ?? throw new ArgumentNullException(nameof(password));
            Password.MakeReadOnly();
            EncryptionArtifacts = encryptionArtifacts ?? throw new ArgumentNullException(nameof(encryptionArtifacts));
        }

        /// <summary>A read-only copy of the password the user gave.</summary>
        public SecureString Password { get; }

        /// <summary>The file's encryption artifacts (salt and key check) as the file holds them.</summary>
        public byte[] EncryptionArtifacts { get; }
    }
}
