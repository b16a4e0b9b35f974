namespace TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models
{
    /// <summary>
    /// Kinds of Security Center entities the proxy reports: the platform kinds of the units (their names
    /// match TelroTo.Common.EntityType, which the modules map them to) and the entity kinds of the
    /// platform's entity-added notifications.
    /// </summary>
    public enum EntityType
    {
        None,
        Platform_AccessControlUnit,
        Platform_Camera,
        Platform_IO,
        Platform_LPR,
        Camera,
        Door,
        Entrance,
        Unit
    }
}
