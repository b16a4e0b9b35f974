/*
 * Request payload holding only a refresh token string.
 */
namespace TelroTo.Business.Model.Authentication.UpdateService
{
    public class GetRefreshedTokenRequest
    {
        public string RefreshToken { get; set; }
    }
}
