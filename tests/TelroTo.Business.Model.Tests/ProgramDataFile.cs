using System;
using System.IO;

namespace TelroTo.Business.Model.Tests
{
    /// <summary>
    /// Keeps a file of the service's ProgramData folder aside for a test and puts it back after.
    /// </summary>
    internal sealed class ProgramDataFile : IDisposable
    {
        private readonly string _saved;

        public ProgramDataFile(string path)
        {
            Path = path;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            _saved = File.Exists(path) ? File.ReadAllText(path) : null;
            File.Delete(path);
        }

        public string Path { get; }

        public void Dispose()
        {
            if (_saved != null)
                File.WriteAllText(Path, _saved);
            else
                File.Delete(Path);
        }
    }
}
