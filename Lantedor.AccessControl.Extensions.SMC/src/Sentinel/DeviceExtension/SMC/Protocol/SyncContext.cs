namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// The synchronisation session the unit opened (InitiateSync); every request of a synchronisation
    /// names it in its query string. -1 stands for "no session" (requests sent outside a synchronisation).
    /// </summary>
    public sealed class SyncContext
    {
        public SyncContext(int id)
        {
            Id = id;
        }

        public int Id { get; }

        /// <summary>
        /// Adds the session id to a request path: "/Doors/Sync?" becomes "/Doors/Sync?syncId=12".
        /// </summary>
        public string MapUri(string uri)
        {
            if (Id < 0)
                return uri.TrimEnd('?', '&');
            var separator = uri.EndsWith("?") || uri.EndsWith("&") ? string.Empty : (uri.Contains("?") ? "&" : "?");
            return uri + separator + "syncId=" + Id;
        }

        public override string ToString() => $"sync #{Id}";
    }
}
