using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Platform.Security.Credentials;
using Lantedor.Security;
using Lantedor.Security.Cryptography;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Utils;
using Lantedor.Windows.Data.CommandLine;
using Lantedor.Windows.Data.Diagnostics;
using Define = Lantedor.Sentinel.Common.Config.Define.GlobalDefinitions;

namespace Lantedor.Synergis.Windows.Data.CommandLine
{
    using Application = System.Windows.Forms.Application;

    /// <summary>Default command line arguments for the client startup methods.</summary>
    public sealed class DefaultCommandLineArguments : Lantedor.Windows.Data.CommandLine.DefaultCommandLineArguments
    {
        private static readonly ILogger Logger = GlobalLogManager.GetClassLogger(typeof(DefaultCommandLineArguments));

        private ILoginCredential m_userCredential;
        private ILoginCredential m_supervisorCredential;
        private SecureString m_userPassword;
        private SecureString m_supervisorPassword;
        private SecureString m_authenticationToken;
        private bool m_isLoginBlobFileParsed;

        /// <summary>Gets or sets a value indicating if the application should start in appliance mode.</summary>
        [CommandLineOption(
            Name = "fa",
            LongName = "Appliance",
            Description = "Force the application to start in appliance mode")]
        public bool? Appliance
        {
            get; set;
        }

        /// <summary>Gets a value indicating if we can automatically connect to the Directory.</summary>
        /// <remarks>If this is false, the logon window will show.</remarks>
        public bool AutoConnect
        {
            get
            {
                ParseLoginBlobFile();

                bool autoConnect = true;
                autoConnect &= Directory != null;
                autoConnect &= UseWindowsAuthentication || !string.IsNullOrEmpty(Username) || m_userCredential != null || m_authenticationToken != null;
                return autoConnect;
            }
        }

        /// <summary>Gets or sets the authorization key when logging is a non Security Center licensed Access Control module.</summary>
        [CommandLineOption(
            Name = "auth",
            LongName = "AuthorizationKey",
            Description = "Authorization key")]
        public string AuthorizationKey
        {
            get;
            set;
        }

        /// <summary>Gets or sets the directory address.</summary>
        [CommandLineOption(
            Name = "d",
            LongName = "Directory",
            Description = "Directory address")]
        public string Directory
        {
            get;
            set;
        }

        /// <summary>Gets or sets a value indicating if the application should start showing the first run configuration wizard.</summary>
        [CommandLineOption(
            Name = "fr",
            LongName = "FirstRun",
            Description = @"Indicates if the application should show the first run configuration wizard")]
        public bool? FirstRun
        {
            get;
            set;
        }

        /// <summary>Gets or sets an option file that should be imported at startup.</summary>
        [CommandLineOption(
            Name = "import",
            LongName = "ImportOptions",
            Description = "Options file to import at startup")]
        public string ImportOptions
        {
            get;
            set;
        }

        [CommandLineOption(
            Name = "mode",
            LongName = "Mode",
            Description = "Force the application to start in a specific mode")]
        public string AppMode
        {
            get;
            set;
        }

        /// <summary>Gets the application mode.</summary>
        /// <remarks>Will be overwritten if a default mode is setup using plugins.</remarks>
        public ApplicationMode Mode
        {
            get
            {
                if (!Enum.TryParse(AppMode, true, out ApplicationMode mode))
                    mode = ApplicationMode.Unknown;

                return mode;
            }
        }

        /// <summary>Gets or sets a value indicating if the application should start in local mode.</summary>
        [CommandLineOption(
            Name = "loc",
            LongName = "Local",
            Description = "Start the application in local mode")]
        public bool? Local
        {
            get;
            set;
        }

        /// <summary>Gets or sets the tasks to open at startup.</summary>
        [CommandLineOption(
            Name = "tasks",
            LongName = "OpenTasks",
            Description = "Open the specified tasks at startup (must be comma separated)")]
        public string OpenTasks
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the Password.  It will be compared to the user's configured password, can be the empty string.
        /// </summary>
        /// <remarks>This will not appear in the return value for ToString.  It is simply a validation password.</remarks>
        [CommandLineOption(
                Name = "w",
                LongName = "Password",
                Description = "Directory authentication password\r\n\r\n  One of the following option is required:")]
        public string Password
        {
            set { m_userPassword = value != null ? value.ToSecureString() : null; }
        }

