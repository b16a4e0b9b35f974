namespace Lantedor.Sentinel.DeviceExtension.VertX.DataModel.Helpers
{
    /// <summary>
    /// This class provides the parameters for overwriting a file.
    /// </summary>
    /// <seealso cref="TelnetCommand" />
    internal class TelnetCommandOverwriteFile : TelnetCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TelnetCommandOverwriteFile" /> class.
        /// </summary>
        /// <param name="filePath">The path of the file to overwrite.</param>
        /// <param name="fileContents">The new contents of the file</param>
        public TelnetCommandOverwriteFile(string filePath, string fileContents) : base(string.Format("echo \"{0}\" > {1}", fileContents.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("$", "\\$").Replace("`", "\\`").Replace("\n", "\\n"), filePath)) { }
    }
}
