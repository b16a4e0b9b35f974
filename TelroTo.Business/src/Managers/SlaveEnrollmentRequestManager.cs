/*
 * Slave enrollment requests are kept with string ids. All behaviour comes from the
 * XmlEntityManager base, which receives SlaveEnrollmentRequestList as its serialization type along
 * with the logger factory, mapper, serializer and folder.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Serialization.SlaveEnrollmentRequestList.V1;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using SlaveEnrollmentRequest = TelroTo.Business.Model.SlaveEnrollmentRequest;

namespace TelroTo.Business.Managers
{
    public class SlaveEnrollmentRequestManager : XmlEntityManager<string, SlaveEnrollmentRequest, SlaveEnrollmentRequestList>, ISlaveEnrollmentRequestManager
    {
        private const string FileExtension = ".xml";
        /// <summary>
        /// nameof makes the file name "SlaveEnrollmentRequestList.xml".
        /// </summary>
        protected override string FileName => $"{nameof(SlaveEnrollmentRequestList)}.xml";

        public SlaveEnrollmentRequestManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }
    }
}
