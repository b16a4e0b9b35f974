/*
 * Describes an installable package item for the updater service or its self-updater, adding
 * installer arguments and an installer path to the base item. InstallerPath is rebuilt on every
 * read from ItemPath, Type and Version, so those must be set before it is read.
 */
using System;
using System.IO;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class ApplicationProductItem : GpackItem
    {
        /// <summary>
        /// Used until a non-empty value is assigned.
        /// </summary>
        private const string DEFAULT_APPLICATION_ARGUMENTS = "/s /v/qn";
        private const string SELF_UPDATER_FOLDER_NAME = "SelfUpdater";
        private const string UPDATER_SERVICE_FOLDER_NAME = "UpdaterService";
        private const string SELF_UPDATER_FILE_NAME = "LantedorAutoUpdateSetup_{0}.exe";
        private const string UPDATER_SERVICE_FILE_NAME = "LorleTroSetup_{0}.exe";

        /// <summary>
        /// Leaves ItemPath null unless it is assigned, and reading InstallerPath then throws
        /// because Path.Combine rejects null.
        /// </summary>
        public ApplicationProductItem()
        {
        }

        public ApplicationProductItem(
            int id,
            Guid productId,
            GpackItemType type,
            string name,
            string gpackPath) : base(id, productId, type, name, gpackPath)
        {
            ItemPath = Path.Combine(GpackLocation, Id.ToString());
        }

        public string InstallerArguments
        {
            get => _installerArguments;
            // Null or empty values are ignored, so the previous arguments stay in effect.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _installerArguments = value;
                }
            }
        }

        /// <summary>
        /// The initializer runs for both constructors, so each instance starts with the default
        /// arguments.
        /// </summary>
        private string _installerArguments = DEFAULT_APPLICATION_ARGUMENTS;

        public string InstallerPath
        {
            get { return GetInstallerPath(); }
        }

        /// <summary>
        /// This display format applies whatever the Type is, self-updater included.
        /// </summary>
        public override string ProductDisplayNameFormat => "Lantedor Update Service {0}";

        private string GetInstallerPath()
        {
            // Every type other than UpdaterService takes the self-updater names, and a null
            // Version formats as empty text.
            var fileName = Type == GpackItemType.UpdaterService ? string.Format(UPDATER_SERVICE_FILE_NAME, Version) : string.Format(SELF_UPDATER_FILE_NAME, Version);
            var folderName = Type == GpackItemType.UpdaterService ? UPDATER_SERVICE_FOLDER_NAME : SELF_UPDATER_FOLDER_NAME;
            // For Type UpdaterService and Version 5.2.1 this gives
            // ItemPath\UpdaterService\LorleTroSetup_5.2.1.exe.
            return Path.Combine(ItemPath, folderName, fileName);
        }
    }
}
