namespace TelroTo.OnlineServiceProxy.Models.Online
{
    /// <summary>The authentication endpoint's answer: a JWT and its refresh token.</summary>
    public class TokenResponse
    {
        public string Token { get; set; }
        public string RefreshToken { get; set; }
    }
}