        /// <summary>
        /// Sets the Password.  It will be compared to the user's configured password, can be the empty string.
        /// </summary>
        /// <remarks>This will not appear in the return value for ToString.  It is simply a validation password.</remarks>
        [CommandLineOption(
                Name = "we",
                LongName = "PasswordEncrypted",
                Description = "Directory encrypted authentication password")]
        public string PasswordEncrypted
        {
            set { Password = Decrypt(value); }
        }

        /// <summary>Gets or sets a value indicating if the server is a SaaS.</summary>
        [CommandLineOption(
            Name = "saas",
            LongName = "Saas",
            IsHidden = true,
            Description = "Flag that force Security Center in SaaS mode")]
        public bool? SaaS
        {
            get;
            set;
        }

        [CommandLineOption(
            Name = "systemid",
            LongName = "systemid",
            IsHidden = true,
            Description = "The system id to use when logging to SaaS")]
        public string SystemId
        {
            get;
            set;
        }

        [CommandLineOption(
            Name = "entity",
            LongName = "SelectedEntity",
            Description = "Select the specified entity after logon.")]
        public string SelectedEntity
        {
            get;
            set;
        }

        /// <summary>Gets or sets a value indicating if the check for updates on startup should be skipped.</summary>
        [CommandLineOption(
            Name = "sku",
            LongName = "SkipUpdates",
            Description = "Flag that skips the check of updates on startup")]
        public bool SkipUpdates
        {
            get;
            set;
        }

        /// <summary>Gets or sets the user's Supervisor.</summary>
        [CommandLineOption(
            Name = "su",
            LongName = "SupervisorUsername",
            Description = "Username of the user's supervisor.")]
        public string SupervisorName
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the Supervisor password.  It will be compared to the user's supervisor password, can be the
        /// empty string.
        /// </summary>
        /// <remarks>This will not appear in the return value for ToString.  It is simply a validation password.</remarks>
        [CommandLineOption(
                Name = "sw",
                LongName="SupervisorPassword",
                Description = "Password of the user's Supervisor.")]
        public string SupervisorPassword
        {
            get { return m_supervisorPassword != null ? m_supervisorPassword.ToUnsecureString() : null; }
            set { m_supervisorPassword = value != null ? value.ToSecureString() : null; }
        }

        /// <summary>
        /// Sets the Supervisor password.  It will be compared to the user's supervisor password, can be the
        /// empty string.
        /// </summary>
        /// <remarks>This will not appear in the return value for ToString. It is simply a validation password.</remarks>
        [CommandLineOption(
            Name = "swe",
            LongName = "SupervisorPasswordEncrypted",
            Description = "Encrypted password of the user's Supervisor.")]
        public string SupervisorPasswordEncrypted
        {
            get { return null; }
            set { SupervisorPassword = Decrypt(value); }
        }

        /// <summary>Sets the token.</summary>
        /// <remarks>This will not appear in the return value for ToString.  It is simply a validation password.</remarks>
        [CommandLineOption(
                Name = "token",
                LongName = "Token",
                Description = @"Directory authentication token")]
        public string Token
        {
            set { m_authenticationToken = value != null ? value.ToSecureString() : null; }
        }

        /// <summary>Sets the token.</summary>
        /// <remarks>This will not appear in the return value for ToString.  It is simply a validation password.</remarks>
        [CommandLineOption(
                Name = "tx",
                LongName = "TokenEncrypted",
                Description = @"Directory encrypted authentication token")]
        public string TokenEncrypted
        {
            set { Token = Decrypt(value); }
        }

        /// <summary>Gets or sets the username.  It will be compared to the list of users that have been configured.</summary>
        [CommandLineOption(
                Name = "u",
                LongName = "Username",
                Description = "Directory authentication username")]
        public string Username
        {
            get;
            set;
        }

        /// <summary>Gets or sets a value indicating if Windows authentication should be used.</summary>
        [CommandLineOption(
            Name = "iwa",
            LongName = "UseWindowsAuthentication",
            Description = @"Use Integrated Windows Authentication to logon")]
        public bool UseWindowsAuthentication
        {
            get;
            set;
        }

        /// <summary>Gets or sets a file in which logon information (username, password, etc.) is stored.</summary>
        [CommandLineOption(
            Name = "lbf",
            LongName = "LoginBlobFile",
            Description = "Specifies the information required to authenticate to the Directory")]
        public string LoginBlobFile
        {
            get;
            set;
        }

        /// <summary>Gets or sets a value indicating if the application should start in remote config mode.</summary>
        [CommandLineOption(
            Name = "rc",
            LongName = "RemoteConfig",
            Description = "Start the application in remote config mode")]
        public bool? RemoteConfig
        {
            get;
            set;
        }

