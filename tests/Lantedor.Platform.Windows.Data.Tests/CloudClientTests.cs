/*
 * Checks that CloudClient raises UploadCompleted with IsSuccess false when the server cannot be
 * reached. The general settings point the web address at a local port with no listener, an empty
 * temporary file is uploaded, and the test waits up to thirty seconds for the event.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Lantedor.Configuration;
using Lantedor.Synergis.Configuration.Settings.Sections;
using Lantedor.Synergis.Windows.Data.Cloud;
using Xunit;

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class CloudClientTests
    {
        [Fact]
        public async Task AnUploadTheServerNeverTookIsReportedFailed()
        {
            // Nothing listens on that port: the upload's first request fails.
            GlobalConfigurationManager.Instance.SetConfigurationSection("GeneralSettings", new ServerDiagnosticSection { WebAddress = "http://127.0.0.1:1" });
            var file = Path.GetTempFileName();
            var completed = new TaskCompletionSource<bool>();
            using (var client = new CloudClient())
            {
                // TrySetResult keeps a second event from throwing; only the first result counts.
                client.UploadCompleted += (sender, e) => completed.TrySetResult(e.IsSuccess);
                client.Upload(Guid.NewGuid(), file, "Logs", "", "user", "password");
                // WhenAny yields the completion task only if the event came before the
                // thirty-second delay; otherwise this assertion fails.
                Assert.Same(completed.Task, await Task.WhenAny(completed.Task, Task.Delay(TimeSpan.FromSeconds(30))));
                Assert.False(completed.Task.Result);
            }
            // The file is removed after the client is disposed.
            File.Delete(file);
        }
    }
}
