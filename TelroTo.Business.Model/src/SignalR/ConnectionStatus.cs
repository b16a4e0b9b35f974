/*
 * Names the trust and connection states a connection can report, each pinned to an explicit
 * integer code from 0 to 10.
 */
namespace TelroTo.Business.Model.SignalR
{
    /// <summary>
    /// Trust state of a connection.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Zero is the default for an unset field.
        /// </summary>
        None = 0,
        Untrusted = 1,
        Trusted = 2,
        Broken = 3,
        UntrustedConnection = 4,
        WaitingConnection = 5,
        Unknown = 6,
        ConnectedCertificate = 7,
        ConnectedToken = 8,
        ConnectedInsecure = 9,
        AuthenticationFailed = 10
    }
}
