using Lantedor.Synergis.Common.Interfaces.Unit;

namespace Lantedor.Archiver.Common.Extensions
{
    /// <summary>
    /// Base class for all extension configuration
    /// </summary>
    public abstract class XmlVideoUnitExtensionConfiguration : IXmlVideoUnitExtensionConfiguration
    {
        #region Properties

        /// <summary>
        /// Method to configure the port to use to discover the video unit.
        /// </summary>
        public virtual int DiscoveryPort
        {
            // Unless a subclass overrides it, the port always reads 0 and assigned values are
            // dropped.
            get { return 0; }
            set { } // do nothing
        }
        #endregion
    }
}
