/*
 * Security service levels: conf_and_auth is 3, conf (1) plus auth (2).
 */
namespace Lantedor.Security.Cryptography.SRTP
{
    public enum SecurityService
    {
        sec_serv_none = 0,
        sec_serv_conf = 1,
        sec_serv_auth = 2,
        sec_serv_conf_and_auth = 3,
    }
}
