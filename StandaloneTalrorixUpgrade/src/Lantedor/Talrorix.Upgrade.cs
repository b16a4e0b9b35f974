/*
 * Pushes one firmware file to several units over HTTP. For each unit a form POST to its login page
 * yields an ".AUTHENTICATION" cookie, and a multipart POST carrying the file, built with
 * FileUploadContents, then goes to the unit's update URL with only that cookie attached.
 * parallelSendFirmware starts one upload task per unit and collects one bool per unit in input
 * order. Each upload catches its own exceptions, prints them and returns false, so a failing unit
 * doesn't stop the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lantedor
{
    public static partial class Talrorix
    {
        internal static partial class Internals
        {
            /// <summary>
            /// A WebClient that hands the shared cookie container to each request it builds, so
            /// cookies the server sets in its response land there for login to read.
            /// </summary>
            internal class CookieAwareWebClient : WebClient
            {
                internal CookieContainer cookies { get; set; }

                protected override WebRequest GetWebRequest(Uri uri)
                {
                    var webRequest = base.GetWebRequest(uri);

                    var httpRequest = webRequest as HttpWebRequest;
                    if (httpRequest != null)
                    {
                        httpRequest.CookieContainer = cookies;
                    }
                    else
                    {
                        // The container can only be attached to an HttpWebRequest, so any other
                        // scheme fails here rather than silently dropping cookies.
                        throw new Exception("Cannot use cookies for non-HTTP requests");
                    }

                    return webRequest;
                }
            }


            internal const string POST = "POST";


            /// <summary>
            /// Runs on a task and yields the first cookie named ".AUTHENTICATION" stored for the
            /// login URI; if none exists, First throws and the task faults, which fileUpload's
            /// Result rethrows into its catch.
            /// </summary>
            internal static Task<Cookie> login(string username, string password, string unit)
            {
                return Task.Factory.StartNew(() =>
                {
                    var cookies = new CookieContainer();

                    // The account as the unit's login form takes it.
                    var s = new MemoryStream(FileUploadContents.toUtf8("username=" + WebUtility.UrlEncode(username) + "&password=" + WebUtility.UrlEncode(password)));

                    // The unit string is used as a base with no separator added, so a unit ending
                    // in "/" gives a path of "//login".
                    var loginUri = new Uri(unit + "/login");

                    var loginRequest = WebRequest.Create(loginUri);

                    loginRequest.ContentLength = s.Length;
                    loginRequest.Method = POST;



                    // Both the client and the search below use the same container instance, which
                    // is how the response's cookies become visible to inputSequence.
                    var cookieAwareWebClient = new CookieAwareWebClient();
                    cookieAwareWebClient.cookies = cookies;
                    cookieAwareWebClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                    // UploadData posts the form and throws WebException on an error status; the
                    // response body isn't used, only the cookies it set.
                    var webResponse = cookieAwareWebClient.UploadData(loginUri, s.ToArray());

                    // Name matching is ordinal and case-sensitive.
                    var cookie =
                        inputSequence(cookies, loginUri)
                        .First(c => string.Equals(c.Name, ".AUTHENTICATION"));


                    return cookie;
                });
            }

            /// <summary>
            /// Lazily adapts the non-generic CookieCollection into IEnumerable&lt;Cookie&gt; so
            /// LINQ's First can search it.
            /// </summary>
            private static IEnumerable<Cookie> inputSequence(CookieContainer cookies, Uri loginUri)
            {
                foreach (Cookie cookie in cookies.GetCookies(loginUri))
                {
                    yield return cookie;
                }
            }


            internal static partial class FileUploadContents
            {
                internal const string UploadSectionName = "File-Upload";

                /// <summary>
                /// Dashes followed by the current tick count in hex; two calls within the same tick
                /// give the same boundary.
                /// </summary>
                internal static string getBoundary()
                {
                    var d = "----------------------------";
                    d = d + (DateTime.Now.Ticks.ToString("x"));
                    return d;
                }

                /// <summary>
                /// Starts with CRLF so that it also ends whatever preceded it; the part's field
                /// name is always UploadSectionName.
                /// </summary>
                internal static string fileDataHeader(string filename, string contenttype, string boundary)
                {
                    return string.Format(
                        "\r\n--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                        boundary,
                        UploadSectionName,
                        filename,
                        contenttype);
                }


                /// <summary>
                /// The value follows the blank line with no CRLF of its own; the next part's
                /// leading CRLF closes it.
                /// </summary>
                internal static string formDataHeader(string name, string value, string boundary)
                {
                    return string.Format(
                        "\r\n--{0}\r\nContent-Disposition: form-data; name=\"{1}\";\r\n\r\n{2}",
                        boundary,
                        name,
                        value);
                }

                /// <summary>
                /// The closing delimiter has the extra "--" that marks the end of the multipart
                /// body.
                /// </summary>
                internal static string trailer(string boundary)
                {
                    return string.Format("\r\n--{0}--\r\n", boundary);
                }

                /// <summary>
                /// Reads up to 8 MiB at a time and copies exactly the bytes read into a fresh
                /// array, so send may keep each chunk while the buffer is reused; a Read of 0 ends
                /// the loop. A 20 MiB stream is typically sent as 8, 8 and 4 MiB chunks.
                /// </summary>
                internal static void sendData(Stream fs, Action<byte[]> send)
                {
                    var finished = false;

                    var buff = new byte[8 * 1024 * 1024];
                    while (!finished)
                    {
                        var ct = fs.Read(buff, 0, buff.Length);
                        finished = (ct == 0);
                        if (!finished)
                        {
                            var chunk = new byte[ct];
                            Array.Copy(buff, 0, chunk, 0, ct);
                            send(chunk);
                        }
                    }
                }

                /// <summary>
                /// Header, file bytes and trailer must go out in this order to form one complete
                /// part.
                /// </summary>
                internal static void uploadFile(Action<byte[]> send, string boundary, string fn, Stream fileContents, string contentType)
                {
                    send(toUtf8(fileDataHeader(fn, contentType, boundary)));
                    sendData(fileContents, send);
                    send(toUtf8(trailer(boundary)));
                }
            }


            internal static class Uris
            {
                internal const string LOGIN = "/login";

                internal const string UPLOAD = "/Update/set?nobackup=true";
            }


            /// <summary>
            /// Takes user, unit, pass in that order, unlike login; it blocks on login inside its
            /// own task before building the upload.
            /// </summary>
            internal static Task<bool> fileUpload(string user, string unit, string pass, string fileName, string contentType)
            {
                return Task.Factory.StartNew(() =>
                {
                    var upload = unit + Uris.UPLOAD;

                    try
                    {
                        var cookie = login(user, pass, unit).Result;

                        var uploadContents = FileUploadContents.fileUploadStream(fileName, contentType);
                        var s = uploadContents.Item1;
                        var uploadContentType = uploadContents.Item2;


                        var webRequest = WebRequest.Create(upload);

                        // The body is fully buffered, so its exact length is known and set before
                        // GetRequestStream is called.
                        webRequest.ContentLength = s.Length;
                        webRequest.Method = POST;
                        webRequest.ContentType = uploadContentType;



                        var httpRequest = webRequest as HttpWebRequest;
                        if (httpRequest != null)
                        {
                            // A fresh container holding only the authentication cookie is sent
                            // with the upload.
                            var cookieContainer = new CookieContainer();
                            cookieContainer.Add(cookie);

                            httpRequest.CookieContainer = cookieContainer;
                        }
                        else
                        {
                            throw new Exception("Upload needs to be through HTTP");
                        }

                        using (var requestStream = webRequest.GetRequestStream())
                        {
                            s.WriteTo(requestStream);
                        }

                        // GetResponse throws on an error status; a readable response of any
                        // content counts as success.
                        using (var response = webRequest.GetResponse())
                        using (var stream = response.GetResponseStream())
                        using (var reader = new StreamReader(stream))
                        {
                            var result = reader.ReadToEnd();

                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a faulted login, ends here and reports false for
                        // this unit.
                        return reportUnableToUpload(unit, ex);
                    }
                });
            }

            internal static bool reportUnableToUpload(string unit, Exception ex)
            {
                Console.WriteLine("Unable to update {0}: {1}", unit, ex);
                return false;
            }


            /// <summary>
            /// The tuple is read as (unit address, user, password).
            /// </summary>
            internal static Task<bool> uploadTo(string fileName, string contentType, Tuple<string, string, string> unitInfo)
            {
                var unit = unitInfo.Item1;
                var user = unitInfo.Item2;
                var pass = unitInfo.Item3;
                return fileUpload(user, unit, pass, fileName, contentType);
            }

            /// <summary>
            /// ToArray starts every upload before any Result is waited on; with a lazy sequence
            /// each upload would start only after the previous one finished.
            /// </summary>
            internal static Task<bool[]> parallelSendFirmware(IEnumerable<Tuple<string, string, string>> units, string fileName)
            {
                return Task.Factory.StartNew(() =>
                {
                    var contentType = "application/binary";
                    var uploads = units.Select(unitInfo => uploadTo(fileName, contentType, unitInfo)).ToArray();
                    return uploads.Select(upload => upload.Result).ToArray();
                });
            }
        }
    }
}
