using System;
using System.Windows;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Configurations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Platform.Interfaces.Security;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Define = Lantedor.Synergis.Common.Config.Define;
using StreamingVersion = Lantedor.Synergis.Common.Config.Define.Product.StreamingVersion;
using RoleGuids = Lantedor.Sentinel.Common.Config.Define.RoleGuids;


namespace Lantedor.Platform.Windows.Data
{
    /// <summary>
    ///  Utility class with helper methods.
    /// </summary>
    public static class ShellHelper
    {
        /// <summary>
        /// The first entity version that is opened with the configuration editors.
        /// </summary>
        private const int RemoteConfigurationVersion = 22546;

        /// <summary>
        /// The version of the config tool that is launched by default.
        /// </summary>
        private const int DefaultConfigToolVersion = 23552;

        /// <summary>
        /// Indicates if the workspace can open entity in config tool
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <param name="entityId">The entity guid</param>
        /// <returns>True if the client version supports the entity, false otherwise</returns>
        public static bool CanOpenEntityInConfigTool(IWorkspace workspace, Guid entityId)
        {
            //Can't proceed when there is no client or datastore proxy available
            IDatastoreProxy proxy = workspace?.Proxy;
            // An empty Guid is refused before any privilege or entity lookup is done.
            if (proxy == null || entityId == Guid.Empty)
            {
                return false;
            }

            // Check privilege first
            Privilege privilege = Privilege.RunConfigTool;
            // The cloud edition checks a different privilege from the desktop config tool.
            if (System.Windows.Application.Current is SaasApplication)
            {
                privilege = Privilege.RunSaasConfiguration;                 
            }
            if (!workspace.Privileges.HasPrivilege(privilege))
            {
                return false;
            }

            //Check entity type
            IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
            if (entity == null)
            {
                return false;
            }

            //In the edge configurator, a Cameo9000 can't be edited
            var isEdgeConfigurator = workspace.ApplicationType == ApplicationType.EdgeConfigurator || workspace.ApplicationType == ApplicationType.EdgeConfiguratorService;
            // The checks below run in a fixed order, and each one can only refuse; the entity
            // access level is checked last.
            var isConfigTool = workspace.ApplicationType == ApplicationType.Config || workspace.ApplicationType == ApplicationType.EdgeConfiguratorServiceConfig;
            if (isEdgeConfigurator && entity.Type == EntityType.Cameo9000)
                return false;

            //GVID:143821 The entity is not opened in another config tool when the active configuration page supports it.
            if (isConfigTool && workspace.ActiveMonitor != null)
            {
                bool sameMasterArea = false;

                //You can navigate to a page of an entity that does not exist on the server yet (entity was just created)
                if (!entity.IsFederated && entity.OriginalVersion == null)
                    sameMasterArea = true;
                else if (entity.HasState(States.RootArea))
                {
                    //Root area can only be moved in config tool because it's monitoring role is under another partition
                    Guid partitionId = Guid.Empty;
                    // The partition that owns the root area gives the root area it is tied to; if
                    // that partition is missing, the Guid stays empty and the match fails.
                    IBORole partitionRole = proxy.EntityManager.GetEntity<IBORole>(entity.Owners.MasterRole, EntityType.Partition);
                    if (partitionRole != null)
                    {
                        partitionId = partitionRole.AssociatedRootArea;
                    }
                    // If the entity is the master area of the owned partition then navigate it into the security center
                    if (partitionId != Guid.Empty && partitionId == entityId)
                    {
                        sameMasterArea = true;
                    }
                }
                else if (entity is IBORole)
                {
                    IBORole masterRole = proxy.EntityManager.GetEntity<IBORole>(entity.EntityGuid);
                    if (masterRole != null && RoleGuids.GetExternalSystemType(masterRole.RoleType) == ExternalSystemType.Partition)
                    {
                       sameMasterArea = true;
                    }
                }

                // When the entity can be shown on the active configuration page, it is opened
                // there rather than in a second config tool.
                if (sameMasterArea)
                {
                    if (workspace.ActiveMonitor.ActivePage is IConfigurationPage configurationPage && configurationPage.IsEntitySupported(entity))
                    {
                        return false;
                    }
                }
            }

            //Federated entities of an Omnicast federation can't be launched in config tool
            if (entity.IsFederated && entity.Owners.MasterRole != Guid.Empty)
            {
                // An unknown master role does not block; only a confirmed Omnicast federation role
                // does.
                IBORole masterOwnerRole = proxy.EntityManager.GetEntity<IBORole>(entity.Owners.MasterRole);
                if (masterOwnerRole is not null && masterOwnerRole.RoleType == RoleGuids.OmnicastFederation)
                {
                    return false;
                }
            }

            // Feature availability is checked for the entity type, whatever the application type
            // is.
            if (!FeatureAvailabilityManager.Instance.IsAvailable(entity.Type))
            {
                return false;
            }

            if (System.Windows.Application.Current is SaasApplication && entity.IsFederated)
            {
                return false;
            }

            // No entity opens in the config tool while the proxy is in backward compatibility
            // mode.
            if (proxy.IsInBackwardCompatibilityMode)
            {
                return false;
            }

            // check the version of the entity.  If it can be launched with the new mechanism
            // we need privilege: RemoteConfigurationTask
            if (entity.OriginalVersion >= RemoteConfigurationVersion)
            {
                if (!workspace.Privileges.HasPrivilege(Privilege.RemoteConfigurationTask))
                {
                    return false;
                }
            }

            return proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.EditConfiguration, entity.EntityGuid);
        }

