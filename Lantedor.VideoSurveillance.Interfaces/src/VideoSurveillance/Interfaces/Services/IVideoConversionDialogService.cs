using System;
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.Video;
using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.VideoSurveillance.Interfaces.Convert;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Opens the conversion settings dialog for whole files, a time range or an export sequence,
    /// and gives access to the running conversion dialog.
    /// </summary>
    public interface IVideoConversionDialogService : IService, IWorkspaceExtension
    {
        /// <summary>
        /// Show the video conversion settings dialog based on the given files
        /// </summary>
        /// <param name="files">The multiple files to convert</param>
        void ShowConversionSettingsDialog(IList<IVideoFile> files);

        /// <summary>
        /// Show the video conversion settings dialog based on the given file and start and end times.
        /// </summary>
        /// <param name="file">The file to convert</param>
        /// <param name="startTime">The start time of the conversion</param>
        /// <param name="endTime">The end time of the conversion</param>
        void ShowConversionSettingsDialog(IVideoFile file, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Show the video conversion settings dialog based on the given file and sequence
        /// </summary>
        /// <param name="file">The file to convert</param>
        /// <param name="sequence">The sequence to extract from the file</param>
        void ShowConversionSettingsDialog(IVideoFile file, IVideoExportSequence sequence);

        /// <summary>
        /// Shows the conversion dialog if there is any files to convert.
        /// </summary>
        void ShowConversionDialog();

        /// <summary>
        /// Gets the video conversion dialog if opened.
        /// </summary>
        /// <returns>The video conversion dialog if opened; otherwise, null.</returns>
        IVideoConversionDialog GetVideoConversionDialog();
    }
}
