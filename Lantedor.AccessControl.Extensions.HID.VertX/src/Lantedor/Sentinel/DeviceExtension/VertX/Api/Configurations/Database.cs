/*
 * Converts card data between its text form and a unit's ident and access database files, working
 * in the config manager's temp folder and passing the card-conversion calls folder-relative file
 * names. A dump reads either the current or the requested ident and access files, together with
 * the shared format and card-set files, and yields the path of "ConvertedDB", or null. A build
 * writes the input text to "InputCard", writes the format files, and then produces "NewIdentDB"
 * and "NewAccessDB". The space check compares the unit's reported free memory with the two files
 * before a sync and aborts it with an OfflineSyncException.
 */
using System.IO;
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Builder;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Api.Configurations
{
    public sealed class Database : DatabaseConfigBase
    {
        protected override string DumpFile()
        {
            return DumpFile(
                ConfigManager.FileLocationManager[ConfigurationFile.IdentFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.AccessFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.FormatParsFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.CardSetFile].FileName);
        }

        protected override void CheckEnoughSpaceRemainig(string identFilePath, string accessFilePath)
        {
            // The memory figure comes from the communication client, so this check reaches the
            // unit itself before any file is sent.
            if (!EnoughSpaceRemaining(((ConfigurationManager)ConfigManager).CommunicationClient.GetAvailableMemory(), identFilePath, accessFilePath))
                throw new OfflineSyncException(TLanguage.GetString(StringId.MemoryAlreadyAtFullCapabilities));
        }


        /// <summary>
        /// The "as" cast gives null when the manager is of another type, so every call below needs
        /// it to be a VertXApiWrapper.
        /// </summary>
        private VertXApiWrapper VertXApiWrapper => ConfigManager.VertXManager as VertXApiWrapper;

        internal string RequestDumpCardFile()
        {
            // Same as DumpFile() except that the ident and access inputs are the requested files;
            // the format and card-set files stay the same.
            return DumpFile(
                ConfigManager.FileLocationManager[ConfigurationFile.RequestedIdentFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.RequestedAccessFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.FormatParsFile].FileName,
                ConfigManager.FileLocationManager[ConfigurationFile.CardSetFile].FileName);
        }

        private string DumpFile(string sIdentFile, string sAccessFile, string sFormatFile, string sCardSetFile)
        {
            string path = Path.Combine(ConfigManager.TempFolder, "ConvertedDB");
            // A path is returned only when the dump reports 0 and the output file exists; either
            // failing gives null.
            if (VertXApiWrapper.DumpCardFile(m_vertxCardBuilder, ConfigManager.TempFolder, sIdentFile, sAccessFile, sFormatFile, sCardSetFile, "ConvertedDB", "ConversionLog", VertXConfiguration.Config.BuildDumpCardsLogLevel) == 0 && File.Exists(path))
                return path;
            return null;
        }

        private string InputCardFilenameWithPath()
        {
            return Path.Combine(ConfigManager.TempFolder, "InputCard");
        }

        protected override int BuildCards(IVertXCardBuilder cardBuilder, string sInputFileContents,
            out string sIdentFilePath, out string sAccessFilePath)
        {
            // File.Create truncates any earlier "InputCard", so each build starts from the given
            // text alone.
            using (FileStream fs = File.Create(InputCardFilenameWithPath()))
            {
                // Encoding.ASCII turns characters outside ASCII into '?'.
                byte[] file = Encoding.ASCII.GetBytes(sInputFileContents);
                fs.Write(file, 0, file.Length);
            }

            WriteFormatFiles();

            int result = VertXApiWrapper.BuildCards(cardBuilder, ConfigManager.TempFolder, "InputCard", "NewIdentDB", "NewAccessDB",
                "Formats", "CardSets", "BuildCard.log", VertXConfiguration.Config.BuildDumpCardsLogLevel);
            // Both out paths are set even when result is nonzero, so callers must check the
            // returned code first.
            sIdentFilePath = Path.Combine(ConfigManager.TempFolder, "NewIdentDB");
            sAccessFilePath = Path.Combine(ConfigManager.TempFolder, "NewAccessDB");
            return result;
        }

        public Database(IVertXCardBuilder cardBuilder, ConfigurationManagerBase oConfigManager) : base(cardBuilder, oConfigManager)
        {
        }
    }
}
