/*
 * Abstract base holding the connection settings shared by every options subclass: base and proxy
 * addresses, a language code defaulting to "en", an initially empty header dictionary, an optional
 * timeout and an optional WebProxy.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2;

namespace TelroTo.Business.Model.ServiceOptions
{
    public abstract class ServiceOptions
    {
        public Uri BaseAddress { get; set; }
        public Uri ProxyBaseAddress { get; set; }
        public string LanguageCode { get; set; } = "en";
        public IDictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();
        public TimeSpan? Timeout { get; set; }
        public WebProxy WebProxy { get; set; }
    }
}
