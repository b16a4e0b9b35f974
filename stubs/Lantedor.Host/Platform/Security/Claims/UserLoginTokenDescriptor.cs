// Stand-in for the host platform's description of the claims of a user login token. The claim type names are this
// stand-in's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Lantedor.Platform.Security.Claims
{
    public static class UserLoginTokenDescriptor
    {
        /// <summary>The claim of the logged-on user's id.</summary>
        public static readonly GuidClaim UserId = new GuidClaim("UserId");

        /// <summary>A claim whose value is a Guid.</summary>
        public sealed class GuidClaim
        {
            public GuidClaim(string claimType)
            {
                ClaimType = claimType;
            }

            public string ClaimType { get; }

            /// <summary>The Guid of the first claim of this type; Guid.Empty when there is none or it is not a Guid.</summary>
            public Guid GetValue(IEnumerable<Claim> claims)
            {
                var claim = claims?.FirstOrDefault(c => c.Type == ClaimType);
                return claim != null && Guid.TryParse(claim.Value, out var value) ? value : Guid.Empty;
            }
        }
    }
}
