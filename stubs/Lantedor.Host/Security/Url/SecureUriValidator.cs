// Stand-in for the host platform's check that an address may be opened: an absolute https address.
using System;

namespace Lantedor.Security.Url
{
    public static class SecureUriValidator
    {
        public static bool IsSecureUri(string uri) =>
            Uri.TryCreate(uri, UriKind.Absolute, out Uri parsed) && parsed.Scheme == Uri.UriSchemeHttps;
    }
}
