/*
 * Persists Download entities, keyed by int, to DownloadList.xml in the given folder through the
 * XmlEntityManager base, using the V2 DownloadList layout for the XML. This class supplies only
 * that file name and passes its constructor arguments to the base.
 */
using TelroTo.Business.Managers;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Managers.Models.Download.Serialization.V2;

namespace TelroTo.Modules.Download.Managers
{
    public class DownloadManager : XmlEntityManager<int, Business.Models.Download, DownloadList>, IDownloadManager
    {
        private const string FileExtension = ".xml";

        public DownloadManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath)
            : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }

        protected override string FileName { get; } = "DownloadList.xml";
    }
}
