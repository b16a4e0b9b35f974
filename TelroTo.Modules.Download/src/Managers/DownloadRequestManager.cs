/*
 * Persists DownloadRequest entities, keyed by Guid, to DownloadRequestList.xml in the given folder
 * through the XmlEntityManager base, using the V2 DownloadRequestList layout for the XML. This
 * class supplies only that file name and passes its constructor arguments to the base.
 */
using System;
using TelroTo.Business.Managers;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Managers.Models.DownloadRequest.Serialization.V2;

namespace TelroTo.Modules.Download.Managers
{
    public class DownloadRequestManager : XmlEntityManager<Guid, Business.Models.DownloadRequest, DownloadRequestList>, IDownloadRequestManager
    {
        private const string FileExtension = ".xml";

        public DownloadRequestManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath)
            : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }

        protected override string FileName { get; } = "DownloadRequestList.xml";
    }
}
