/*
 * Writes a multipart/form-data body with one file part. The file is streamed between a part header
 * and a closing boundary, so its size need not be known up front and it is never held whole in
 * memory.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// A multipart/form-data body holding one file part (a firmware package). The file is copied from its
    /// stream as the request is written; it is never logged.
    /// </summary>
    public sealed class MultipartFileBody : IBodyProvider
    {
        private readonly Stream m_file;
        private readonly string m_partName;
        private readonly string m_fileName;
        private readonly string m_boundary;

        public MultipartFileBody(Stream file, string partName, string fileName)
        {
            m_file = file ?? throw new ArgumentNullException(nameof(file));
            m_partName = partName;
            m_fileName = fileName;
            // A fresh random guid gives each body its own boundary. The boundary is fixed at
            // construction because ContentType and the written parts must use the same one.
            m_boundary = "----------" + Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture);
        }

        public string ContentType => "multipart/form-data; boundary=" + m_boundary;

        /// <summary>
        /// No length is predicted, since the file stream is never asked for its length.
        /// </summary>
        public int? PredictedContentLength => null;

        public bool CanLogBody => false;

        public async Task WriteToRequestStreamAsync(Stream stream)
        {
            var header = Encoding.UTF8.GetBytes(
                "--" + m_boundary + "\r\n" +
                "Content-Disposition: form-data; name=\"" + m_partName + "\"; filename=\"" + m_fileName + "\"\r\n" +
                "Content-Type: application/binary\r\n\r\n");
            var trailer = Encoding.UTF8.GetBytes("\r\n--" + m_boundary + "--\r\n");
            await stream.WriteAsync(header, 0, header.Length);
            // The order is the header, then the file bytes from the stream's current position,
            // then the trailer whose extra dashes end the body. The file stream is neither rewound
            // nor disposed here, so the caller keeps ownership of it.
            await m_file.CopyToAsync(stream);
            await stream.WriteAsync(trailer, 0, trailer.Length);
        }
    }
}
