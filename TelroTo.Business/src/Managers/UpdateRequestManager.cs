using System;
using TelroTo.Business.Model.Serialization.UpdateRequestList.V2;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using UpdateRequest = TelroTo.Business.Model.Updates.UpdateRequest;

namespace TelroTo.Business.Managers
{
    public class UpdateRequestManager : XmlEntityManager<Guid, UpdateRequest, UpdateRequestList>, IUpdateRequestManager
    {
        protected override string FileName => $"{nameof(UpdateRequestList)}.xml";

        public UpdateRequestManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }
    }
}
