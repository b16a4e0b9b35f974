/*
 * Ten statuses with explicit values 0 through 9; an unset field reads as None.
 */
namespace TelroTo.Business.Model
{
    public enum ConnectionStatus
    {
        None = 0,
        Untrusted = 1,
        Trusted = 2,
        Broken = 3,
        UntrustedConnection = 4,
        WaitingConnection = 5,
        Unknown = 6,
        ConnectedCertificate = 7,
        ConnectedToken = 8,
        ConnectedInsecure = 9
    }
}
