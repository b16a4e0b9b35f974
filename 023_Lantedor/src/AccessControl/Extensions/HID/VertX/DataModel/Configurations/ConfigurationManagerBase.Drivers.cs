// What the drivers' configuration managers give ConfigurationManagerBase: their card database.
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public abstract partial class ConfigurationManagerBase
    {
        protected DatabaseConfigBase m_oDataBase;

        /// <summary>The unit's card database.</summary>
        public DatabaseConfigBase DatabaseConfig => m_oDataBase;
    }
}
