/*
 * Client pinned certificates are stored as files named after their SHA-256 thumbprint inside
 * FolderPath. Each one has a ".pin.xml" record and a ".cer" certificate file. The base manager
 * calls the two path methods when it saves, removes and attaches certificate bytes. It enumerates
 * FilePaths at load time to choose which XML files to deserialize.
 */
using TelroTo.Business.Model;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ClientPinnedCertificateModel = TelroTo.Business.Model.Serialization.PinnedCertificate.V1.ClientPinnedCertificate;

namespace TelroTo.Business.Managers
{
    public class ClientCertificateManager : PinnedCertificateManager<ClientPinnedCertificate, ClientPinnedCertificateModel>, IClientCertificateManager
    {
        private const string FileExtension = "xml";
        /// <summary>
        /// The doubled braces in the interpolated string leave "{64}" in the pattern, so it is
        /// exactly 64 hex digits then ".pin.xml". For example, a name of 64 hex characters plus
        /// ".pin.xml" matches, but "abc.pin.xml" or the ".cer" file does not.
        /// </summary>
        private readonly string PinnedCertificateRegex = $@"^[0-9a-f]{{64}}\.pin\.{FileExtension}$";

        public ClientCertificateManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }

        protected override string GetFilePath(ClientPinnedCertificate pinnedCertificate)
        {
            // The thumbprint is used as-is, so its casing decides the file name. Ids still compare
            // case-insensitively in the base.
            var fileName = $"{pinnedCertificate.ThumbprintSha256}.pin.{FileExtension}";

            return Path.Combine(FolderPath, fileName);
        }

        protected override string GetCertificateFilePath(ClientPinnedCertificate pinnedCertificate)
        {
            var fileName = $"{pinnedCertificate.ThumbprintSha256}.cer";

            return Path.Combine(FolderPath, fileName);
        }

        protected override IEnumerable<string> FilePaths => GetFilePaths();

        private IEnumerable<string> GetFilePaths()
        {
            var pinnedCertificateRegex = new Regex(PinnedCertificateRegex, RegexOptions.IgnoreCase);

            var searchPattern = $"*.{FileExtension}";

            // GetFiles runs now with a coarse "*.xml" filter. The regex in Where runs lazily
            // during enumeration and drops every XML file that is not a thumbprint record.
            return Directory
                .GetFiles(FolderPath, searchPattern)
                .Where(x => pinnedCertificateRegex.IsMatch(Path.GetFileName(x)));
        }
    }
}
