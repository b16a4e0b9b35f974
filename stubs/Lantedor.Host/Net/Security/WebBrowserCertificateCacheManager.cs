// Stand-in for the host platform's cache of the certificates pinned for web pages: a certificate is accepted for a
// host once pinned for it (kept in memory for the process).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Net.Security
{
    public class WebBrowserCertificateCacheManager
    {
        private readonly HashSet<Tuple<string, string>> m_pinned = new HashSet<Tuple<string, string>>();

        public static WebBrowserCertificateCacheManager DefaultWebCache { get; } = new WebBrowserCertificateCacheManager();

        public Task<bool> ShouldAcceptUntrustedCertificateAsync(UntrustedCertificateValidationInfo info)
        {
            var key = Tuple.Create(info.HostName?.ToLowerInvariant(), info.Certificate.Thumbprint);
            lock (m_pinned) return Task.FromResult(m_pinned.Contains(key));
        }

        public Task AddPinnedCertificatesAsync(IEnumerable<PinnedCertificateInformation> certificates)
        {
            lock (m_pinned)
            {
                foreach (var pinned in certificates)
                    m_pinned.Add(Tuple.Create(pinned.HostName?.ToLowerInvariant(), pinned.Certificate.Thumbprint));
            }
            return Task.CompletedTask;
        }
    }
}
