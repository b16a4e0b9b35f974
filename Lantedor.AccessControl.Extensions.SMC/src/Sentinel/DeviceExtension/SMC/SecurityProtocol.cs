namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// The transport security the role last used with the unit: TLS 1.2 over an https base address, SSLv3 otherwise
    /// (kept in the unit descriptor).
    /// </summary>
    public enum SecurityProtocol
    {
        SSLv3 = 0,
        Tls1_2 = 1,
    }
}
