/*
 * Obtains tokens from the online authentication service. A GetTokenRequest goes to the token route
 * and a GetRefreshedTokenRequest to the refresh route, and both answers become a Token holding the
 * token and the refresh token. CreateException maps an error status to an exception, giving a
 * forbidden answer its own type.
 */
using System;
using System.Collections.Generic;
using System.Net;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Models.Online;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;

namespace TelroTo.OnlineServiceProxy
{
    public class AuthenticationService : WebServiceBase, IAuthenticationService
    {
        public const string TokenRoute = "api/v1/Authentication/Token";
        public const string RefreshTokenRoute = "api/v1/Authentication/RefreshToken";

        public AuthenticationService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, AuthenticationServiceOptions options)
            : base(logHelperFactory, mappingHelper, options)
        {
        }

        protected override Exception CreateException(HttpStatusCode statusCode, IList<OnlineError> errors, string message)
        {
            // A forbidden answer becomes a ForbiddenException so it can be told apart from other
            // failures; every other status becomes a WebServiceException carrying the status code.
            if (statusCode == HttpStatusCode.Forbidden)
                return new ForbiddenException(errors, message);
            return new WebServiceException(statusCode, errors, message);
        }

        public Token GetToken(GetTokenRequest request) => ToToken(Post<TokenResponse>(TokenRoute, request));

        public Token GetToken(GetRefreshedTokenRequest request) => ToToken(Post<TokenResponse>(RefreshTokenRoute, request));

        private static Token ToToken(TokenResponse response)
        {
            // A null body is treated as a failure rather than producing a Token with empty values.
            if (response == null) throw new InvalidOperationException("The authentication service returned no token.");
            return new Token(response.Token, response.RefreshToken);
        }
    }
}
