using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace APIBridge.Metro.Tests
{
    /// <summary>
    /// The user's Documents and application data folders, where the program writes its dumps, exports
    /// and settings (under Mono a temporary home, see test.runsettings). Files a test makes are removed
    /// after it, and files that were there before are put back as they were.
    /// </summary>
    public sealed class TestFolders : IDisposable
    {
        private readonly Dictionary<string, byte[]> m_before;

        public TestFolders()
        {
            if (Type.GetType("Mono.Runtime") != null && !Documents.StartsWith(Path.GetTempPath().TrimEnd('/')))
                throw new InvalidOperationException("Under Mono these tests need HOME in a temporary folder: run them with test.runsettings.");
            Directory.CreateDirectory(Documents);
            Directory.CreateDirectory(AppData);
            m_before = AllFiles().ToDictionary(f => f, File.ReadAllBytes);
        }

        public string Documents => Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public string AppData => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelreNo");

        /// <summary>The files matching the pattern that the test made in Documents.</summary>
        public string[] New(string pattern) => Directory.GetFiles(Documents, pattern).Where(f => !m_before.ContainsKey(f)).ToArray();

        public void Dispose()
        {
            foreach (var file in AllFiles().Where(f => !m_before.ContainsKey(f)))
                File.Delete(file);
            foreach (var kept in m_before)
                File.WriteAllBytes(kept.Key, kept.Value);
        }

        /// <summary>The program's files: in Documents those of its dumps, exports and extracts, and its application data.</summary>
        private IEnumerable<string> AllFiles() =>
            new[] { "LantedorForge_*", "*_dump_*", "*_parallel_*" }.SelectMany(p => Directory.GetFiles(Documents, p))
                .Concat(Directory.GetFiles(AppData, "*", SearchOption.AllDirectories))
                .Concat(Directory.Exists(Path.Combine(Documents, "SelreNo")) ? Directory.GetFiles(Path.Combine(Documents, "SelreNo"), "*", SearchOption.AllDirectories) : new string[0])
                .Concat(Directory.Exists(Path.Combine(Documents, "LantedorForge_archive")) ? Directory.GetFiles(Path.Combine(Documents, "LantedorForge_archive"), "*", SearchOption.AllDirectories) : new string[0])
                .Distinct().ToList();
    }
}
