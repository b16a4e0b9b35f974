using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Export;

namespace Lantedor.VideoSurveillance.Interfaces.Export
{
    /// <summary>
    /// Control containing the export format options. It should be able to write its
    /// values in to a serializable object (IVideoExportFormatOptions).
    /// </summary>
    public interface IVideoExportFormatOptionsCtl
    {
        /// <summary>
        /// The controls options.
        /// </summary>
        IVideoExportFormatOptions FormatOptions { get; }

        /// <summary>
        /// Container the options control reads and writes its bound values through. It is settable,
        /// so the host can assign it after construction; set it before loading or saving settings.
        /// </summary>
        IDependencyPropertyContainer PropertiesContainer { get; set; }

        /// <summary>
        /// Indicates whether or not the options are valid.
        /// </summary>
        bool AreOptionsValid { get; }

        /// <summary>
        /// Triggered when an option is modified.
        /// </summary>
        event EventHandler<ModifiedEventsArgs> Modified;

        /// <summary>
        /// Loads the user configuration.
        /// </summary>
        void LoadUserSetting();

        /// <summary>
        /// Loads the user configuration.
        /// </summary>
        /// <param name="workspace">The CU workspace as the format might be provided by another role other than the archiver</param>
        void LoadUserSetting(IWorkspace workspace);

        /// <summary>
        /// Saves the options to the user configuration.
        /// </summary>
        void SaveUserSetting();

        /// <summary>
        /// Saves the options to the user configuration.
        /// </summary>
        /// <param name="workspace">The CU workspace as the format might be provided by another role other than the archiver</param>
        void SaveUserSetting(IWorkspace workspace);

        /// <summary>
        /// Performs option validation and displays a message if they're not.
        /// </summary>
        /// <returns>True if options are valid, otherwise false.</returns>
        bool ValidateSettings();
    }
}
