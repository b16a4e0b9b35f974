/*
 * Specializes the XML-backed entity manager for updates, keyed by UpdateIdentifier, with the model
 * Update as the entity and the V2 UpdateList as the third type argument; only the file name is
 * overridden.
 */
using TelroTo.Business.Model.Serialization.UpdateList.V2;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Xml.Serializers;
using Update = TelroTo.Business.Model.Updates.Update;

namespace TelroTo.Business.Managers
{
    /// <summary>
    /// Keeps every update, keyed by UpdateIdentifier, in a single "UpdateList.xml" file.
    /// </summary>
    public class UpdateManager : XmlEntityManager<UpdateIdentifier, Update, UpdateList>, IUpdateManager
    {
        private const string FileExtension = ".xml";
        /// <summary>
        /// Built from the UpdateList class name through nameof, so renaming that class renames the
        /// file.
        /// </summary>
        protected override string FileName => $"{nameof(UpdateList)}.xml";

        public UpdateManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IVersionedXmlSerializer serializationManager, string folderPath) : base(logHelperFactory, mappingHelper, serializationManager, folderPath)
        {
        }
    }
}
