/*
 * Reads and writes the unit's keypad file as a list of definition lines. RetrieveConfig and
 * RetrieveConfigAsync fetch a fresh copy through the configuration manager, bypassing its cache,
 * keep the raw lines in m_arrOriginalLines and hand them to Analyze, which keeps only lines that
 * are neither blank nor comments. ToString rebuilds the file from those entries under a fixed
 * header, and saving goes through the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// The unit's keypad file: the keypad definitions of its readers. When the unit has none, an
    /// empty file (its header only) is written, so the keypad task finds one.
    /// </summary>
    public sealed class KeyPadFile : ConfigurationFileBase
    {
        /// <summary>
        /// Starts empty, so ToString before any retrieval gives the header alone; Analyze replaces
        /// the list rather than adding to it.
        /// </summary>
        private List<string> m_entries = new List<string>();

        public KeyPadFile(ConfigurationManagerBase oMgr) : base(oMgr)
        {
        }

        public override ConfigurationFile ConfigurationFileType => ConfigurationFile.Keypads;

        /// <summary>
        /// Always true: any content is accepted, even none.
        /// </summary>
        public override bool IsValid => true;

        /// <summary>The keypad definitions, comments left out.</summary>
        public IReadOnlyList<string> Entries => m_entries;

        public override bool RetrieveConfig()
        {
            // A null, empty or nonexistent local path counts as a failed fetch; false is returned
            // and the previous entries are kept.
            string path = ConfigManager.GetFileBypassingCache(RemoteFolder, Filename);
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return false;
            }

            m_arrOriginalLines = ReadFile(path);
            return Analyze(m_arrOriginalLines);
        }

        public override async Task<bool> RetrieveConfigAsync(CancellationToken token)
        {
            string path = await ConfigManager.GetFileBypassingCacheAsync(RemoteFolder, Filename, token);
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return false;
            }

            m_arrOriginalLines = ReadFile(path);
            return Analyze(m_arrOriginalLines);
        }

        /// <summary>
        /// SaveConfigBase's out value is discarded, so the caller learns only success or failure.
        /// </summary>
        public override bool SaveConfig(ISet<GatewayTask> tasksToBeRestarted) => SaveConfigBase(out _);

        public async Task<bool> SaveConfigAsync(ISet<GatewayTask> tasksToBeRestarted, CancellationToken token) =>
            (await SaveConfigBaseAsync(token)).Item1;

        protected override bool Analyze(string[] aStrings)
        {
            // A line is a comment when its first non-space character is #; a file holding a header
            // comment, a blank line and two definitions leaves two entries.
            m_entries = aStrings.Where(line => !string.IsNullOrWhiteSpace(line) && !line.TrimStart().StartsWith("#")).ToList();
            return true;
        }

        /// <summary>
        /// Comments from the fetched file are not written back: only the fixed header precedes the
        /// entries, and each entry ends with \n.
        /// </summary>
        public override string ToString() =>
            "# keypad definitions\n" + string.Concat(m_entries.Select(entry => entry + "\n"));
    }
}
