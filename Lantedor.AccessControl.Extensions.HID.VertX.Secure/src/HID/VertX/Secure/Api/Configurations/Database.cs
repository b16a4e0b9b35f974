/*
 * Converts card data between a text form and the unit's database files by calling the VertX API
 * wrapper, with all files placed in the configuration manager's temp folder. BuildCards writes the
 * given text to an input file and asks the wrapper to build new identity and access databases from
 * it. The dump methods run the reverse conversion, from either the current or the newly built
 * databases, into a single ConvertedDB file. Both directions use the temp file and card set
 * database names from the file location manager.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api.Configurations
{
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
    using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// The <see cref="Database"/> for secure access control units.
    /// </summary>
    public sealed class Database : DatabaseConfigBase
    {
        /// <summary>
        /// Dumps the current identity and access databases, blocking the caller until the
        /// asynchronous dump finishes by reading its Result.
        /// </summary>
        protected override string DumpFile()
            => DumpFile(
                ConfigManager.FileLocationManager[ConfigurationFile.IdentDB].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.AccessDB].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.TempFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.CardSetDB].FileName).Result;
        /// <summary>
        /// Runs the same dump as above, but from the newly built databases, and can be awaited.
        /// </summary>
        internal async Task<string> RequestDumpCardFile()
            => await DumpFile(
                ConfigManager.FileLocationManager[ConfigurationFile.NewIdentDB].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.NewAccessDB].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.TempFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.CardSetDB].FileName);
        private async Task<string> DumpFile(
            string sIdentFile,
            string sAccessFile,
            string sFormatFile,
            string sCardSetFile)
        {
            string sDecompiledFile = Path.Combine(ConfigManager.TempFolder, "ConvertedDB");
            // The wrapper's zero return is treated as success; any other code, or a missing output
            // file, makes the method return null.
            if (await VertXApi.DumpCardFile(
                    m_vertxCardBuilder,
                    ConfigManager.TempFolder,
                    sIdentFile,
                    sAccessFile,
                    sFormatFile,
                    sCardSetFile,
                    "ConvertedDB",
                    "ConversionLog",
                    VertXConfiguration.Config.BuildDumpCardsLogLevel) == 0)
            {
                if (File.Exists(sDecompiledFile))
                {
                    return sDecompiledFile;
                }
            }
            return null;
        }
        private string InputCardFilenameWithPath() => Path.Combine(ConfigManager.TempFolder, "InputCard");
        private VertXApiWrapper VertXApi => (VertXApiWrapper)VertXManager;
        /// <summary>
        /// The wrapper receives TempFolder and bare file names separately, so every input and
        /// output named here resolves inside that folder.
        /// </summary>
        protected override int BuildCards(
            IVertXCardBuilder cardBuilder,
            string sInputFileContents,
            out string sIdentFilePath,
            out string sAccessFilePath)
        {
            // File.Create replaces any input file left by an earlier build.
            using (var file = File.Create(InputCardFilenameWithPath()))
            {
                // ASCII encoding writes any character outside the ASCII range as '?'.
                byte[] info = Encoding.ASCII.GetBytes(sInputFileContents);
                file.Write(info, 0, info.Length);
            }

            WriteFormatFiles();

            int iResult = VertXApi.BuildCards(
                    cardBuilder,
                    ConfigManager.TempFolder,
                    "InputCard",
                    "NewIdentDB",
                    "NewAccessDB",
                    "Formats",
                    "CardSets",
                    "BuildCard.log",
                    VertXConfiguration.Config.BuildDumpCardsLogLevel);
            // The output paths are set whatever the result code is, so callers must check the
            // returned value before using them.
            sIdentFilePath = Path.Combine(ConfigManager.TempFolder, "NewIdentDB");
            sAccessFilePath = Path.Combine(ConfigManager.TempFolder, "NewAccessDB");
            return iResult;
        }

        public Database(
            IVertXCardBuilder cardBuilder,
            ConfigurationManagerBase oConfigManager)
            : base(cardBuilder, oConfigManager)
        {
        }
    }
}
