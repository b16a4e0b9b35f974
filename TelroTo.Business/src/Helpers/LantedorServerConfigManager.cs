using Lantedor.Security.Cryptography;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using Lantedor.Security.Cryptography;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Provides methods to obtain information for the current installed version of Security Center.
    /// </summary>
    public class LantedorServerConfigManager : ILantedorServerConfigManager
    {
        private readonly IXmlManager _xmlManager;
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;
        private readonly ISecurityCenterConfigurationFolderManager _securityCenterConfigurationFolderManager;

        public LantedorServerConfigManager(IXmlManager xmlManager, IRegistryManager registryManager, ILogHelperFactory logHelperFactory, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
        {
            _xmlManager = xmlManager;
            _registryManager = registryManager;
            _securityCenterConfigurationFolderManager = securityCenterConfigurationFolderManager;
            _logger = logHelperFactory.CreateLoggerHelper("LantedorServerConfigManager");
        }

        /// <summary>
        /// Returns null when the config file, its elements or decryption fail, and never throws.
        /// Callers must treat null as "no password available".
        /// </summary>
        public string GetRestDecryptedPasswordOrDefault()
        {
            try
            {
                var scInstallFolderPath = GetLatestSecurityCenterInstallationPath();
                var scRestPasswordDetail = GetPasswordFromConfigFile(scInstallFolderPath);
                if (scRestPasswordDetail == null)
                {
                    return null;
                }

                // IsEncrypted defaults to true when the attribute is missing or unparsable, so
                // such a password is decrypted rather than returned as stored.
                if (scRestPasswordDetail.IsEncrypted)
                {
                    return GetDecryptedPassword(scRestPasswordDetail.Password);
                }

                return scRestPasswordDetail.Password;
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_GET_SERVER_ADMIN_PASSWORD);
                return null;
            }
        }

        public Guid? GetServerIdOrDefault()
        {
            try
            {
                var scInstallFolderPath = GetLatestSecurityCenterInstallationPath();
                // The server id is only read when a directory address is found, so a config with
                // an id but no directoryInfo or mainServerFailover yields null.
                return GetDirectoryAddressOrDefault() != null
                    ? GetServerIdFromConfigFile(scInstallFolderPath)
                    : default(Guid?);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_GET_SERVER_ADMIN_PASSWORD);
                return default(Guid?);
            }
        }

        public string GetDirectoryAddressOrDefault()
        {
            try
            {
                var scInstallFolderPath = GetLatestSecurityCenterInstallationPath();
                return GetDirectoryAddressFromConfigFile(scInstallFolderPath);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_GET_SERVER_ADMIN_PASSWORD);
                return null;
            }
        }

        /// <summary>
        /// Picks the highest installed product whose registry name matches, e.g. "Lantedor Security
        /// Center 5.9" or "Lantedor Security Center 5.9 LTS". Leading, trailing and repeated spaces
        /// are allowed, but a version with only a major number is not.
        /// </summary>
        private string GetLatestSecurityCenterInstallationPath()
        {
            const string securityCenterProductRegexPattern = "^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$";
            var securityCenterProductName = _registryManager.GetLatestProductNameByProductNameRegex(securityCenterProductRegexPattern);
            return _registryManager.GetProductInstalledLocationByProductName(securityCenterProductName);
        }

        /// <summary>
        /// Each public getter re-resolves the install path and reloads LantedorServer.gconfig, so a
        /// changed file is seen on the next call.
        /// </summary>
        private ScRestPasswordDetail GetPasswordFromConfigFile(string securityCenterInstallationPath)
        {
            var configurationFolder = _securityCenterConfigurationFolderManager.GetConfigurationFolderPath(securityCenterInstallationPath);
            var securityCenterServerConfigFile = Path.Combine(configurationFolder, "LantedorServer.gconfig");

            if (!File.Exists(securityCenterServerConfigFile))
            {
                _logger.TraceDebug(string.Format(CommonResources.STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_FOUND, securityCenterServerConfigFile));
                return null;
            }

            var lantedorServerConfigDocument = _xmlManager.Load(securityCenterServerConfigFile);

            if (lantedorServerConfigDocument == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_LOADED);
                return null;
            }

            // Descendants searches the whole tree, so the first lantedorServer element at any depth
            // is used, and then the first password under it.
            var lantedorServerElement = lantedorServerConfigDocument.Descendants("lantedorServer").FirstOrDefault();

            if (lantedorServerElement == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_SERVER_FIELD_NOT_FOUND);
                return null;
            }

            var passwordElement = lantedorServerElement.Descendants("password").FirstOrDefault();

            if (passwordElement == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_SERVER_PASSWORD_NOT_FOUND);
                return null;
            }

            // The password attribute may be absent, leading to a detail with a null Password.
            // Decrypting it then fails inside GetDecryptedPassword and returns null.
            var password = passwordElement.Attribute("password")?.Value;

            // TryParse accepts "true" or "false" in any letter case; anything else, including a
            // missing attribute, is treated as encrypted.
            if (!bool.TryParse(passwordElement.Attribute("encrypted")?.Value, out var passwordIsEncrypted))
            {
                _logger.TraceDebug(CommonResources.STE_LOG_FAILED_PARSE_ENCRYPTED_ATTRIBUTE);
                passwordIsEncrypted = true;
            }

            return new ScRestPasswordDetail
            {
                Password = password,
                IsEncrypted = passwordIsEncrypted
            };
        }

        /// <summary>
        /// A decryption failure is logged and turned into null, so the caller cannot tell it apart
        /// from a missing password.
        /// </summary>
        private string GetDecryptedPassword(string encryptedPassword)
        {
            try
            {
                return AesEncryptor.Default.Decrypt(encryptedPassword);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DECRYPT_PASSWORD);
                return null;
            }
        }

        private string GetDecryptedPasswordByReflection(string securityCenterInstallationPath, string encryptedPassword)
        {
            try
            {
                var lantedorDllPath = Path.Combine(securityCenterInstallationPath, "Lantedor.dll");

                if (!File.Exists(lantedorDllPath))
                {
                    _logger.TraceDebug(string.Format(CommonResources.STE_LOG_LANTEDOR_DLL_NOT_FOUND, lantedorDllPath));
                    return null;
                }

                var lantedorAssembly = Assembly.LoadFrom(lantedorDllPath);
                var aesEncryptorType = lantedorAssembly.GetType("Lantedor.Security.Cryptography.AesEncryptor");

                if (aesEncryptorType == null)
                {
                    _logger.TraceDebug(CommonResources.STE_LOG_AESENCRYPTOR_TYPE_NOT_FOUND);
                    return null;
                }

                var aesEncrypterInstance = CreateAesEncryptorInstance(aesEncryptorType);

                if (aesEncrypterInstance == null)
                {
                    _logger.TraceDebug(CommonResources.STE_LOG_FAILED_CREATE_AESENCRYPTOR_INSTANCE);
                    return null;
                }

                return DecryptPassword(aesEncrypterInstance, aesEncryptorType, encryptedPassword);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DECRYPT_PASSWORD);
                return null;
            }
        }

        /// <summary>
        /// Looks up the public instance overload Decrypt(string). A method with another signature
        /// is not matched, and null is returned.
        /// </summary>
        private string DecryptPassword(object aesEncryptorInstance, Type aesEncryptorType, string encryptedPassword)
        {
            // The method named "Decrypt" with parameter type of "string".
            const string methodName = "Decrypt";
            var decryptMethodInfo = aesEncryptorType.GetMethod(methodName, new[] { typeof(string) });
            if (decryptMethodInfo == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_DECRYPT_METHOD_NOT_FOUND);
                return null;
            }

            return decryptMethodInfo.Invoke(aesEncryptorInstance, new object[] { encryptedPassword }) as string;
        }

        /// <summary>
        /// Both static field values are read as strings and base64-decoded; malformed base64 throws
        /// FormatException, which the caller catches.
        /// </summary>
        private object CreateAesEncryptorInstance(Type aesEncryptorType)
        {
            var encrypterInitialization = GetInitializationFieldsValue(aesEncryptorType.GetFields(BindingFlags.NonPublic | BindingFlags.Static));

            if (string.IsNullOrWhiteSpace(encrypterInitialization.Key) || string.IsNullOrWhiteSpace(encrypterInitialization.Vector))
            {
                _logger.TraceDebug(CommonResources.STE_LOG_FAILED_GET_INITIALIZATION_FIELD_VALUES);
                return null;
            }

            var vectorBytes = Convert.FromBase64String(encrypterInitialization.Vector);
            var keyBytes = Convert.FromBase64String(encrypterInitialization.Key);

            // The constructor is chosen by argument order: vector bytes first, then key bytes.
            return Activator.CreateInstance(aesEncryptorType, vectorBytes, keyBytes);
        }

        /// <summary>
        /// Field values are taken with a null target, so only static fields are read. Absent fields
        /// leave Key or Vector null.
        /// </summary>
        private static AesEncrypterInitialization GetInitializationFieldsValue(IEnumerable<FieldInfo> fields)
        {
            var result = new AesEncrypterInitialization();
            foreach (var field in fields)
            {
                // The static field named "DefaultInitializationVector".
                if (field.Name == "DefaultInitializationVector")
                {
                    result.Vector = field.GetValue(null)?.ToString();
                }

                // The static field named "DefaultKey".
                if (field.Name == "DefaultKey")
                {
                    result.Key = field.GetValue(null)?.ToString();
                }
            }

            return result;
        }

        private Guid? GetServerIdFromConfigFile(string securityCenterInstallationPath)
        {
            var scServerConfigFile = Path.Combine(_securityCenterConfigurationFolderManager.GetConfigurationFolderPath(securityCenterInstallationPath), "LantedorServer.gconfig");

            if (!File.Exists(scServerConfigFile))
            {
                _logger.TraceDebug(string.Format(CommonResources.STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_FOUND, scServerConfigFile));
                return default(Guid?);
            }

            var gconfigDocument = _xmlManager.Load(scServerConfigFile);

            if (gconfigDocument == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_LOADED);
                return default(Guid?);
            }

            var descendantElement = gconfigDocument.Descendants("serverIdentification").FirstOrDefault();
            if (descendantElement == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_SERVER_INFO_FIELD_NOT_FOUND);
                return default(Guid?);
            }

            var serverId = descendantElement.Attribute("id")?.Value;
            return GetParsedGuidOrDefault(serverId);
        }

        /// <summary>
        /// Empty, whitespace or malformed ids all give null instead of throwing.
        /// </summary>
        private Guid? GetParsedGuidOrDefault(string guidStr)
        {
            if (string.IsNullOrWhiteSpace(guidStr))
            {
                return default(Guid?);
            }

            return Guid.TryParse(guidStr, out var parsedGuid) ? parsedGuid : default(Guid?);
        }

        private string GetDirectoryAddressFromConfigFile(string securityCenterInstallationPath)
        {
            var scServerConfigFile = Path.Combine(_securityCenterConfigurationFolderManager.GetConfigurationFolderPath(securityCenterInstallationPath), "LantedorServer.gconfig");

            if (!File.Exists(scServerConfigFile))
            {
                _logger.TraceDebug(string.Format(CommonResources.STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_FOUND, scServerConfigFile));
                return null;
            }

            var gconfigDocument = _xmlManager.Load(scServerConfigFile);

            if (gconfigDocument == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_SERVER_CONFIG_NOT_LOADED);
                return null;
            }

            var directoryInfoElement = gconfigDocument.Descendants("directoryInfo").FirstOrDefault();
            var mainServerFailover = gconfigDocument.Descendants("mainServerFailover").FirstOrDefault();

            // Either element is enough. directoryInfo wins when both exist and it has attributes.
            if (directoryInfoElement == null && mainServerFailover == null)
            {
                _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_MAIN_SERVER_FIELD_NOT_FOUND);
                return null;
            }

            // A directoryInfo with no attributes falls through to mainServerFailover instead of
            // returning null.
            if (directoryInfoElement != null && directoryInfoElement.HasAttributes)
            {
                var directoryAddress = directoryInfoElement.Attribute("directory")?.Value;
                return GetParsedDirectoryAddressOrDefault(directoryAddress);
            }

            if (mainServerFailover != null && mainServerFailover.HasElements)
            {
                var serverInfoElement = mainServerFailover.Descendants("serverInfo").FirstOrDefault();
                if (serverInfoElement == null)
                {
                    _logger.TraceDebug(CommonResources.STE_LOG_LANTEDOR_MAIN_SERVER_INFO_FIELD_NOT_FOUND);
                    return null;
                }

                // The address sits on an ep nested inside the first ep under serverInfo. A
                // single-level ep gives null.
                var nestedEndpointElement = serverInfoElement.Descendants("ep")?.FirstOrDefault()?.Descendants("ep").FirstOrDefault();
                var endpointAddress = nestedEndpointElement?.Attribute("endpoint")?.Value;
                return GetParsedDirectoryAddressOrDefault(endpointAddress);
            }

            return null;
        }

        private string GetParsedDirectoryAddressOrDefault(string address)
        {
            // Keeps the part before the first colon, e.g. "dir01:5500" becomes "dir01". A bare
            // IPv6 address would be cut at its first colon.
            return string.IsNullOrWhiteSpace(address) ? null : address.Split(':')[0];
        }
    }
}
