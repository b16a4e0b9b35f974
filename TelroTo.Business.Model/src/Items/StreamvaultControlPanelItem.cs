/*
 * Streamvault control panel item whose installer is expected as setup.exe directly under ItemPath.
 * InstallerPath recomputes that path on each read, so it follows later changes to ItemPath or to
 * the file name field.
 */
using System;
using System.IO;
using TelroTo.Common;

namespace TelroTo.Business.Model.Items
{
    public class StreamvaultControlPanelItem : StreamvaultItem
    {
        internal string STREAMVAULT_CONTROL_PANEL_FILE_NAME = "setup.exe";

        public StreamvaultControlPanelItem()
        {
        }

        public StreamvaultControlPanelItem(
            int id,
            Guid productId,
            GpackItemType type,
            string name,
            string gpackPath) : base(id, productId, type, name, gpackPath)
        {
            ItemPath = Path.Combine(GpackLocation, Id.ToString());
        }

        public string InstallerPath
        {
            get { return GetInstallerPath(); }
        }

        public override string ProductDisplayNameFormat => "Lantedor Streamvault Control Panel {0}";

        private string GetInstallerPath()
        {
            // Example: ItemPath "C:\g\4" gives "C:\g\4\setup.exe"; with the parameterless
            // constructor ItemPath stays null and Path.Combine throws.
            var installerPath = Path.Combine(ItemPath, STREAMVAULT_CONTROL_PANEL_FILE_NAME);

            return installerPath;
        }
    }
}
