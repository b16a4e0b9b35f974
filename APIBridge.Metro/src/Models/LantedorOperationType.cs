namespace APIBridge.Metro.Models
{
    /// <summary>Kind of Security Center operation a result comes from.</summary>
    public enum LantedorOperationType
    {
        Connection,
        Query,
        EntityRetrieval,
        Configuration,
        Update,
        MonitorAssociation,
    }
}
