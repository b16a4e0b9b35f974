using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Export;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// A service responsible to show the video export dialog to the user.
    /// </summary>
    public interface IVideoExportDialogService : IService, IWorkspaceExtension
    {
        /// <summary>
        /// Show the sequence export Setting dialog and return true. It return false if there is
        /// already an ongoing exportation.
        /// </summary>
        /// <param name="sequences">The list of sequences to export.</param>
        /// <returns>True if the export dialog is open; otherwise, false.</returns>
        bool ShowVideoExportSettingsDialog(IList<IVideoExportSequence> sequences);

        /// <summary>
        /// Show the sequence export Setting dialog and return true. It return false if there is
        /// already an ongoing exportation.
        /// </summary>
        /// <param name="sequences">The list of sequences to export.</param>
        /// <param name="packageName">The name of the package to create from the selected sequences.</param>
        /// <returns>True if the export dialog is open; otherwise, false.</returns>
        bool ShowVideoExportSettingsDialog(IList<IVideoExportSequence> sequences, string packageName);

        /// <summary>
        /// Show the sequence export Setting dialog and return true. It return false if there is
        /// already an ongoing exportation.
        /// </summary>
        /// <param name="sequences">The list of sequences to export.</param>
        /// <param name="packageName">The name of the package to create from the selected sequences.</param>
        /// <param name="isIncident">is it an incident</param>
        /// <param name="description">Incident description</param>
        /// <returns>True if the export dialog is open; otherwise, false.</returns>
        bool ShowVideoExportSettingsDialog(IList<IVideoExportSequence> sequences, string packageName, bool isIncident, string description);
    }
}
