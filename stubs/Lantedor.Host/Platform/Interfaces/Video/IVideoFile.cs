// Stand-in for the host platform's Lantedor.Platform.Interfaces.Video.IVideoFile (not in this tree).
using System;

namespace Lantedor.Platform.Interfaces.Video
{
    public interface IVideoFile
    {
        /// <summary>The file's full path.</summary>
        string FilePath { get; }

        /// <summary>Whether the file is encrypted with a password.</summary>
        bool IsPasswordProtected { get; }

        /// <summary>The file's encryption artifacts (salt and key check).</summary>
        byte[] EncryptionArtifacts { get; }

        /// <summary>What decrypts the file once the user gave its password.</summary>
        Lantedor.VideoSurveillance.Common.Crypto.PasswordCipherFactory Password { get; set; }
    }
}
