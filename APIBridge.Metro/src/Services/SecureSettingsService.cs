/*
 * Keeps one settings object in an XML file in the user's application-data folder, with three
 * secret string fields passed through Windows DPAPI and stored as Base64. Saving copies every
 * property into a new object, encrypting SmtpPassword, SharedKey and SecurityCenterPassword, then
 * serializes it. Loading deserializes the file and decrypts the same three fields in place.
 * Encrypt and Decrypt log any failure and return an empty string instead of throwing, so a secret
 * that cannot be read comes back blank. A missing file, a load error or a null result all fall
 * back to GetDefaultSettings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Secure settings service with encryption for sensitive data
    /// </summary>
    public class SecureSettingsService
    {
        /// <summary>
        /// Resolved once per process, so every instance reads and writes this same file under the
        /// roaming application-data folder.
        /// </summary>
        private static readonly string SettingsFilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "SelreNo",
            "APIBridge",
            "settings.encrypted");

        // Use a combination of app-specific and user-specific entropy
        private static readonly byte[] AdditionalEntropy = Encoding.UTF8.GetBytes("ADDITIONAL_ENTROPY_PLACEHOLDER");

        public SecureSettingsService()
        {
            // Ensure directory exists
            var directory = Path.GetDirectoryName(SettingsFilePath);
            // GetDirectoryName can return null for a root path, hence the guard; CreateDirectory
            // also makes any missing parent folders in the same call.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// Encrypts a string using DPAPI (Data Protection API)
        /// </summary>
        public string Encrypt(string plainText)
        {
            // Null and empty both become empty without calling DPAPI, and Decrypt does the same,
            // so an unset secret round-trips as an empty string.
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            try
            {
                byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                // CurrentUser scope means only the same Windows account can unprotect the bytes,
                // and Unprotect needs the same entropy bytes; if either differs, Decrypt fails and
                // returns an empty string.
                byte[] encryptedBytes = ProtectedData.Protect(
                    plainBytes,
                    AdditionalEntropy,
                    DataProtectionScope.CurrentUser);

                // Base64 turns the binary blob into text that can sit in an XML string element.
                return Convert.ToBase64String(encryptedBytes);
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError($"Failed to encrypt data: {ex.Message}");
                // Because this returns empty instead of throwing, SaveWindowsServiceSettings still
                // writes the file, with that secret left blank.
                return string.Empty;
            }
        }

        /// <summary>
        /// Decrypts a string that was encrypted with DPAPI
        /// </summary>
        public string Decrypt(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
                return string.Empty;

            try
            {
                // Text that is not valid Base64, such as a plaintext value typed into the file by
                // hand, throws a FormatException here; the catch below turns it into an empty
                // string.
                byte[] encryptedBytes = Convert.FromBase64String(encryptedText);
                byte[] plainBytes = ProtectedData.Unprotect(
                    encryptedBytes,
                    AdditionalEntropy,
                    DataProtectionScope.CurrentUser);

                return Encoding.UTF8.GetString(plainBytes);
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError($"Failed to decrypt data: {ex.Message}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Saves Windows Service settings to encrypted storage
        /// </summary>
        public void SaveWindowsServiceSettings(WindowsServiceSettings settings)
        {
            // Builds a separate copy, so the caller's object keeps its plaintext secrets after
            // saving; any property added to the settings class must also be copied here or it is
            // lost on save.
            try
            {
                // Create a copy of settings with encrypted sensitive data
                var encryptedSettings = new WindowsServiceSettings
                {
                    UseWindowsService = settings.UseWindowsService,
                    SendUpdatesViaEmail = settings.SendUpdatesViaEmail,
                    UseSelreNoMailServer = settings.UseSelreNoMailServer,
                    UseInternalMailServer = settings.UseInternalMailServer,
                    SmtpServer = settings.SmtpServer,
                    SmtpUsername = settings.SmtpUsername,
                    SmtpPassword = Encrypt(settings.SmtpPassword),  // Encrypt password
                    UseEncryption = settings.UseEncryption,
                    SmtpEncryption = settings.SmtpEncryption,
                    CcEmails = settings.CcEmails,
                    SharedKey = Encrypt(settings.SharedKey),  // Encrypt shared key
                    SecurityCenterHostname = settings.SecurityCenterHostname,
                    SecurityCenterUsername = settings.SecurityCenterUsername,
                    SecurityCenterPassword = Encrypt(settings.SecurityCenterPassword),  // Encrypt password
                    UseWindowsDomainAuth = settings.UseWindowsDomainAuth,
                    
                    // Delivery method settings
                    UseEmailDelivery = settings.UseEmailDelivery,
                    UseHttpsPush = settings.UseHttpsPush,
                    CompressData = settings.CompressData,
                    IncludeFullDetails = settings.IncludeFullDetails,
                    MediaRouterUrl = settings.MediaRouterUrl
                };

                // Save as encrypted
                var serializer = new XmlSerializer(typeof(WindowsServiceSettings));
                // This StreamWriter constructor creates the file or overwrites it entirely, so
                // each save replaces the whole stored document.
                using (var writer = new StreamWriter(SettingsFilePath))
                {
                    serializer.Serialize(writer, encryptedSettings);
                }

                LoggingService.Instance.LogSuccess("Windows Service settings saved securely");
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError($"Failed to save settings: {ex.Message}");
                // Unlike loading, a failed save is rethrown after logging, so the caller knows the
                // settings were not stored.
                throw;
            }
        }

        /// <summary>
        /// Loads Windows Service settings from encrypted storage
        /// </summary>
        public WindowsServiceSettings LoadWindowsServiceSettings()
        {
            // Checked before the try, so a first run with no file returns defaults and logs only
            // an info message, not an error.
            if (!File.Exists(SettingsFilePath))
            {
                LoggingService.Instance.LogInfo("No saved settings found, returning defaults");
                return GetDefaultSettings();
            }

            try
            {
                var serializer = new XmlSerializer(typeof(WindowsServiceSettings));
                WindowsServiceSettings settings;

                using (var reader = new StreamReader(SettingsFilePath))
                {
                    // Elements missing from the file keep the class's initializer values, so a
                    // file written before MediaRouterUrl existed leaves that property null.
                    settings = (WindowsServiceSettings)serializer.Deserialize(reader);
                }

                // Decrypt sensitive fields
                if (settings != null)
                {
                    // Decrypts in place on the freshly read object; any field that fails to
                    // decrypt becomes an empty string, while the other fields still load.
                    settings.SmtpPassword = Decrypt(settings.SmtpPassword);
                    settings.SharedKey = Decrypt(settings.SharedKey);
                    settings.SecurityCenterPassword = Decrypt(settings.SecurityCenterPassword);
                }

                LoggingService.Instance.LogSuccess("Windows Service settings loaded successfully");
                // A null deserialization result skips decryption above and is replaced by defaults
                // here.
                return settings ?? GetDefaultSettings();
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError($"Failed to load settings: {ex.Message}");
                // Any read, parse or cast error yields defaults, so none of the stored values,
                // secrets included, are returned in that case.
                return GetDefaultSettings();
            }
        }

        /// <summary>
        /// Gets default Windows Service settings
        /// </summary>
        private WindowsServiceSettings GetDefaultSettings()
        {
            // SendUpdatesViaEmail and UseSelreNoMailServer differ from the property initializers.
            // The delivery-method flags stay null and Security Center fields stay empty.
            return new WindowsServiceSettings
            {
                UseWindowsService = false,
                SendUpdatesViaEmail = true,
                UseSelreNoMailServer = true,
                UseInternalMailServer = false,
                SmtpServer = "mail.vendor.example",
                SmtpUsername = "scdata@vendor.example",
                SmtpPassword = "SMTP_PASSWORD_PLACEHOLDER",  // Will be encrypted when saved
                UseEncryption = true,
                SmtpEncryption = "SSL/TLS",
                CcEmails = "apifeed@vendor.example",
                SharedKey = ""
            };
        }
    }

    /// <summary>
    /// A plain data carrier for XmlSerializer, which uses the public parameterless constructor and
    /// the public get/set properties; the three secret strings hold Base64 ciphertext on disk and
    /// plaintext in memory.
    /// </summary>
    [Serializable]
    public class WindowsServiceSettings
    {
        public bool UseWindowsService { get; set; }
        public bool SendUpdatesViaEmail { get; set; }
        public bool UseSelreNoMailServer { get; set; }
        public bool UseInternalMailServer { get; set; }
        public string SmtpServer { get; set; } = "";
        public string SmtpUsername { get; set; } = "";
        public string SmtpPassword { get; set; } = "";
        public bool UseEncryption { get; set; }
        /// <summary>
        /// Matches the SmtpEncryption value that GetDefaultSettings sets explicitly.
        /// </summary>
        public string SmtpEncryption { get; set; } = "SSL/TLS";
        public bool UseWindowsDomainAuth { get; set; }
        public string CcEmails { get; set; } = "";
        public string SharedKey { get; set; } = "";
        public string SecurityCenterHostname { get; set; } = "";
        public string SecurityCenterUsername { get; set; } = "";
        public string SecurityCenterPassword { get; set; } = "";
        
        // Delivery method settings
        public bool? UseEmailDelivery { get; set; }  // Electronic Mail Delivery
        /// <summary>
        /// These flags are nullable, so an unset choice stays distinct from false;
        /// GetDefaultSettings leaves all of them null.
        /// </summary>
        public bool? UseHttpsPush { get; set; }       // HTTPS Push
        public bool? CompressData { get; set; }       // Compress Data
        public bool? IncludeFullDetails { get; set; } // Transmit full details
        /// <summary>
        /// Unlike the other string properties, this one has no initializer, so it is null until it
        /// is set or read from a file that contains it.
        /// </summary>
        public string MediaRouterUrl { get; set; }    // MediaRouter to send the message and file to
    }
}
