/*
 * Specializes the shared configuration manager for secure units by creating a file cache and a
 * card database that both receive this manager. It also exposes the extension's communication
 * client, which the file cache uses for its transfers. Trace messages raised by the file cache are
 * passed to a handler, and OnTrace sends messages to debug logging.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api.Configurations
{
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
    using Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS;
    using Lantedor.AccessControl.Extensions.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

    /// <summary>
    /// The <see cref="ConfigurationManager"/> for secure access control units.
    /// </summary>
    public sealed class ConfigurationManager : ConfigurationManagerBase
    {
        /// <summary>
        /// Null when no extension is set; a non-null extension that is not an Extension makes the
        /// cast throw.
        /// </summary>
        internal ICommunicationClient CommunicationClient
            => ((Extension)m_oExtension)?.CommunicationClient;

        public ConfigurationManager(
            IVertXCardBuilder cardBuilder,
            VertXApiBase oVertXManager,
            Extension extension,
            IDatastoreProxy proxy,
            IAccessControlDataModel dataModel)
            : base(cardBuilder, oVertXManager, extension, proxy, dataModel)
        {
            m_fileCache = new FileCache(this);
            m_fileCache.Trace += FileCache_Trace;
            m_oDataBase = new Database(cardBuilder, this);
        }

        /// <summary>
        /// Reported as Ethernet for every unit handled by this manager.
        /// </summary>
        public override ExpansionType GetExpansionType()
            => ExpansionType.Ethernet;

        public override void OnTrace(string sMessage)
            => LoggerExtensions.TraceDebug(m_oExtension.ExposedLogger, sMessage);
    }
}
