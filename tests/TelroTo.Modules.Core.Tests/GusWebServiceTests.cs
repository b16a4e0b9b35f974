/*
 * Uploads a file in two steps through GusWebServiceFactory. First, one service requests an upload,
 * giving the file's name, size and digest. Then a second service, bound to the scheme, host and
 * port of the returned URL, submits the bytes to that URL's path. The test runs once with the true
 * digest and once with a wrong one.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models;
using Xunit;

namespace TelroTo.Modules.Core.Tests
{
    public class GusWebServiceTests
    {
        [Theory]
        [InlineData(true, FileUploadState.Completed)]
        [InlineData(false, FileUploadState.Failed)]
        public void A_file_uploads_to_the_url_it_was_given_and_completes_when_its_digest_matches(bool rightDigest, FileUploadState expected)
        {
            using (var servers = new Servers())
            {
                var content = Encoding.UTF8.GetBytes("{\"collected\":true}");
                string digest;
                using (var md5 = MD5.Create())
                {
                    // The digest is md5: followed by the lowercase hex of the hash, two characters
                    // per byte. Hashing a single zero byte instead of the content gives a value
                    // that cannot match it.
                    digest = "md5:" + string.Concat(md5.ComputeHash(rightDigest ? content : new byte[1]).Select(b => b.ToString("x2")));
                }
                var factory = new GusWebServiceFactory(servers.Settings);

                FileUpload upload;
                using (var service = factory.GetGusWebService())
                {
                    upload = service.RequestUpload(new FileUploadRequest { FileName = "usage.json", FileSize = content.Length, Digest = digest }).Result;
                }
                using (var service = factory.GetGusWebService(new Uri(upload.Url.GetLeftPart(UriPartial.Authority))))
                {
                    var result = service.SubmitFile(upload.Url.AbsolutePath, new MemoryStream(content)).Result;

                    Assert.Equal(expected, result.State);
                    Assert.Equal(upload.FileId, result.FileId);
                    // Only a completed upload leaves a file behind. After a failed upload the
                    // folder may not exist at all, which counts as zero files.
                    Assert.Equal(rightDigest ? 1 : 0, Directory.Exists(servers.UploadFolder) ? Directory.GetFiles(servers.UploadFolder).Length : 0);
                }
            }
        }
    }
}