        /// <summary>
        /// Open the entity in config tool
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <param name="entityId">The entity guid</param>
        /// <returns>True if config tool process started properly
        /// False if not launched ie: Version not found">
        /// </returns>
        public static bool OpenEntityInConfigTool(IWorkspace workspace, Guid entityId)
        {
            // Stays false when the entity is shown inside this workspace or when nothing can be
            // launched.
            bool result = false;
            IDatastoreProxy proxy = workspace?.Proxy;
            if (proxy != null)
            {
                IBOEntity entity = proxy.EntityManager.GetEntity<IBOEntity>(entityId);
                if (entity != null)
                {
                    // Only entities under a partition keep their own version; every other entity
                    // uses DefaultConfigToolVersion.
                    bool noClientCanHandleTheEntity = (entity.Owners.MasterRoleType == ExternalSystemType.Partition);

                    if (entity.HasState(States.RootArea))
                    {
                        Guid partitionId = Guid.Empty;
                        IBORole partitionRole = proxy.EntityManager.GetEntity<IBORole>(entity.Owners.MasterRole, EntityType.Partition);
                        if (partitionRole != null)
                        {
                            partitionId = partitionRole.AssociatedRootArea;
                        }

                        // A root area counts only when its partition is tied to a different area
                        // that is not one of the entity's parents.
                        noClientCanHandleTheEntity = partitionId != Guid.Empty && partitionId != entityId;
                        //If the entity is the master area of the owned partition
                        if (noClientCanHandleTheEntity)
                        {
                            noClientCanHandleTheEntity = entity.HierarchicalParents.Contains(partitionId) == false;
                        }
                    }

                    // Example: an entity under a partition with version 20000 stays at 20000,
                    // below RemoteConfigurationVersion, so an older installed config tool is
                    // launched for it.
                    int entityVersion = DefaultConfigToolVersion;
                    if (noClientCanHandleTheEntity)
                    {
                        if (entity.OriginalVersion != null)
                        {
                            entityVersion = entity.OriginalVersion.Value;
                        }
                    }

                    bool openInConfigTool = false;
                    if (workspace!.ApplicationType == ApplicationType.Config ||
                        workspace.ApplicationType == ApplicationType.EdgeConfiguratorServiceConfig)
                    {
                        // From a config tool, recent entities are shown in the in-process editors
                        // and no new process is started, so result stays false.
                        if (entityVersion >= RemoteConfigurationVersion)
                        {
                            // Use the SystemAdmin Editors to open an entity
                            IConfigurationService configurationService = workspace.Services.Get<IConfigurationService>();
                            configurationService?.DisplayEntity(entityId);
                        }
                        else
                        {
                            openInConfigTool = true;
                        }
                    }
                    else
                    {
                        openInConfigTool = true;
                    }

                    if (openInConfigTool)
                    {
                        IShellService shellService = workspace.Services.Get<IShellService>();
                        if (shellService != null)
                        {
                            ApplicationType appTypeToLaunch = ApplicationType.Config;
                            // The edge configurator service launches its own config variant; every
                            // other application type launches the standard config tool.
                            if (workspace.ApplicationType == ApplicationType.EdgeConfiguratorService)
                            {
                                appTypeToLaunch = ApplicationType.EdgeConfiguratorServiceConfig;
                            }

                            ProductXml entityVersionProduct = Define.Product.GetInstalledProduct(appTypeToLaunch, entityVersion);

                            Guid entityGuid = entity.EntityGuid;
                            // Translated entities are opened by their original id, the one the
                            // target config tool knows.
                            if (entity is ITranslatableBOEntity translatableEntity && translatableEntity.OriginalId != Guid.Empty)
                            {
                                entityGuid = translatableEntity.OriginalId;
                            }
                            string arguments = "/entity " + entityGuid;

                            // An older entity whose matching product is not installed falls
                            // through to the current config tool launch below.
                            if (entityVersion < RemoteConfigurationVersion && entityVersionProduct != null)
                            {
                                result = shellService.StartApplication(entityVersionProduct.InstallLocation, appTypeToLaunch, entity.OriginalDirectory, arguments, (StreamingVersion)entityVersion);
                            }
                            else
                            {
                                bool isTheApplicationSAAS = false;
                                if (System.Windows.Application.Current is SaasApplication _)
                                {
                                    isTheApplicationSAAS = true;
                                }
                                if (isTheApplicationSAAS)
                                {
                                    string originalDirectoryEndpoint = proxy.Login.OriginalDirectoryEndpoint;
                                    ILoginCredential userCredential = proxy.Login.UserCredentials;
                                    ILoginCredential supervisorCredential = proxy.Login.SupervisorCredentials;

                                    // The cloud edition launches from its own folder and passes on
                                    // the current login, so the user does not sign in again.
                                    result = shellService.StartApplication(AppDomain.CurrentDomain.BaseDirectory, appTypeToLaunch, originalDirectoryEndpoint, userCredential, supervisorCredential, arguments, out System.Diagnostics.Process _);
                                }
                                else
                                {
                                    //We don't always want to launch the last version of the config tool in the case of a bigger overall architecture migration of a system.
                                    ProductXml latestConfigTool = Define.Product.GetInstalledProduct(appTypeToLaunch, DefaultConfigToolVersion);
                                    if (latestConfigTool != null)
                                    {
                                        result = shellService.StartApplication(latestConfigTool.InstallLocation, appTypeToLaunch, arguments);
                                    }
                                    else 
                                    {
                                        string errorMessage;
                                        // The version string is checked against "0" and "Unknown"
                                        // so those values never show up in the message.
                                        string last130VersionString = Define.Product.GetStringVersionOfStreamingVersion(DefaultConfigToolVersion);
                                        if (last130VersionString != "0" && last130VersionString != "Unknown")
                                            errorMessage = String.Format(TLanguage.GetString(9535), last130VersionString);
                                        else
                                            errorMessage = String.Format(TLanguage.GetString(9536));

                                        // The user sees an error, and the method still returns
                                        // false.
                                        EmoMessageBox.Show(errorMessage, String.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
