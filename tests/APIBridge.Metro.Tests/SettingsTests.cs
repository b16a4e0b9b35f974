/*
 * Saves Windows-service settings through SecureSettingsService into the AppData folder of a
 * TestFolders. It checks that plain fields stay readable while the three secret fields never hold
 * their plain text. It then loads every value back through a new service instance.
 */
using System;
using System.IO;
using System.Xml.Linq;
using APIBridge.Metro.Services;
using Xunit;

namespace APIBridge.Metro.Tests
{
    /// <summary>
    /// Shares its collection with the other tests that use TestFolders, so xUnit never runs them in
    /// parallel.
    /// </summary>
    [Collection("user folders")]
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsKeepTheThreeSecretsProtectedAndLoadBack()
        {
            using (var folders = new TestFolders())
            {
                var service = new SecureSettingsService();
                service.SaveWindowsServiceSettings(new WindowsServiceSettings
                {
                    SmtpServer = "smtp.local",
                    SmtpPassword = "smtp-secret",
                    SharedKey = "shared-secret",
                    SecurityCenterPassword = "sc-secret",
                    MediaRouterUrl = "https://127.0.0.1/push"
                });

                // The file may sit in any subfolder of AppData, hence the recursive search. Single
                // fails unless exactly one file was written.
                var file = Directory.GetFiles(folders.AppData, "settings.encrypted", SearchOption.AllDirectories);
                var xml = XDocument.Load(Assert.Single(file)).Root;
                Assert.Equal("smtp.local", xml.Element("SmtpServer").Value);
                Assert.DoesNotContain("secret", xml.Element("SmtpPassword").Value + xml.Element("SharedKey").Value + xml.Element("SecurityCenterPassword").Value);

                // The second instance shares no state with the first, so these values must come
                // from the saved file.
                var loaded = new SecureSettingsService().LoadWindowsServiceSettings();
                Assert.Equal("smtp-secret", loaded.SmtpPassword);
                Assert.Equal("shared-secret", loaded.SharedKey);
                Assert.Equal("sc-secret", loaded.SecurityCenterPassword);
                Assert.Equal("https://127.0.0.1/push", loaded.MediaRouterUrl);
            }
        }
    }
}
