/*
 * Wraps a parsed JWT with its refresh token; the constructor reads the subject as the system id
 * and an optional verification claim, while expiry and anonymity are recomputed from the token on
 * each read.
 */
using System;
using System.IdentityModel.Tokens.Jwt;

namespace TelroTo.Business.Model.Authentication.UpdateService
{
    public class Token
    {
        private const string SystemIdVerifiedPropertyIdentifier = "SecurityCenterSystemIdVerified";
        private const string AnonymousSubject = "anonymous";

        public JwtSecurityToken RawToken { get; }

        public string RefreshToken { get; }

        public string SystemId { get; }

        public bool SystemVerified { get; }

        public bool IsExpired => IsTokenExpired();

        public bool IsAnonymous => IsTokenAnonymous();

        public Token(string rawToken, string refreshToken)
        {
            if (string.IsNullOrWhiteSpace(rawToken) || string.IsNullOrWhiteSpace(refreshToken))
            {
                throw new ArgumentNullException(nameof(rawToken));
            }

            // Parses the JWT without checking its signature or lifetime; malformed text throws
            // here.
            RawToken = new JwtSecurityToken(rawToken);

            if (RawToken?.Payload == null)
            {
                throw new ArgumentNullException(nameof(RawToken.Payload));
            }

            RefreshToken = refreshToken;
            SystemId = RawToken.Subject;

            // An absent claim leaves SystemVerified false; otherwise the claim text must parse as
            // bool true, in any letter case.
            if (RawToken.Payload.TryGetValue(SystemIdVerifiedPropertyIdentifier, out object systemVerified))
            {
                SystemVerified = bool.TryParse(systemVerified.ToString(), out bool tokenSystemVerified) && tokenSystemVerified;
            }
        }

        private bool IsTokenExpired()
        {
            // True before the not-before time or after the expiry time, checked against the
            // current UTC time.
            return RawToken.ValidFrom > DateTime.UtcNow || RawToken.ValidTo < DateTime.UtcNow;
        }

        private bool IsTokenAnonymous()
        {
            // An empty subject counts as anonymous, as does "anonymous" in any letter case.
            return string.IsNullOrWhiteSpace(SystemId) || SystemId.Equals(AnonymousSubject, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
