/*
 * Item for an installer described only by data: display-name pattern, setup path, silent
 * arguments, folder name and an optional timeout set by its users.
 */
using System;
using System.IO;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class GenericItem : GpackItem
    {
        public GenericItem()
        {
        }

        public GenericItem(int id, Guid productId, GpackItemType type, string name, string gpackPath) : base(id, productId, type, name, gpackPath)
        {
            // Produces the same path the base constructor already set; for example, id 7 gives the
            // gpack path joined with 7.
            ItemPath = Path.Combine(GpackLocation, Id.ToString());
        }

        public string InstallerDisplayNameRegEx { get; set; }
        public string SetupRelativeFilePath { get; set; }
        public string SilentInstallArguments { get; set; }
        public string InstallationFolderName { get; set; }
        /// <summary>
        /// Null when no timeout was given.
        /// </summary>
        public int? InstallationTimeout { get; set; }
    }
}
