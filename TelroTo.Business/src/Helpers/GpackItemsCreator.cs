/*
 * Turns a sequence of Update records into typed GpackItem objects. GetGpackItems rejects null
 * input and then runs a fixed chain of private Get* filters. Each filter selects one UpdateType,
 * or the GenericUpdate runtime type, and maps every match through an internal Create* factory.
 * Every item is given the ExtractGpackFolderPath from the injected parameters as its location, and
 * generic items also get a regex looked up in the product blueprint manager. Output is grouped by
 * category in call order rather than in input order, and updates matching no filter produce no
 * item.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Updates;
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common;
using TelroTo.Business.Managers;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Class in charge of creating a list of GpackItems from a list of updates.
    /// </summary>
    public class GpackItemsCreator : IGpackItemsCreator
    {
        /// <summary>
        /// Supplies ExtractGpackFolderPath, which every Get* method passes as the gpackLocation of
        /// each item it builds; it is read on each call, not cached here.
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        /// <summary>
        /// Used only by GetGenericItems to look up per-product options by ProductId; other
        /// categories never touch it.
        /// </summary>
        private readonly IProductBlueprintManager _productBlueprintManager;

        /// <summary>
        /// Stores both dependencies as given without null checks, so a null dependency only
        /// surfaces later, when a category that uses it actually has matching updates.
        /// </summary>
        public GpackItemsCreator(IUpdaterServiceParameters updaterServiceParameters, IProductBlueprintManager productBlueprintManager)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _productBlueprintManager = productBlueprintManager;
        }

        /// <summary>
        /// Gets the GpackItems from the updates passed as parameter.
        /// </summary>
        /// <returns>An enumerable containing the GpackItems.</returns>
        public IEnumerable<GpackItem> GetGpackItems(IEnumerable<Update> updates)
        {
            // Null is rejected up front, while an empty sequence is allowed and simply yields an
            // empty list.
            if (updates == null)
            {
                throw new ArgumentNullException("updates");
            }

            // The result is always a new List, even when nothing matches, so callers never receive
            // null.
            List<GpackItem> gpackItems = new List<GpackItem>();
            // With no updates, none of the Get* methods run, so neither dependency is touched.
            // Note that updates is enumerated here and again once per filter, so a lazy query is
            // re-evaluated each time.
            if (updates.Any())
            {
                // We have found some availables updates to download, looking for the most recent ones
                // to extract from the Gpack
                gpackItems.AddRange(GetLorleTro(updates));
                // The order of these calls fixes the order of the output groups. For example,
                // updates [WindowsUpdate, MobileServer] come back as [MobileServer item,
                // WindowsUpdate item].
                gpackItems.AddRange(GetSystemAvailabilityMonitorAgentItems(updates));
                gpackItems.AddRange(GetSecurityCenterItems(updates));
                gpackItems.AddRange(GetMobileItems(updates));
                gpackItems.AddRange(GetPatrollerItems(updates));
                // Generic items are chosen by runtime type, not by Type. A GenericUpdate whose
                // Type also matches one of the other filters therefore appears in the output
                // twice.
                gpackItems.AddRange(GetGenericItems(updates));
                gpackItems.AddRange(GetWindowsUpdatesItems(updates));
                gpackItems.AddRange(GetStreamvaultControlPanelItems(updates));
            }

            return gpackItems;
        }
        /// <summary>
        /// Unlike the other factories, this one takes no prerequisite, so application product items
        /// never carry PrerequisiteHash or PrerequisiteName.
        /// </summary>
        internal GpackItem CreateApplicationProductItem(int id, Guid productId, GpackItemType gpackItemType, string itemName, string gpackLocation, string hash, Version itemVersion, string downloadUrl, long fileSize)
        {
            return new ApplicationProductItem(id, productId, gpackItemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };
        }
        /// <summary>
        /// Builds a MobileItem from the shared identity fields plus hash, version, URL and size,
        /// then copies prerequisite data only when one is present.
        /// </summary>
        internal GpackItem CreateMobileItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            MobileItem item = new MobileItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };

            // When prerequisite is null, the prerequisite properties keep whatever default
            // MobileItem gives them; nothing is written.
            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Besides the common fields, this copies the installer metadata. The installerFolderName
        /// argument lands in InstallationFolderName, and productId is assigned again through the
        /// initializer after the constructor receives it.
        /// </summary>
        internal GpackItem CreateGenericItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize, string installerDisplayNameRegEx, string setupRelativeFilePath, string silentInstallArguments, string installerFolderName)
        {
            GenericItem item = new GenericItem(id, productId, itemType, itemName, gpackLocation)
            {
                ProductId = productId,
                InstallerDisplayNameRegEx = installerDisplayNameRegEx,
                SetupRelativeFilePath = setupRelativeFilePath,
                SilentInstallArguments = silentInstallArguments,
                InstallationFolderName = installerFolderName,
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };
            // Same rule as the other factories: prerequisite fields are copied only when a
            // prerequisite exists.
            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Same shape as CreateMobileItem, but it produces a StreamvaultControlPanelItem.
        /// </summary>
        internal GpackItem CreateStreamvaultControlPanelItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            StreamvaultControlPanelItem item = new StreamvaultControlPanelItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };

            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Same shape as CreateMobileItem, but it produces a WindowsUpdateItem.
        /// </summary>
        internal GpackItem CreateWindowsUpdateItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            WindowsUpdateItem item = new WindowsUpdateItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };

            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Same shape as CreateMobileItem, but it produces a PatrollerItem.
        /// </summary>
        internal GpackItem CreatePatrollerItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            PatrollerItem item = new PatrollerItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };

            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Same shape as CreateMobileItem, but it produces a SecurityCenterCuItem.
        /// </summary>
        internal GpackItem CreateSecurityCenterCuItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            SecurityCenterCuItem item = new SecurityCenterCuItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };

            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Same shape as CreateMobileItem, but it produces a SecurityCenterSdkItem.
        /// </summary>
        internal GpackItem CreateSecurityCenterSdkItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            SecurityCenterSdkItem item = new SecurityCenterSdkItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize,
            };

            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Besides the common fields, this derives RequiredDotNetVersion from the item version
        /// using descending thresholds.
        /// </summary>
        internal GpackItem CreateSecurityCenterSrItem(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            // Zero is kept for any version below 5.6, and for a null version, which satisfies none
            // of the comparisons.
            int requiredDotNetVersion = 0;
            // The checks run from the highest threshold down, so the first match wins. For
            // example, 5.7.2 fails the 5.9 and 5.8 checks, passes the 5.6 check and gets 394802.
            // 5.9.0 passes the first check, because a three-part 5.9.0 compares greater than the
            // two-part 5.9, and gets 528040. 5.5 keeps 0.
            if (itemVersion >= new Version(5, 9))
            {
                // 5.9+
                requiredDotNetVersion = 528040;
            }
            else if (itemVersion >= new Version(5, 8))
            {
                // 5.8
                requiredDotNetVersion = 461308;
            }
            else if (itemVersion >= new Version(5, 6))
            {
                // 5.6 & 5.7
                requiredDotNetVersion = 394802;
            }

            // The derived value is set together with the common fields. Prerequisite data follows
            // only when present.
            SecurityCenterSrItem item = new SecurityCenterSrItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize,
                RequiredDotNetVersion = requiredDotNetVersion
            };

            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Same shape as CreateMobileItem, but it produces a SystemAvailabilityMonitorAgentItem. It
        /// returns a single item despite the plural name.
        /// </summary>
        internal GpackItem CreateSystemAvailabilityMonitorAgentItems(int id, Guid productId, GpackItemType itemType, string itemName, string gpackLocation, string hash, Version itemVersion, PrerequisiteUpdate prerequisite, string downloadUrl, long fileSize)
        {
            SystemAvailabilityMonitorAgentItem item = new SystemAvailabilityMonitorAgentItem(id, productId, itemType, itemName, gpackLocation)
            {
                Hash = hash,
                Version = itemVersion,
                DownloadUrl = downloadUrl,
                FileSize = fileSize
            };

            if (prerequisite != null)
            {
                item.PrerequisiteHash = prerequisite.Hash;
                item.PrerequisiteName = prerequisite.Name;
            }

            return item;
        }
        /// <summary>
        /// Runs two passes over updates. All LorleTro items are emitted before all LorleTroManager
        /// items, and both are built as application product items, so any Prerequisite on these
        /// updates is dropped.
        /// </summary>
        private IEnumerable<GpackItem> GetLorleTro(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Lantedor Update Service (GUS)
            foreach (Update currentGus in updates.Where(x => x.Type == UpdateType.LorleTro))
            {
                // The GpackItemType is fixed by the filter, not copied from the update, so the
                // item type always matches the pass that selected it.
                gpackItems.Add(CreateApplicationProductItem(currentGus.Id, currentGus.ProductId, GpackItemType.LorleTro, currentGus.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentGus.Hash, currentGus.Version, currentGus.DownloadUrl, currentGus.FileSize));
            }

            // Lantedor Update Service Manager (GUS Manager)
            foreach (Update currentGus in updates.Where(x => x.Type == UpdateType.LorleTroManager))
            {
                // Same mapping as the first pass, for the manager type.
                gpackItems.Add(CreateApplicationProductItem(currentGus.Id, currentGus.ProductId, GpackItemType.LorleTroManager, currentGus.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentGus.Hash, currentGus.Version, currentGus.DownloadUrl, currentGus.FileSize));
            }

            return gpackItems;
        }
        /// <summary>
        /// Maps each MobileServer update to a MobileItem, keeping input order within this group.
        /// </summary>
        private IEnumerable<GpackItem> GetMobileItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Mobile Server
            foreach (Update currentMobileServer in updates.Where(x => x.Type == UpdateType.MobileServer))
            {
                gpackItems.Add(CreateMobileItem(currentMobileServer.Id, currentMobileServer.ProductId, GpackItemType.MobileServer, currentMobileServer.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentMobileServer.Hash, currentMobileServer.Version, currentMobileServer.Prerequisite, currentMobileServer.DownloadUrl, currentMobileServer.FileSize));
            }

            return gpackItems;
        }
        /// <summary>
        /// Selects by runtime type with OfType, so every GenericUpdate is included whatever its
        /// Type value, and plain Update instances are skipped.
        /// </summary>
        private IEnumerable<GpackItem> GetGenericItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Generic items
            foreach (GenericUpdate currentUpdate in updates.OfType<GenericUpdate>())
            {
                // One blueprint lookup per update. A null result is tolerated below and just
                // leaves the regex null.
                var productOptions = _productBlueprintManager.GetSingle(currentUpdate.ProductId);
                // A missing InstallationInstructions turns all three installer fields into null
                // through the null-conditional operator, instead of throwing. The item type is
                // always GenericItem.
                gpackItems.Add(CreateGenericItem(currentUpdate.Id, currentUpdate.ProductId, GpackItemType.GenericItem, currentUpdate.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentUpdate.Hash, currentUpdate.Version, currentUpdate.Prerequisite, currentUpdate.DownloadUrl, currentUpdate.FileSize,
                  productOptions?.Regex, currentUpdate.InstallationInstructions?.SetupRelativeFilePath, currentUpdate.InstallationInstructions?.SilentInstallArguments, currentUpdate.InstallationInstructions?.InstallationFolderName));
            }

            return gpackItems;
        }

        /// <summary>
        /// Maps each StreamvaultControlPanel update to its item type, passing the prerequisite
        /// through.
        /// </summary>
        private IEnumerable<GpackItem> GetStreamvaultControlPanelItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Streamvault
            foreach (Update current in updates.Where(x => x.Type == UpdateType.StreamvaultControlPanel))
            {
                gpackItems.Add(CreateStreamvaultControlPanelItem(current.Id, current.ProductId, GpackItemType.StreamvaultControlPanel, current.Name, _updaterServiceParameters.ExtractGpackFolderPath, current.Hash, current.Version, current.Prerequisite, current.DownloadUrl, current.FileSize));
            }

            return gpackItems;
        }

        /// <summary>
        /// Maps each WindowsUpdate update to a WindowsUpdateItem, passing the prerequisite through.
        /// </summary>
        private IEnumerable<GpackItem> GetWindowsUpdatesItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Windows Updates
            foreach (Update currentWindowsUpdate in updates.Where(x => x.Type == UpdateType.WindowsUpdate))
            {
                gpackItems.Add(CreateWindowsUpdateItem(currentWindowsUpdate.Id, currentWindowsUpdate.ProductId, GpackItemType.WindowsUpdate, currentWindowsUpdate.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentWindowsUpdate.Hash, currentWindowsUpdate.Version, currentWindowsUpdate.Prerequisite, currentWindowsUpdate.DownloadUrl, currentWindowsUpdate.FileSize));
            }

            return gpackItems;
        }
        /// <summary>
        /// Maps each Patroller update to a PatrollerItem, passing the prerequisite through.
        /// </summary>
        private IEnumerable<GpackItem> GetPatrollerItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Patroller Update
            foreach (Update currentSrPatroller in updates.Where(x => x.Type == UpdateType.Patroller))
            {
                gpackItems.Add(CreatePatrollerItem(currentSrPatroller.Id, currentSrPatroller.ProductId, GpackItemType.Patroller, currentSrPatroller.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentSrPatroller.Hash, currentSrPatroller.Version, currentSrPatroller.Prerequisite, currentSrPatroller.DownloadUrl, currentSrPatroller.FileSize));
            }

            return gpackItems;
        }

        /// <summary>
        /// Produces three sub-groups in a fixed order: SecurityCenterSr items, then
        /// SecurityCenterCu items, then SDK items. This whole group sits between the system
        /// availability monitor agent items and the mobile items in the final output.
        /// </summary>
        private IEnumerable<GpackItem> GetSecurityCenterItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Security Center Updates
            // (SR SE EA)
            foreach (Update currentSrSe in updates.Where(x => x.Type == UpdateType.SecurityCenterSr))
            {
                // Only this path goes through CreateSecurityCenterSrItem, so only Sr items get a
                // RequiredDotNetVersion computed from their version.
                gpackItems.Add(CreateSecurityCenterSrItem(currentSrSe.Id, currentSrSe.ProductId, GpackItemType.SecurityCenterSr, currentSrSe.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentSrSe.Hash, currentSrSe.Version, currentSrSe.Prerequisite, currentSrSe.DownloadUrl, currentSrSe.FileSize));
            }

            // (SR SE EA CU)
            foreach (Update currentSrSeCu in updates.Where(x => x.Type == UpdateType.SecurityCenterCu))
            {
                gpackItems.Add(CreateSecurityCenterCuItem(currentSrSeCu.Id, currentSrSeCu.ProductId, GpackItemType.SecurityCenterCu, currentSrSeCu.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentSrSeCu.Hash, currentSrSeCu.Version, currentSrSeCu.Prerequisite, currentSrSeCu.DownloadUrl, currentSrSeCu.FileSize));
            }

            // SDK items are appended last, so they follow all Sr and Cu items in this group.
            gpackItems.AddRange(GetSecurityCenterSdkItems(updates));

            return gpackItems;
        }
        /// <summary>
        /// Maps each SecurityCenterSdk update to a SecurityCenterSdkItem. It is called only from
        /// GetSecurityCenterItems.
        /// </summary>
        private IEnumerable<GpackItem> GetSecurityCenterSdkItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // Security Center (SDK)
            foreach (Update currentSdk in updates.Where(x => x.Type == UpdateType.SecurityCenterSdk))
            {
                gpackItems.Add(CreateSecurityCenterSdkItem(currentSdk.Id, currentSdk.ProductId, GpackItemType.SecurityCenterSdk, currentSdk.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentSdk.Hash, currentSdk.Version, currentSdk.Prerequisite, currentSdk.DownloadUrl, currentSdk.FileSize));
            }

            return gpackItems;
        }
        /// <summary>
        /// Maps each SystemAvailabilityMonitorAgent update to its item. This group comes second in
        /// the output, right after the LorleTro items.
        /// </summary>
        private IEnumerable<GpackItem> GetSystemAvailabilityMonitorAgentItems(IEnumerable<Update> updates)
        {
            List<GpackItem> gpackItems = new List<GpackItem>();

            // System Availability Monitor Agent
            foreach (Update currentSam in updates.Where(x => x.Type == UpdateType.SystemAvailabilityMonitorAgent))
            {
                gpackItems.Add(CreateSystemAvailabilityMonitorAgentItems(currentSam.Id, currentSam.ProductId, GpackItemType.SystemAvailabilityMonitorAgent, currentSam.Name, _updaterServiceParameters.ExtractGpackFolderPath, currentSam.Hash, currentSam.Version, currentSam.Prerequisite, currentSam.DownloadUrl, currentSam.FileSize));
            }

            return gpackItems;
        }
    }
}