        /// <summary>Gets or sets a value indicating if the logon endpoint is a tunneled endpoint.</summary>
        [CommandLineOption(
            Name = "te",
            LongName = "TunneledEndpoint",
            Description = "Logon endpoint is a tunneled endpoint")]
        public bool? TunneledEndpoint
        {
            get; set;
        }

        /// <summary>Creates the directory connection used for logon.</summary>
        public IDirectoryConnection CreateDirectoryConnection()
        {
            ParseLoginBlobFile();

            DirectoryConnection connection;
            if (m_authenticationToken != null)
            {
                var tokenCredential = new SecurityCenterCredentials(m_authenticationToken.ToUnsecureString());
                connection = new DirectoryConnection(Directory, tokenCredential) { AutoConnect = true };
            }
            else
            {
                ILoginCredential userCredential = m_userCredential;

                if (userCredential == null)
                {
                    if (UseWindowsAuthentication)
                        userCredential = IntegratedCredentials.Current;
                    else if (!string.IsNullOrEmpty(Username))
                    {
                        LoginCredentials.SplitUsernameAndDomain(Username, out string username, out string domain);
                        userCredential = new LoginCredentials(username, m_userPassword ?? "".ToSecureString(), domain, !string.IsNullOrEmpty(domain));
                    }
                }

                ILoginCredential supervisorCredential = m_supervisorCredential;

                if (supervisorCredential == null && !string.IsNullOrEmpty(SupervisorName))
                {
                    LoginCredentials.SplitUsernameAndDomain(SupervisorName, out string supervisorUsername, out string supervisorDomain);
                    supervisorCredential = new LoginCredentials(supervisorUsername, m_supervisorPassword ?? "".ToSecureString(), supervisorDomain, !string.IsNullOrEmpty(supervisorDomain));
                }

                connection = new DirectoryConnection(Directory, userCredential, supervisorCredential)
                {
                    AutoConnect = AutoConnect
                };
            }

            return connection;
        }

        /// <summary>
        /// Deleted temporary files generated by a command line for login through external plugins.
        /// </summary>
        public void DeleteTempFiles()
        {
            if (!string.IsNullOrWhiteSpace(LoginBlobFile))
            {
                string tempPath = Path.GetTempPath();

                var checkableDirectories = new List<string>(3);

                string? directoryFromFiledPath = Path.GetDirectoryName(LoginBlobFile);
                if (!string.IsNullOrEmpty(directoryFromFiledPath))
                    checkableDirectories.Add(directoryFromFiledPath);

                checkableDirectories.Add(Application.StartupPath);
                checkableDirectories.Add(tempPath);

                string? encryptedFilename = Path.GetFileName(LoginBlobFile);
                if (!string.IsNullOrEmpty(encryptedFilename))
                {
                    foreach (string checkableDirectory in checkableDirectories)
                    {
                        string encryptedFilenameCheck = Path.Combine(checkableDirectory, encryptedFilename);

                        //.. If encrypted file exists

                        if (File.Exists(encryptedFilenameCheck))
                        {
                            bool removeFile = checkableDirectory == tempPath;   // Remove the file in the temp folders

                            if (removeFile)
                                File.Delete(encryptedFilenameCheck);
                        }
                    }
                }
            }
        }

        public static string? EncryptToken(SecureString token, string salt)
        {
            string? tokenSec = null;
            try
            {
                using (var token_bytes = token.ToUnicodeBytes())
                {
                    var salt_bytes = Encoding.Unicode.GetBytes(salt);
                    var protectedTokenBytes = ProtectedData.Protect(token_bytes.Array, salt_bytes, DataProtectionScope.CurrentUser);
                    tokenSec = Convert.ToBase64String(protectedTokenBytes);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, "Unable to encrypt the specified token");
            }
            return tokenSec;
        }

        public static bool EncryptTokenLegacy(string token, out string? encrypted)
        {
            try
            {
                var encryption = new RijndaelEncryption(Define.CryptoKey, Define.CryptoVector);
                encrypted = encryption.Encrypt(token);
                return true;
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, "Unable to encrypt the specified token");
                encrypted = null;
                return false;
            }
        }

        public static string GenerateEncryptedPasswordFile(SecureString password)
        {
            var filename = Guid.NewGuid().ToString("N");
            var filePath = Path.GetTempPath();

            filePath = Path.Combine(filePath, filename);
            GenerateEncryptedPasswordFile(password, filePath);
            return filename;
        }

