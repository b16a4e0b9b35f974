/*
 * Describes a GET-style request without a body whose parser ignores the response content and
 * returns only its length. `RttSampleProducer` uses it to time round trips. The response is
 * decoded as text and its character count becomes the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Services
{
    public class RequestCountingResponseLength : IRequestWithResponseParser<int>
    {
        private class RequestParser : IResponseParser<Int32>
        {
            public String[] AcceptTypes => new[] { @"application/xml; protocol=2.0" };

            public async Task<Int32> ParseResponseAsync(String contentType, Stream stream)
            {
                // Disposing the `StreamReader` also disposes the response stream it wraps.
                using (var sr = new StreamReader(stream))
                {
                    var theString = await sr.ReadToEndAsync();
                    // Counts UTF-16 characters after decoding, not bytes. For example, the body
                    // `<a/>` yields 4.
                    return theString.Length;
                }
            }
        }

        public DateTime CreationTime { get; }

        public Method Method { get; }

        /// <summary>
        /// Taken from the parser, so the accept types sent always match what the parser accepts.
        /// </summary>
        public IEnumerable<String> AcceptTypes => ResponseParser.AcceptTypes;

        public RequestSettings Settings { get; }

        public String Uri { get; }

        /// <summary>
        /// A new parser instance is created on every access; it holds no state.
        /// </summary>
        public IResponseParser<int> ResponseParser => new RequestParser();

        public IBodyProvider Body => null;

        public RequestCountingResponseLength(DateTime      CreationTime, 
                                             Method        Method, 
                                             String        Uri,
                                             RequestSettings Settings)
        {
            this.CreationTime = CreationTime;
            this.Method       = Method;
            this.Uri          = Uri;
            this.Settings     = Settings;
        }


        public override String ToString()
        {
            return $"{Method} {Uri} (RequestCountingResponseLength) {Settings}";
        }
    }
}
