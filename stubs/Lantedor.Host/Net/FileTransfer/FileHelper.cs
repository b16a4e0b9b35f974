// Stand-in for the host platform's file transfer helpers (Lantedor.Net.FileTransfer).
using System;
using System.IO;
using System.Security.Cryptography;

namespace Lantedor.Net.FileTransfer
{
    public static class FileHelper
    {
        /// <summary>The MD5 of the file as hexadecimal text, and the file's size.</summary>
        public static string GetMD5HashFromFile(string path, out long fileSize)
        {
            using (var stream = File.OpenRead(path))
            using (var md5 = MD5.Create())
            {
                fileSize = stream.Length;
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
