using System;
using System.Collections.Generic;
using System.IO;
using Lantedor.Platform.Maps.Interfaces;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Lantedor.Synergis.Routables.Actions.Diagnostic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.Storage
{
    /// <summary>
    /// Tiles map storage on Cloud (Azure Blob Storage)
    /// </summary>
    public sealed class CloudTilesStorage : ITilesStorage
    {
        #region Internal types

        /// <summary>
        /// Cloud stream access
        /// </summary>
        internal sealed class BlobMemoryStream : MemoryStream
        {
            #region Members

            private readonly CloudBlockBlob m_blob;
            private bool m_disposed;

            #endregion

            #region Constructor & Destructor
            /// <summary>
            /// Construct a MemoryStream that will be uploaded to the specified Blob in the Cloud after the stream is disposed.</summary>
            /// <param name="blob">The blob.</param>
            public BlobMemoryStream(CloudBlockBlob blob)
            {
                m_blob = blob;
            }

            #endregion

            #region MemoryStream

            /// <summary>
            /// Releases the unmanaged resources used by the <see cref="BlobMemoryStream"/> and optionally releases the managed resources.
            /// </summary>
            /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
            protected override void Dispose(bool disposing)
            {
                // The whole buffer is rewound and uploaded when the stream is disposed, so nothing
                // reaches the blob before that. An upload exception propagates out of Dispose.
                if (m_disposed)
                {
                    return;
                }
                m_disposed = true;
                Flush();
                Seek(0, SeekOrigin.Begin);

                m_blob.UploadFromStream(this);

                base.Dispose(disposing);
            }
            #endregion
        }
        #endregion

        #region Members

        private readonly CloudBlobClient m_blobClient;
        private readonly string m_accountName;
        private readonly string m_accessKey;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CloudTilesStorage"/> class.
        /// </summary>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accessKey">The access key.</param>
        public CloudTilesStorage(string accountName, string accessKey)
        {
            m_accountName = accountName;
            m_accessKey = accessKey;

            // Create storage account and client
            CloudStorageAccount storageAccount = new CloudStorageAccount(new StorageCredentials(accountName, accessKey),false);
            m_blobClient = storageAccount.CreateCloudBlobClient();
        }

        #endregion

        #region ITileStorage

        /// <summary>
        /// Deletes the file with the specified fileKey.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        public void Delete(string fileKey)
        {
            // Keys take the form "<container guid>\<blob name>", and any other key is ignored. The
            // container name is the GUID in "N" format: 32 hex digits with no hyphens.
            if (TryParse(fileKey, out var containerId, out var key))
            {
                CloudBlobContainer container = m_blobClient.GetContainerReference(containerId.ToString("N"));
                if (container.Exists())
                {
                    if (string.IsNullOrEmpty(key))
                    {
                        container.DeleteIfExists();
                    }
                    else
                    {
                        var blob = container.GetBlockBlobReference(key);

                        blob?.DeleteIfExists();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the entry with the specified key exists.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        public bool Exists(string fileKey)
        {
            bool fileExist = false;

            if (TryParse(fileKey, out var containerId, out var key))
            {
                CloudBlobContainer container = m_blobClient.GetContainerReference(containerId.ToString("N"));
                if (container.Exists())
                {
                    CloudBlockBlob blob = container.GetBlockBlobReference(key);

                    if (blob != null)
                    {
                        fileExist = blob.Exists();
                    }
                }
            }

            return fileExist;
        }

        /// <summary>
        /// Generate a filename containing the entry on the disk.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        /// <returns></returns>
        public string GetFileAccess(string fileKey)
        {
            string filename = null;
            // The copy goes to the temp folder under the key's last segment. Two keys with the
            // same blob name in different containers therefore share one temp file, and the later
            // call overwrites it.
            var tempPath = Path.GetTempPath();
            var baseKey = Path.GetFileName(fileKey);

            if (!string.IsNullOrEmpty(baseKey))
            {
                filename = Path.Combine(tempPath, baseKey);

                // Write to the file 
                byte[] content;
                using (Stream sourceStream = GetStream(fileKey, FileAccess.Read))
                {
                    using (BinaryReader binaryreader = new BinaryReader(sourceStream))
                    {
                        // The entire blob is held in memory, and the cast to int limits its length
                        // to int.MaxValue bytes.
                        content = binaryreader.ReadBytes((int)sourceStream.Length);
                    }
                }
                File.WriteAllBytes(filename, content);
            }
            return filename;
        }

        /// <summary>
        /// Gets the entry with the specified key.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        /// <param name="access">The access.</param>
        /// <returns></returns>
        public Stream GetStream(string fileKey, FileAccess access)
        {
            if (TryParse(fileKey, out var containerId, out var key))
            {
                CloudBlobContainer container = m_blobClient.GetContainerReference(containerId.ToString("N"));
                switch (access)
                {
                    case FileAccess.Read:

                        // Read downloads the full blob into memory and returns it rewound to
                        // position 0.
                        if (container.Exists())
                        {
                            CloudBlockBlob blob = container.GetBlockBlobReference(key);
                            MemoryStream ms = new MemoryStream();
                            blob.DownloadToStream(ms);
                            ms.Flush();
                            ms.Seek(0, SeekOrigin.Begin);
                            return ms;
                        }
                        break;

                    case FileAccess.Write:
                    
                        // Write creates the container on first use. The blob is written only when
                        // the returned stream is disposed.
                        container.CreateIfNotExists();
                        return new BlobMemoryStream(container.GetBlockBlobReference(key));
                    
                    case FileAccess.ReadWrite:
                        // Read-write is refused because the returned stream is either a downloaded
                        // copy or an upload buffer, never both.
                        throw new NotSupportedException(); // not supported
                }
            }
            // Reached for a key that does not parse, or for a read from a missing container.
            return null;
        }

        /// <summary>
        /// Called by the Standalone Maps Designer to indicate whether the TilesStorage object is initialized and ready to be saved and/or used.
        /// </summary>
        /// <param name="errors">[Out] This out parameter returns the list of error if the Storage object is not valid.</param>
        /// <returns>True of the Storage object is initialized and ready to be saved and/or used. False otherwise.</returns>
        public bool IsValid(out IList<DiagnosticLogItem> errors)
        {
            bool isValid = true;
            errors = new List<DiagnosticLogItem>();

            // Only checks that a client was built; the credentials are not checked against the
            // service here.
            if (m_blobClient == null)
            {
                errors.Add(new DiagnosticLogItem("Invalid Cloud credentials", Result.Error, string.Empty));
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Changes the name of the file with the with specified fileKey.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        /// <param name="name">The name.</param>
        public void Rename(string fileKey, string name)
        {
            if (TryParse(fileKey, out var containerId, out var key))
            {
                m_blobClient.GetContainerReference(containerId.ToString("N")).Exists();
            }
        }

        /// <summary>
        /// Override the ToString to display the state of the storage
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string status = "Invalid";

            if (IsValid(out _))
                status = "Valid";

            // Only the account name is shown; the access key is masked.
            return $"Cloud storage ({m_accountName}/****) {status}";
        }

        #endregion

        #region Helper

        private bool TryParse(string fileKey, out Guid containerId, out string key)
        {
            containerId = Guid.Empty;
            key = null;

            // Backslash is the only separator and exactly two parts are required, so "guid\a\b" is
            // rejected. An empty blob name also fails.
            var parts = fileKey.Split('\\');
            if (parts.Length == 2 && Guid.TryParse(parts[0], out containerId))
            {
                key = parts[1];
                return !string.IsNullOrEmpty(key);
            }

            return false;
        }

        #endregion
    }
}
