using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Common.Interfaces.Convert
{
    /// <summary>
    /// Contract between the VideoFileConverter and controls used to get settings used when converting a video file.
    /// </summary>
    public interface IVideoConversionSettingsCtl
    {
        /// <summary>
        /// Gets the output settings.
        /// </summary>
        /// <value/>
        /// <returns>
        /// An object that implements the <see cref="IVideoConversionOptions"/> interface
        /// </returns>
        IVideoConversionOptions Settings { get; }

        /// <summary>
        /// Initializes the object for the specified workspace
        /// </summary>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Saves the current settings
        /// </summary>
        void SaveSettings();

        /// <summary>
        /// Reset settings tab to the default settings
        /// </summary>
        void LoadSettings();
    }
}
