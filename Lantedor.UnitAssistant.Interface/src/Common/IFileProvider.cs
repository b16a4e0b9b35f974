namespace Lantedor.UnitAssistant.Interface.Common
{
    using System.Net;
    using System.Threading.Tasks;

    /// <summary>
    /// Reads a whole file as text, from a local path or from a network share.
    /// </summary>
    public interface IFileProvider
    {
        /// <summary>
        /// Gets the file content when the file is found at a given path. 
        /// </summary>
        /// <param name="filePath">File path. Use the UNC format (\\{IP or domain or empty for local}\{disk or share directory}\{directory and file name}) to download a file from a network share.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.Exception"></exception>
        /// <exception cref="WebException"></exception>
        Task<string> GetFileContentAsync(string filePath);
    }
}
