using System;
using TelroTo.Business.Model.Authentication.UpdateService;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>Gets tokens for this system from the online service's authentication endpoint.</summary>
    public interface IAuthenticationService : IDisposable
    {
        Token GetToken(GetTokenRequest request);
        Token GetToken(GetRefreshedTokenRequest request);
    }
}
