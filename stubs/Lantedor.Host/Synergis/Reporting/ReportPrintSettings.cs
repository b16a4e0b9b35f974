// Stand-in for the host platform's Lantedor.Synergis.Reporting.ReportPrintSettings (how a report result is printed or exported).
namespace Lantedor.Synergis.Reporting
{
    public class ReportPrintSettings
    {
        /// <summary>The number of rows converted at a time (0: all at once).</summary>
        public int ConversionBuffer { get; set; }

        /// <summary>Whether the images are printed at full resolution.</summary>
        public bool PrintFullImages { get; set; }
    }
}
