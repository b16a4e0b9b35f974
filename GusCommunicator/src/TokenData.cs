/*
 * Holds an access token, an integer expiry and a token type, with underscored property names.
 */
namespace GusCommunicator
{
    public class TokenData
    {
        public string Access_Token { get; set; }
        public int Expires_In { get; set; }
        public string Token_Type { get; set; }
    }
}
