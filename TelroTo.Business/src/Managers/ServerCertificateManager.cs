/*
 * Server pinned certificates are stored under file names built from the sanitized endpoint, not a
 * thumbprint. The class adds a lookup by endpoint that attaches the certificate from disk. The
 * base class uses the path methods and FilePaths to load, save and delete the records and ".cer"
 * files.
 */
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ServerPinnedCertificateModel = TelroTo.Business.Model.Serialization.PinnedCertificate.V1.ServerPinnedCertificate;

namespace TelroTo.Business.Managers
{
    public class ServerCertificateManager : PinnedCertificateManager<ServerPinnedCertificate, ServerPinnedCertificateModel>, IServerCertificateManager
    {
        private const string FileExtension = "xml";
        /// <summary>
        /// Allows word characters, commas, whitespace and hyphens before ".pin.xml". For example,
        /// "host_443.pin.xml" matches, but a name with a dot before the suffix does not.
        /// </summary>
        private readonly string PinnedCertificateRegex = $@"^[\w,\s-]+\.pin\.{FileExtension}$";

        public ServerCertificateManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }

        public ServerPinnedCertificate GetSingleByEndpoint(string endpoint)
        {
            // A case-sensitive, exact comparison over copies. It gives null when nothing matches
            // and throws when two entities share an endpoint.
            var pinnedCertificate = GetMultiple(x => x.Endpoint.Equals(endpoint)).SingleOrDefault();

            IncludeCertificate(pinnedCertificate);

            return pinnedCertificate;
        }

        protected override string GetFilePath(ServerPinnedCertificate pinnedCertificate)
        {
            // Endpoints that sanitize to the same text share the same record and ".cer" file.
            var fileNameSafeEndpoint = PathHelper.SanitizeFileName(pinnedCertificate.Endpoint, '_');
            var fileName = $"{fileNameSafeEndpoint}.pin.{FileExtension}";

            return Path.Combine(FolderPath, fileName);
        }

        protected override string GetCertificateFilePath(ServerPinnedCertificate pinnedCertificate)
        {
            var fileNameSafeEndpoint = PathHelper.SanitizeFileName(pinnedCertificate.Endpoint, '_');
            var fileName = $"{fileNameSafeEndpoint}.cer";

            return Path.Combine(FolderPath, fileName);
        }

        protected override IEnumerable<string> FilePaths => GetFilePaths();

        private IEnumerable<string> GetFilePaths()
        {
            var pinnedCertificateRegex = new Regex(PinnedCertificateRegex, RegexOptions.IgnoreCase);

            var searchPattern = $"*.{FileExtension}";

            // "*.xml" is a coarse filter; the regex then keeps only file names shaped like
            // records.
            return Directory
                .GetFiles(FolderPath, searchPattern)
                .Where(x => pinnedCertificateRegex.IsMatch(Path.GetFileName(x)));
        }
    }
}
