/*
 * Formats a token as an Authorization header value: the token type, one space, then the access
 * token, e.g. "Bearer abc".
 */
using System.Net.Http;

using Lantedor.AccessControl.MobileCredential.Common.HIDOrigo;


namespace Lantedor.AccessControl.MobileCredential.Common.Extensions
{
    internal static class AuthenticationTokenExtensions
    {
        public static string ToHeaderValue(this AuthenticationToken token) => token.TokenType + " " + token.AccesToken;
    }
}
