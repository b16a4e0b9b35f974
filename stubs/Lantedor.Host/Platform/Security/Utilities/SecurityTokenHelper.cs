// Stand-in for the host platform's reader of serialized security tokens. The trust keys that verify a token's
// signature are not in this tree: no token is accepted.
using System;
using System.Security.Claims;
using System.Security.Cryptography;

namespace Lantedor.Platform.Security.Utilities
{
    public static class SecurityTokenHelper
    {
        /// <summary>The claims of a serialized token once its signature is verified: never here, as no key verifies it.</summary>
        public static ClaimsIdentity ReadSerializedToken(string tokenString)
        {
            if (string.IsNullOrEmpty(tokenString))
                throw new ArgumentException("No token.", nameof(tokenString));
            throw new CryptographicException("No trust key in this tree: the token's signature cannot be verified.");
        }
    }
}
