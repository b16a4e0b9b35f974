// What the drivers' configuration managers give ConfigurationManagerBase: their file cache and card database.
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public abstract partial class ConfigurationManagerBase
    {
        protected FileCacheBase m_fileCache;
        protected DatabaseConfigBase m_oDataBase;

        protected ExtensionBase m_oExtension => Extension;

        /// <summary>The unit's files kept on this machine.</summary>
        public FileCacheBase FileCache => m_fileCache;

        /// <summary>The unit's card database.</summary>
        public DatabaseConfigBase DatabaseConfig => m_oDataBase;

        protected void FileCache_Trace(string sMessage)
        {
            OnTrace(sMessage);
        }
    }
}
