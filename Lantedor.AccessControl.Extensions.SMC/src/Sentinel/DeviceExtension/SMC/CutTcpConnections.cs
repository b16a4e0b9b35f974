using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// When the role closes the unit's pooled TCP connections: on connecting, on disconnecting, both or never.
    /// </summary>
    [Flags]
    public enum CutTcpConnections
    {
        None = 0,
        CutTcpConnectionsWhenConnecting = 1,
        CutTcpConnectionsWhenDisconnecting = 2,
        Both = CutTcpConnectionsWhenConnecting | CutTcpConnectionsWhenDisconnecting,
    }
}
