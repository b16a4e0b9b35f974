namespace Lantedor.StreamManagement.Configuration
{
    /// <summary>
    /// An interface for StreamReceptionParameters
    /// </summary>
    public interface IStreamReceptionStatsParameters
    {
        /// <summary>
        /// Gets or sets the stats trigger counter.
        /// </summary>
        int StatsTrigger { get; set; }

        /// <summary>
        /// Gets or sets a boolean flag to indicate if 
        /// the session should calculate and send statistiques.
        /// </summary>
        bool UseReceptionStatistics { get; set; }
    }
}
