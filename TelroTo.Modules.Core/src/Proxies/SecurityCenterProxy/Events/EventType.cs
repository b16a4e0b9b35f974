namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events
{
    /// <summary>
    /// Security Center events the update service listens to.
    /// </summary>
    public enum EventType
    {
        None,
        UnitAdded,
        UnitRemoved
    }
}
