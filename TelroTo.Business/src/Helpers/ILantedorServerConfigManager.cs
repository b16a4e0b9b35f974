using System;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Reads values from the lantedorServerConfig.xml file; each getter returns a default instead of
    /// failing when the value is absent.
    /// </summary>
    public interface ILantedorServerConfigManager
    {
        /// <summary>
        /// Gets the Rest decrypted password from the lantedorServerConfig.xml file, 
        /// or the default value when not found.
        /// </summary>
        /// <returns>The original configuration string, or the default value when not found. The default is an empty string.</returns>
        string GetRestDecryptedPasswordOrDefault();

        /// <summary>
        /// Gets the server id from the lantedorServerConfig.xml file, or the default value when not found.
        /// </summary>
        /// <returns>The original configuration string, or the default value when not found. The default is null.</returns>
        Guid? GetServerIdOrDefault();

        /// <summary>
        /// Gets the directory address from the lantedorServerConfig.xml file, 
        /// or the default value when not found.
        /// </summary>
        /// <returns>The original configuration string, or the default value when not found. The default is an empty string.</returns>
        string GetDirectoryAddressOrDefault();
    }
}
