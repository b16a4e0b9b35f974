/*
 * Creates and extracts zips with SharpZipLib's FastZip, and inspects archives with ZipFile for
 * their total uncompressed size and for whether they hold any entries. Zip read errors become
 * either false or a ZipAccessException. GetHash fingerprints a folder with SHA-256 over each
 * file's lowercased relative path, its length and any file version, in sorted path order. The
 * fingerprint therefore follows names, sizes and versions, not file bytes. GetGpackHash leaves
 * gpack.config out.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Exceptions.Faults;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Helpers
{
    public class GpackManager : IGpackManager
    {
        public void CreateZip(string zipFile, string sourcePath)
        {
            FastZip fz = new FastZip();
            // Recurses into the subfolders of sourcePath.
            fz.CreateZip(zipFile, sourcePath, true, string.Empty, string.Empty);            
        }

        public void ExtractZipToLocation(string zipPath, string destinationPath)
        {
            FastZip fz = new FastZip();
            fz.ExtractZip(zipPath, destinationPath, string.Empty);
        }

        public string GetGpackHash(string gpackPath)
        {
            return GetHash(gpackPath, new List<string> { "gpack.config" });
        }

        public string GetGpackItemHash(string gpackItemPath)
        {
            return GetHash(gpackItemPath);
        }
        
        /// <summary>
        /// Sums Size over file entries only, skipping directory entries. A ZipException is rethrown
        /// as a ZipAccessException whose message names the path.
        /// </summary>
        public long GetUncompressedSize(string compressedFilePath)
        {
            try
            {
                using (var zipInputStream = new ZipFile(compressedFilePath))
                {
                    return zipInputStream.Cast<ZipEntry>()
                        .Where(entry => entry.IsFile)
                        .Sum(entry => entry.Size);
                }
            }
            catch (ZipException)
            {
                var message = string.Format(CommonResources.STE_LOG_ZIP_EXCEPTION, compressedFilePath);
                throw new ZipAccessException(message, new ZipAccessFault(message));
            }
        }

        /// <summary>
        /// True only when the archive opens and has at least one entry. Only a ZipException is
        /// turned into false; other exceptions propagate.
        /// </summary>
        public bool IsExtractable(string filePath)
        {
            try
            {
                using (var file = new ZipFile(filePath))
                {
                    return file.Count > 0;
                }
            }
            catch (ZipException)
            {
                return false;
            }
        }
        
        private static byte[] GetFileNameInBytes(string gpackPath, string filePath)
        {
            // Drops the folder path and the separator after it. Example: the folder root with the
            // file root\Sub\A.DLL gives sub\a.dll. filePath must lie under gpackPath.
            var filePathRelativeToGpack = filePath.Substring(gpackPath.Length + 1);
            return Encoding.UTF8.GetBytes(filePathRelativeToGpack.ToLower());
        }

        private static byte[] GetFileSizeInBytes(string filePath)
        {
            // Gives the eight bytes of the length in the machine's byte order.
            return BitConverter.GetBytes(new FileInfo(filePath).Length);
        }

        private static void HashBytes(HashAlgorithm hashAlgorithm, byte[] blockToTransform, bool isLastBlock)
        {
            if(isLastBlock) hashAlgorithm.TransformFinalBlock(blockToTransform, 0, blockToTransform.Length);
            else hashAlgorithm.TransformBlock(blockToTransform, 0, blockToTransform.Length, blockToTransform, 0);
        }

        private byte[] GetFileVersionInBytes(string filePath)
        {
            string fileVersion = FileVersionInfo.GetVersionInfo(filePath).FileVersion;

            // Returns null when the file has no version text, and GetHash then hashes only the
            // path and size.
            return !string.IsNullOrWhiteSpace(fileVersion)
                ? Encoding.UTF8.GetBytes(fileVersion.ToLower())
                : null;
        }

        private string GetHash(string path, List<string> filesToExclude = null)
        {
            // Sorting makes the hash independent of the order in which files are listed.
            string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories).OrderBy(x => x).ToArray();

            using (var md5 = SHA256.Create())
            {
                for (int i = 0; i < files.Length; i++)
                {
                    var file = files[i];
                    var isLastBlock = (i == files.Length - 1);

                    // Exclusion is a case-sensitive substring match on the full path, so any path
                    // that contains a listed name is skipped.
                    if (filesToExclude == null || !filesToExclude.Any(file.Contains))
                    {
                        var fileNameInBytes = GetFileNameInBytes(path, file);
                        var fileSizeInBytes = GetFileSizeInBytes(file);
                        var fileVersionInBytes = GetFileVersionInBytes(file);

                        HashBytes(md5, fileNameInBytes, false);
                        // The final transform falls on the last block written for the last file:
                        // the version when there is one, otherwise the size.
                        if (fileVersionInBytes != null)
                        {
                            HashBytes(md5, fileSizeInBytes, false);
                            HashBytes(md5, fileVersionInBytes, isLastBlock);
                        }
                        else
                        {
                            HashBytes(md5, fileSizeInBytes, isLastBlock);
                        } 
                    }
                }

                // When there are no files, or the last sorted file is excluded, no final block has
                // been sent yet. An empty final block then completes the hash before md5.Hash is
                // read. Example: a.dll and gpack.config with gpack.config excluded.
                if (files.Length == 0 || (filesToExclude != null && filesToExclude.Any(files[files.Length - 1].Contains)))
                {
                    HashBytes(md5, new byte[0], true);
                }

                // Returns uppercase hex with the dashes removed, 64 characters long for SHA-256.
                return BitConverter.ToString(md5.Hash).Replace("-", "");
            }
        }
    }
}
