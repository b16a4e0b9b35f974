// How the host talks to a VertX unit: plain TCP, SSL, or the OPIN protocol over an MD5 stream or TLS.
using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public enum SecurityProtocol
    {
        TCP = 0,
        SSL,
        PortOpinMD5Stream,
        PortOpinTLSCA,
    }
}
