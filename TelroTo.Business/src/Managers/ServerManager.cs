/*
 * Specializes the XML-backed entity manager for servers, with the model Server as the stored
 * entity and the V1 ServerList as the third type argument; only the file name is overridden.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Serialization.ServerList.V1;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using System;
using Server = TelroTo.Business.Model.Server;

namespace TelroTo.Business.Managers
{
    /// <summary>
    /// Keeps every server, keyed by Guid, in a single "ServerList.xml" file.
    /// </summary>
    public class ServerManager : XmlEntityManager<Guid, Server, ServerList>, IServerManager
    {
        private const string FileExtension = ".xml";
        /// <summary>
        /// Tied to the ServerList class name by nameof, so renaming that class changes the file
        /// name.
        /// </summary>
        protected override string FileName => $"{nameof(ServerList)}.xml";

        public ServerManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }
    }
}
