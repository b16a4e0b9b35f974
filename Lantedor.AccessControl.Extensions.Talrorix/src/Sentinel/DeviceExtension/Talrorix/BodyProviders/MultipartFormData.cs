using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix.BodyProviders
{
    /// <summary>
    /// Body content provider for multipart/form-data requests.
    /// </summary>
    public class MultipartFormData : IBodyProvider
    {
        /// <summary>
        /// Interface representing an array element for this request.
        /// </summary>
        public interface IPart
        {
            /// <summary>
            /// Length of the data to write for the body part.
            /// </summary>
            long DataLength { get; }

            /// <summary>
            /// Content header for the body part.
            /// </summary>
            string ContentHeader { get; }
        }

        /// <summary>
        /// String element for this request.
        /// </summary>
        public class Part : IPart
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Part"/> class.
            /// </summary>
            /// <param name="name">Part name.</param>
            /// <param name="data">Part data.</param>
            public Part(string name, string data)
            {
                Name = name;
                Data = data;
                // The length is fixed here from the string at construction time and is used for
                // the predicted content length.
                DataLength = Encoding.UTF8.GetByteCount(data);
            }

            /// <summary>
            /// Part name.
            /// </summary>
            public string Name { get; }

            /// <summary>
            /// Part data.
            /// </summary>
            public string Data { get; }

            /// <inheritdoc />
            public long DataLength { get; }

            /// <inheritdoc />
            public string ContentHeader => $"Content-Disposition: form-data; name=\"{Name}\"\r\n";
        }

        /// <summary>
        /// File element for this request.
        /// </summary>
        public class FilePart : IPart
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="FilePart"/> class.
            /// </summary>
            /// <param name="name">The name of the body part. If displayed on the web in the form of a file upload field, will be the file field name.</param>
            /// <param name="filename">The name of the file as transmitted from the client. If displayed on the web, will be the name of the file the user is uploading.</param>
            /// <param name="contentType">The file's content type.</param>
            /// <param name="inputStream">Input stream to file's content.</param>
            public FilePart(string name, string filename, string contentType, Stream inputStream)
            {
                Name = name;
                Filename = filename;
                ContentType = contentType;
                InputStream = inputStream;
            }

            /// <summary>
            /// The name of the body part.
            /// </summary>
            public string Name { get; }

            /// <summary>
            /// The name of the file as transmitted from the client.
            /// </summary>
            public string Filename { get; }

            /// <summary>
            /// The file's content type.
            /// </summary>
            public string ContentType { get; }

            /// <summary>
            /// Input stream to file's content.
            /// </summary>
            public Stream InputStream { get; }

            /// <inheritdoc />
            public long DataLength => InputStream.Length;

            /// <inheritdoc />
            public string ContentHeader => $"Content-Disposition: form-data; name=\"{Name}\"; filename=\"{Filename}\"\r\nContent-Type: {ContentType}{crlf}";
        }

        private readonly string boundary;
        private readonly string footer;
        private readonly string headerbase;

        private const string crlf = "\r\n";

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipartFormData"/> class.
        /// </summary>
        /// <param name="Parts">body parts.</param>
        public MultipartFormData(params IPart[] Parts)
        {
            this.Parts = Parts;
            // A new GUID makes the boundary unique to each instance, so file content is unlikely
            // to contain it by chance.
            boundary = "---Boundary_" + Guid.NewGuid();
            // The leading CRLF ends the previous part's data. For the first part it produces an
            // empty preamble, which the multipart format allows.
            headerbase = $"\r\n--{boundary}{crlf}";
            // The closing delimiter ends in "--" to mark the last part. It must match the boundary
            // used in ContentType.
            footer = $"\r\n--{boundary}--\r\n";
        }

        /// <inheritdoc />
        public string ContentType => "multipart/form-data; boundary=" + boundary;

        /// <summary>
        /// body parts.
        /// </summary>
        public IPart[] Parts { get; }

        /// <inheritdoc />
        public int? PredictedContentLength
        {
            get
            {
                try
                {
                    // Each part adds the UTF-8 bytes of the boundary line, its header and the
                    // blank CRLF, plus its data. The footer is counted once. For example, a Part
                    // with data "abc" contributes its header sizes plus 3 bytes.
                    return (int)Parts.Sum(p => Encoding.UTF8.GetByteCount(headerbase) +
                            Encoding.UTF8.GetByteCount(p.ContentHeader) +
                            Encoding.UTF8.GetByteCount(crlf) +
                            p.DataLength) +
                            Encoding.UTF8.GetByteCount(footer);
                }
                catch (NotSupportedException)
                {
                    return null;
                }
            }
        }

        /// <inheritdoc/>
        public bool CanLogBody => false;

        /// <inheritdoc />
        public async Task WriteToRequestStreamAsync(Stream stream)
        {
            foreach (var part in Parts)
            {
                var header = headerbase + part.ContentHeader + crlf;
                // The header is written as UTF-8 bytes, and the count passed is the UTF-8 byte
                // count, so non-ASCII names or filenames still write the full header.
                await stream.WriteAsync(Encoding.UTF8.GetBytes(header), 0, Encoding.UTF8.GetByteCount(header));

                if (part is FilePart bi)
                {
                    // The stream is rewound before each write so a retried send uploads the whole
                    // file again. This needs a seekable stream.
                    bi.InputStream.Seek(0, SeekOrigin.Begin);
                    // The file is copied from position 0 to the end, so DataLength only matches
                    // the bytes written if Length is measured from the same start.
                    await bi.InputStream.CopyToAsync(stream);
                }

                if (part is Part bs)
                {
                    // This write is synchronous, unlike the other writes in this method.
                    stream.Write(Encoding.UTF8.GetBytes(bs.Data), 0, Encoding.UTF8.GetByteCount(bs.Data));
                }
            }

            await stream.WriteAsync(Encoding.UTF8.GetBytes(footer), 0, Encoding.UTF8.GetByteCount(footer));
        }
    }
}
