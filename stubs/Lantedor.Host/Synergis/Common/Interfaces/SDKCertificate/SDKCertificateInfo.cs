// Stand-in for the host platform's description of an SDK certificate a licence grants (the application it admits).
namespace Lantedor.Synergis.Common.Interfaces.SDKCertificate
{
    public class SDKCertificateInfo
    {
        public SDKCertificateInfo(string applicationId, string applicationName)
        {
            ApplicationId = applicationId;
            ApplicationName = applicationName;
        }

        /// <summary>The id of the application the certificate admits.</summary>
        public string ApplicationId { get; }

        /// <summary>The display name of that application.</summary>
        public string ApplicationName { get; }

        /// <summary>How many connections the certificate admits (negative: no limit).</summary>
        public int ConnectionCount { get; set; }
    }
}
