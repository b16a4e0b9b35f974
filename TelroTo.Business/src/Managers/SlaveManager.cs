using TelroTo.Business.Model;
using TelroTo.Business.Model.Serialization.SlaveList.V2;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using Slave = TelroTo.Business.Model.Slave;

namespace TelroTo.Business.Managers
{
    public class SlaveManager : XmlEntityManager<string, Slave, SlaveList>, ISlaveManager
    {
        protected override string FileName => $"{nameof(SlaveList)}.xml";

        public SlaveManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }
    }
}
