namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The peer units a unit connects to directly (peer-to-peer).
    /// </summary>
    public sealed class P2PUnitConnections
    {
        public P2PUnitConnections(UnitConnection[] units)
        {
            Units = units ?? new UnitConnection[0];
        }

        public UnitConnection[] Units { get; }
    }
}
