// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportPrintCapabilities (what printing a report offers).
namespace Lantedor.Synergis.Reporting
{
    public class ReportPrintCapabilities
    {
        /// <summary>Whether images can be printed at full resolution.</summary>
        public bool HasFullResolutionImages { get; set; }

        /// <summary>Whether image fields can be printed enlarged (the enhanced image layout).</summary>
        public bool SupportsEnhancedImages { get; set; }
    }
}
