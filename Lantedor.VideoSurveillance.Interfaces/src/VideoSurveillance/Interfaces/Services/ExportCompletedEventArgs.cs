using System;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Derived (from EventArgs) class that carries information about an export which completed.
    /// </summary>
    public class ExportCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the file path to the exported file which completed.
        /// Three conventions are possible for the file path returned.
        /// A new '.zip' file at the specified path, without a folder of the SAME name.
        /// New file(s) at the specified path WITH a folder of the SAME name.
        /// A specified folder and a file in the EXPORT folder.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportCompletedEventArgs" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public ExportCompletedEventArgs(string filePath)
        {
            // The value is stored as given. Which of the three path forms it follows is up to the
            // exporter.
            FilePath = filePath;
        }
    }
}
