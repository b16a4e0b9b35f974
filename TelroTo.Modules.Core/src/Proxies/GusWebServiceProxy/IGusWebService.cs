using System;
using System.IO;
using System.Threading.Tasks;
using TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models;

namespace TelroTo.Modules.Core.Proxies.GusWebServiceProxy
{
    /// <summary>
    /// The online GUS web service: data collection uploads.
    /// </summary>
    public interface IGusWebService : IDisposable
    {
        /// <summary>Asks where to upload a file; the answer holds the upload URL.</summary>
        Task<FileUpload> RequestUpload(FileUploadRequest fileUploadRequest);

        /// <summary>Uploads the file content to the path (of the URL that RequestUpload gave) on this service.</summary>
        Task<UploadResult> SubmitFile(string path, Stream content);
    }
}
