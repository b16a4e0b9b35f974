/*
 * Holds an access token response, with Newtonsoft.Json mapping the snake_case expires_in,
 * token_type and access_token fields onto these properties.
 */
using Newtonsoft.Json;

namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{
    public class AuthenticationToken
    {
        [JsonProperty("expires_in")]
        public int Expiry { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("access_token")]
        public string AccesToken { get; set; }
    }
}
