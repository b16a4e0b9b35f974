namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// How to reach and log on to a Talrorix unit: its address, the base of its REST interface, its pinned
    /// certificate and credentials. A peer unit uses it to connect to this one.
    /// </summary>
    public sealed class TalrorixAuthenticationInfo
    {
        public TalrorixAuthenticationInfo(string physicalAddress, string requestBase, string certificateId, string username, string password,
            string serialNumber, int discoveryPort)
        {
            PhysicalAddress = physicalAddress;
            RequestBase = requestBase;
            CertificateId = certificateId;
            Username = username;
            Password = password;
            SerialNumber = serialNumber;
            DiscoveryPort = discoveryPort;
        }

        public string PhysicalAddress { get; }

        public string RequestBase { get; }

        /// <summary>The unit's certificate as stored by the host (pinned on first connection).</summary>
        public string CertificateId { get; }

        public string Username { get; }

        public string Password { get; }

        public string SerialNumber { get; }

        public int DiscoveryPort { get; }

        public override string ToString() => $"{SerialNumber} at {RequestBase}";
    }
}
