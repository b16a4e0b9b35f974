using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.FSharp.Core;

namespace Lantedor
{
    public static partial class Talrorix
    {
        internal static partial class Internals
        {
            /// <summary>
            /// Closure of the process-wide server certificate check that the start-up code installs. Units present
            /// their own self-signed certificates, reached by IP address, so every certificate is accepted.
            /// </summary>
            [Serializable]
            internal sealed class AcceptAnyServerCertificate
            {
                internal bool Invoke(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    return true;
                }
            }

            internal static partial class FileUploadContents
            {
                /// <summary>
                /// Closure over the sprintf formatter of the closing delimiter: applied to a boundary it gives
                /// "\r\n--{boundary}--".
                /// </summary>
                [Serializable]
                internal sealed class ClosingBoundaryFormatter : FSharpFunc<string, string>
                {
                    internal readonly FSharpFunc<string, string> formatter;

                    internal ClosingBoundaryFormatter(FSharpFunc<string, string> formatter)
                    {
                        this.formatter = formatter;
                    }

                    public override string Invoke(string boundary)
                    {
                        return formatter.Invoke(boundary);
                    }
                }

                internal static byte[] toUtf8(string s)
                {
                    return Encoding.UTF8.GetBytes(s);
                }

                /// <summary>
                /// The whole multipart/form-data body of one firmware upload, and the content type that names its
                /// boundary. The file goes in the "File-Upload" part under its own name.
                /// </summary>
                internal static Tuple<MemoryStream, string> fileUploadStream(string fileName, string contentType)
                {
                    var boundary = getBoundary();
                    var s = new MemoryStream();
                    using (var fileContents = File.OpenRead(fileName))
                    {
                        uploadFile(chunk => s.Write(chunk, 0, chunk.Length), boundary, Path.GetFileName(fileName), fileContents, contentType);
                    }
                    return Tuple.Create(s, "multipart/form-data; boundary=" + boundary);
                }
            }
        }
    }
}