        /// <summary>
        /// Creates a password file to be used by a command line. Passwords can only
        /// be read on the current computer running as the current user.
        /// </summary>
        public static bool GenerateEncryptedPasswordFile(SecureString password, string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentException(nameof(filePath));

            bool bret = false;
            string salt = Path.GetFileName(filePath);
            try
            {
                string encryptedPassword = EncryptToken(password, salt);
                File.WriteAllText(filePath, encryptedPassword);
                bret = true;
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex, $"Unable to encrypt command line's password ({filePath})");
            }

            return bret;
        }

        public static string GenerateEncryptedPasswordFile(ILoginCredential userCredential, ILoginCredential supervisorCredential = null)
        {
            var bytes = CrossApplicationCredentials.ToByteArray(userCredential, supervisorCredential);
            var credentialsBase64 = Convert.ToBase64String(bytes);
            return GenerateEncryptedPasswordFile(credentialsBase64.ToSecureString());
        }

        /// <summary>Parses the login blob file if needed.</summary>
        /// <remarks>Only executes once.</remarks>
        private void ParseLoginBlobFile()
        {
            if (m_isLoginBlobFileParsed)
                return;

            try
            {
                if (string.IsNullOrWhiteSpace(LoginBlobFile))
                    return;

                var decryptedLoginFile = Decrypt(LoginBlobFile);
                if (!string.IsNullOrEmpty(decryptedLoginFile))
                {
                    var loginFile = Convert.FromBase64String(decryptedLoginFile);
                    CrossApplicationCredentials.FromByteArray(loginFile, out m_userCredential, out m_supervisorCredential);

                    if (m_userCredential != null)
                        UseWindowsAuthentication |= m_userCredential is IntegratedCredentials;
                }
            }
            catch
            {
                // Do not want to throw an unhandled exception from logon. Swallow.
            }

            m_isLoginBlobFileParsed = true;
        }

        private string Decrypt(string encryptedValue)
        {
            if (!DecryptPasswordFile(encryptedValue, out string? decrypted))
            {
                try
                {
                    var decryption = new RijndaelEncryption(Define.CryptoKey, Define.CryptoVector);
                    decrypted = decryption.Decrypt(encryptedValue);
                }
                catch (Exception ex)
                {
                    ApplicationDiagnostic.Trace("Unable to decrypt value", ex);
                }
            }

            return decrypted;
        }

        /// <summary>Decrypts a password file.</summary>
        /// <param name="filename">Encrypted filename.</param>
        /// <param name="password">Decrypted password.</param>
        /// <returns>True if successful, false otherwise.</returns>
        private bool DecryptPasswordFile(string filename, out string password)
        {
            password = null;

            if (string.IsNullOrEmpty(filename))
                return false;

            if (filename.Length >= 260)
                return false;

            bool success = false;
            string tempPath = Path.GetTempPath();

            var checkableDirectories = new List<string>(3);

            string? directoryFromFiledPath = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(directoryFromFiledPath))
                checkableDirectories.Add(directoryFromFiledPath);

            checkableDirectories.Add(Application.StartupPath);
            checkableDirectories.Add(tempPath);

            string? encryptedFilename = Path.GetFileName(filename);
            if (!string.IsNullOrEmpty(encryptedFilename))
            {
                foreach (string checkableDirectory in checkableDirectories)
                {
                    string encryptedFilenameCheck = Path.Combine(checkableDirectory, encryptedFilename);

                    //.. If encrypted file exists

                    if (File.Exists(encryptedFilenameCheck))
                    {
                        try
                        {
                            string salt = encryptedFilename;

                            string encryptedPassword = File.ReadAllText(encryptedFilenameCheck);

                            var passwordBytes = Convert.FromBase64String(encryptedPassword);
                            var saltBytes = Encoding.Unicode.GetBytes(salt);
                            var unprotectedTokenBytes = ProtectedData.Unprotect(passwordBytes, saltBytes, DataProtectionScope.CurrentUser);

                            password = Encoding.Unicode.GetString(unprotectedTokenBytes);

                            success = true;
                            break;
                        }
                        catch (Exception ex)
                        {
                            ApplicationDiagnostic.Trace($"Unable to decrypt command line's password ({encryptedFilenameCheck})", ex);
                            continue;
                        }
                        finally
                        {
                            bool removeFile = checkableDirectory == tempPath;   // Remove the file in the temp folders

                            if (removeFile)
                                File.Delete(encryptedFilenameCheck);
                        }
                    }
                }
            }

            return success;
        }
    }
}
