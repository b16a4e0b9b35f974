using System;
using Lantedor.Synergis.Common.Interfaces.Export;

namespace Lantedor.VideoSurveillance.Interfaces.Export
{
    /// <summary>
    /// Describe the format to be used while exporting video
    /// </summary>
    public interface IVideoExportFormat : IDisposable
    {
        /// <summary>
        /// The name of the format
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The display name of the format. Used in the UI.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The file extension, including the dot. Example: ".asf".
        /// </summary>
        string Extension { get; }

        /// <summary>
        /// Indicates whether or not the format is supported.
        /// </summary>
        bool IsFormatSupported { get; }

        /// <summary>
        /// The message to display if the format is unsupported.
        /// </summary>
        string UnsupportedFormatMessage { get; }

        /// <summary>
        /// Object describing the format to be used in server side for actual export
        /// and serialized to be sent over the network.
        /// </summary>
        IVideoExportFormatOptionsCtl OptionsControl { get; }

        /// <summary>
        /// The order to appear in a list of format with other object of type IVideoExportFormatOptionsCtl.
        /// </summary>
        /// <remarks>
        /// Format with a smallest priority value will appear first.
        /// </remarks>
        int DisplayPriority { get; }

        /// <summary>
        /// Make the validation of the option describing the format to be used for actual export.
        /// </summary>
        bool Validate();
    }
}
