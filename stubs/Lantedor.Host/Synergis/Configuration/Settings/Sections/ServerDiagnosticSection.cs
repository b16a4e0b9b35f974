// Stand-in for the host platform's server diagnostic settings (the address of the support upload service). No
// configuration file exists here: the address is the LANTEDOR_SERVER_DIAGNOSTIC_ADDRESS environment variable, else
// a service on this machine; a caller may change it.
using System;

namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    public class ServerDiagnosticSection
    {
        public string WebAddress { get; set; } =
            Environment.GetEnvironmentVariable("LANTEDOR_SERVER_DIAGNOSTIC_ADDRESS") ?? "http://localhost:4592";
    }
}
