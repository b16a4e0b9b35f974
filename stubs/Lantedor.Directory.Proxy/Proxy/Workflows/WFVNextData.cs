// Stand-in for the host platform's "vNext data" workflow (key/value settings of the directory): the keys it knows.
// The PKI endpoint default points at this machine, at the port LANTEDOR_PKI_PORT names (443 when unset).
using System;

namespace Lantedor.Directory.Proxy.Workflows
{
    public static class WFVNextData
    {
        public static readonly string pkiEndpointKey = "PkiEndpoint";

        public static readonly string pkiEndpointDefaultValue =
            "https://localhost:" + (Environment.GetEnvironmentVariable("LANTEDOR_PKI_PORT") ?? "443") + "/";
    }
}
