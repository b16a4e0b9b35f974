using System;
using System.IO;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// The saved logon of the Connect step: users.json beside the program (shared) or in the user's
    /// application data (per user, where Save writes). The password is kept protected with DPAPI.
    /// </summary>
    public static class UsersFileService
    {
        public static string PerUserPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelreNo", "APIBridge", "users.json");

        private static string BesideProgramPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json");

        /// <summary>The saved credentials and the file they came from; an empty source when there is none.</summary>
        public static UserCredentials Load(out string source)
        {
            foreach (var path in new[] { BesideProgramPath, PerUserPath })
            {
                if (!File.Exists(path))
                    continue;
                var creds = System.Text.Json.JsonSerializer.Deserialize<UserCredentials>(File.ReadAllText(path)) ?? new UserCredentials();
                creds.Password = new SecureSettingsService().Decrypt(creds.Password);
                source = path;
                return creds;
            }
            source = string.Empty;
            return new UserCredentials();
        }

        /// <summary>Writes the credentials to the per-user file; its path, or null when the write failed.</summary>
        public static string Save(UserCredentials creds)
        {
            try
            {
                var stored = new UserCredentials
                {
                    Host = creds.Host,
                    Username = creds.Username,
                    Password = new SecureSettingsService().Encrypt(creds.Password),
                    UseDemoCertificate = creds.UseDemoCertificate
                };
                Directory.CreateDirectory(Path.GetDirectoryName(PerUserPath));
                File.WriteAllText(PerUserPath, System.Text.Json.JsonSerializer.Serialize(stored, new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
                return PerUserPath;
            }
            catch (Exception ex)
            {
                LoggingService.Instance.LogError($"Could not write {PerUserPath}: {ex.Message}");
                return null;
            }
        }
    }
}
