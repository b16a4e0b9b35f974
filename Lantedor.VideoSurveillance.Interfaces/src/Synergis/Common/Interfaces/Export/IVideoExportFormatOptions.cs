using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Synergis.Common.Interfaces.Export
{
    /// <summary>
    /// Represents the options property of a <see cref="IVideoExportFormat"/>
    /// </summary>
    public interface IVideoExportFormatOptions
    {
        /// <summary>
        /// Export video format 
        /// </summary>
        VideoFormat OutputFormat { get; }

        /// <summary>
        /// Delete intermediary files
        /// </summary>
        bool DeleteIntermediaryFiles { get; }
    }
}
