/*
 * Pinned certificates are persisted in one folder as a serialized XML record per entity, plus an
 * optional raw ".cer" file, on top of the EntityManager cache. Ids are case-insensitive strings.
 * Subclasses choose the file names and which files count as records. Loading deserializes each
 * record with the versioned serializer and maps it to an entity; saving rewrites every cached
 * entity. Certificate bytes live on disk and are attached to returned copies by GetSingle or a
 * subclass calling IncludeCertificate. Remove drops the cache entry first, then deletes both
 * files.
 */
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;

namespace TelroTo.Business.Managers
{
    public abstract class PinnedCertificateManager<TPinnedCertificate,TSerializationModel> : EntityManager<string, TPinnedCertificate>, IPinnedCertificateManager<TPinnedCertificate>
        where TPinnedCertificate : PinnedCertificate
    {
        protected IVersionedXmlSerializer SerializationManager { get; set; }
        protected string FolderPath { get; }
        protected abstract IEnumerable<string> FilePaths { get;}

        protected abstract string GetFilePath(TPinnedCertificate pinnedCertificate);
        protected abstract string GetCertificateFilePath(TPinnedCertificate pinnedCertificate);

        /// <summary>
        /// Ids differing only in letter case map to the same cache entry.
        /// </summary>
        protected PinnedCertificateManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base (logHelperFactory, mappingHelper, StringComparer.InvariantCultureIgnoreCase)
        {
            if (folderPath == null)
                throw new ArgumentNullException(nameof(folderPath));

            SerializationManager = serializationManager;
            FolderPath = folderPath;
        }

        public override TPinnedCertificate GetSingle(string id)
        {
            // The base returns a deep copy, so attaching the certificate below leaves the cached
            // instance without one.
            var pinnedCert = base.GetSingle(id);

            IncludeCertificate(pinnedCert);

            return pinnedCert;
        }

        public override bool Remove(string id)
        {
            // Looked up first so both file paths can be built from the entity after it leaves the
            // cache.
            var pinnedCertificate = GetSingle(id);

            if (pinnedCertificate == null)
                return false;

            var isRemoved = base.Remove(id);
            // If another caller removed it in between, this returns false and leaves the files in
            // place.
            if (!isRemoved)
                return false;

            var certificateFilePath = GetCertificateFilePath(pinnedCertificate);
            DeleteCertificateFile(certificateFilePath);

            var filePath = GetFilePath(pinnedCertificate);
            DeleteCertificateFile(filePath);

            return true;
        }

        /// <summary>
        /// Deletes a certificate file and logs a warning if its directory does not exist
        /// </summary>
        private void DeleteCertificateFile(string path)
        {
            try
            {
                // A missing file does not throw. Only a missing folder is caught, so other IO
                // errors reach the caller.
                File.Delete(path);
            }
            catch (DirectoryNotFoundException exception)
            {
                const string message = "Unable to delete certificate file. The directory was not found.";
                var details = $"FilePath={path}";
                Logger.TraceWarning(exception, $"{message}{Environment.NewLine}Details:{Environment.NewLine}{details}");
            }
        }

        protected override IEnumerable<TPinnedCertificate> LoadEntities()
        {
            // Creating the folder first keeps Directory.GetFiles in FilePaths from throwing on
            // first run.
            EnsureFolderIsCreated(FolderPath);

            var pinnedCertificates = new List<TPinnedCertificate>();

            foreach (var filePath in FilePaths)
            {
                try
                {
                    var pinnedCertificate = SerializationManager.Deserialize<TSerializationModel>(filePath);

                    // A record that deserializes to null is treated as corrupt. It is deleted
                    // together with the ".cer" path found by swapping the suffix.
                    if (pinnedCertificate == null)
                    {
                        DeleteCertificateFile(filePath);
                        DeleteCertificateFile(filePath.Replace(".pin.xml", ".cer"));
                        Logger.TraceError($"FILE={filePath} and its certificate has been deleted because it is corrupted.");
                    }
                    else
                    {
                        pinnedCertificates.Add(Mapper.Map<TSerializationModel, TPinnedCertificate>(pinnedCertificate));
                    }
                }
                catch (Exception exception)
                {
                    // A file that throws is logged, kept on disk and skipped, so the remaining
                    // files still load.
                    Logger.TraceError(exception, $"Unable to deserialize file. FilePath={filePath}");
                }
            }

            return pinnedCertificates;
        }

        protected override void SaveEntities()
        {
            EnsureFolderIsCreated(FolderPath);

            // Every cached entity's record is rewritten on each save.
            foreach (var item in Entities)
            {
                SaveToXml(item);
                SaveCertificateToDisk(item);
            }
        }

        protected virtual void SaveToXml(TPinnedCertificate pinnedCertificate)
        {
            EnsureFolderIsCreated(FolderPath);
            var path = GetFilePath(pinnedCertificate);
            var serializationModel = Mapper.Map<TPinnedCertificate, TSerializationModel>(pinnedCertificate);
            SerializationManager.Serialize(serializationModel, path);
        }

        protected virtual void SaveCertificateToDisk(TPinnedCertificate pinnedCertificate)
        {
            var certFilePath = GetCertificateFilePath(pinnedCertificate);

            // An existing ".cer" is never overwritten, so newer bytes for the same name are
            // ignored.
            if (File.Exists(certFilePath))
                return;

            if (pinnedCertificate?.Certificate == null)
                return;

            // RawData holds the certificate's DER-encoded bytes.
            File.WriteAllBytes(certFilePath, pinnedCertificate.Certificate.RawData);
        }

        protected void EnsureFolderIsCreated(string folderPath)
        {
            Directory.CreateDirectory(folderPath);
        }

        protected virtual void IncludeCertificate(TPinnedCertificate pinnedCertificate)
        {
            if (pinnedCertificate == null)
                return;

            var certFilePath = GetCertificateFilePath(pinnedCertificate);

            if (!File.Exists(certFilePath))
                return;

            // Builds the certificate from the ".cer" file. An entity with no file keeps whatever
            // Certificate it already had.
            var certificate = new X509Certificate2(certFilePath);
            pinnedCertificate.Certificate = certificate;
        }
    }
}
