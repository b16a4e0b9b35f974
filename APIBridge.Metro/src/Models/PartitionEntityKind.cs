namespace APIBridge.Metro.Models
{
    /// <summary>Kind of entity staged for a partition.</summary>
    public enum PartitionEntityKind
    {
        Camera,
        AnalogMonitor,
    }
}
