using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.HealthMonitoring.Client;
using Lantedor.Platform.Interfaces.DrillDown;
using Lantedor.Platform.Windows.Data.Interfaces.Wizards;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.CopyConfig;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Windows.Controls.CustomWindow;
using Lantedor.Windows.Controls.Wizards;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;
using Lantedor.Platform.Interfaces.UI.Pages;
using System;
using System.Collections.Generic;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;


namespace Lantedor.Synergis.Windows.Data.Interfaces
{
    /// <summary>
    /// Central service for entity configuration screens: registers pages, wizards, drill-downs and
    /// copy providers per entity type, and drives commit and rollback.
    /// </summary>
    public interface IConfigurationService : IService, IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// True while there are changes that have not been committed.
        /// </summary>
        bool IsConfigurationDirty { get; }

        /// <summary>
        /// Determines if the configuration is remote.
        /// </summary>
        bool RemoteConfig { get; }

        /// <summary>
        /// Raised so that other modules can add pages for entities this service does not hold.
        /// </summary>
        event EventHandler<AddAdditionalConfigurationPageEventArgs> AddAdditionalConfigurationPages;
        event EventHandler ConfigurationChanged;
        event EventHandler ConfigurationUnchanged;
        event EventHandler TaskChanged;

        /// <summary>
        /// Add an additionnal config page for an entity that is not contained in this service
        /// </summary>
        IList<IEntityConfigurationPage> AddAdditionnalConfigurationPages(IBOEntity entity, IWorkspace workspace);

        /// <summary>
        /// Determines if you are trying to move an EntityMode between parents while both parents are in the same partition.
        /// </summary>
        /// <param name="currentUserGuid">The GUID of the currentUser</param>
        /// <param name="entities">The list of entities you're trying to change the partition of</param>
        /// <param name="partition">The new partition for the entities</param>
        bool CanAlterEntitiesInPartition(Guid currentUserGuid, IList<IBOEntity> entities, IBOPartition partition, bool insert);
        /// <summary>
        /// Checks the current selection; no list is passed in.
        /// </summary>
        bool CanDeleteSelectedEntities();

        /// <summary>
        /// Commit and Rollback end a set of modifications in opposite ways.
        /// </summary>
        void Commit();

        IConfigurationTabPage CreateConfigurationControl(EntityType entityType);
        ICopyConfigProvider CreateCopyConfigProvider(EntityType entityType);
        IDrillDown CreateEntityDrillDown(EntityType entityType);
        /// <summary>
        /// The second overload adds an int id alongside the source guid.
        /// </summary>
        CustomWindow CreateEntityActionDlg(Guid source);
        CustomWindow CreateEntityActionDlg(Guid source, int uniqueId);
        IAddEntityWizardStateMachine CreateEntityWizard(EntityType entityType);
        IAddEntityWizardStateMachine CreateCustomEntityWizard(Guid customEntityType);
        IAddEntityWizardStateMachine CreateRoleWizard(Guid roleSubType);
        /// <summary>
        /// Returns a Guid; when displayNewEntityOnSuccess is true the new entity is shown,
        /// optionally on preferredPageToDisplay.
        /// </summary>
        Guid RunWizardStateMachine(IWizardStateMachine machine, bool displayNewEntityOnSuccess, IConfigurationPage preferredPageToDisplay = null);

        /// <summary>
        /// Displays the specified entity to the configuration panel. Opens a dialog that prompts the user to
        /// save, cancel or delete the dirty entity if the current entity is dirty.
        /// </summary>
        /// <param name="entity">The entity to display.</param>
        /// <returns>Returns true if the navigation succeeded, returns false if it has been canceled.</returns>
        bool DisplayEntity(Guid entity);
        /// <summary>
        /// Takes any Enum value, so the page is chosen by the enum member passed.
        /// </summary>
        void DisplayPage(Enum item);

        /// <summary>
        /// Nullable result gives three outcomes instead of two.
        /// </summary>
        Nullable<bool> EndModifications();

        /// <summary>
        /// Returns an instance of the facade that enables manipulation of Task Items from UI
        /// </summary>
        TaskItemsMonitorUserFacade GetTaskItemsMonitorFacade();

        /// <summary>
        /// Forces the reload of the currently displayed entity from the server.
        /// </summary>
        void ReloadEntity();

        /// <summary>
        /// Register and Unregister come in pairs; each registration should be undone with the
        /// matching call.
        /// </summary>
        void RegisterConfigPage(ICustomConfigPage configPage);
        /// <summary>
        /// Entity-type maps hold Types, so implementations are created on demand by the service.
        /// </summary>
        void RegisterConfigurationControl(EntityType entityType, Type configurationControl);
        void RegisterCopyConfigProvider(EntityType entityType, Type provider);
        void UnregisterCopyConfigProvider(Type provider);
        void RegisterEntityDrillDown(EntityType entityType, Type drillDown);
        void RegisterEntityWizard(EntityType entityType, Type wizard);
        void RegisterCustomEntityWizard(Guid customEntityType, Type wizard);
        bool IsCustomEntityWizardRegistered(Guid customEntityType);

        /// <summary>
        /// Register a configuration page to hook onto the standard entity pages.
        /// This is generally used to insert UI that requires a specific entity language translation.
        /// </summary>
        void RegisterConfigurationPage(Type type);
        /// <summary>
        /// Unregister a configuration page
        /// </summary>
        void UnregisterConfigurationPage(Type type);

        void Rollback();

        void ShowDatabaseActionStatusDialog();

        void ShowPrivilegesTroubleshooter(IList<Guid> entities);

        void UnregisterConfigPage(ICustomConfigPage configPage);
        /// <summary>
        /// Removal is keyed by control type, not by entity type.
        /// </summary>
        void UnregisterConfigurationControl(Type configurationControlType);

        /// <summary>
        /// Register a new configuration sub page for entities.
        /// Note: If the entity type is not supported, a default configuration page
        /// won't be available for this entity subtype
        /// </summary>
        /// <param name="pageType">The type of the page</param>
        void RegisterConfigurationSubPage(Type pageType, IEntityTypeCollectionData entityTypes);

        /// <summary>
        /// Register a new configuration sub page for custom task.
        /// </summary>
        void RegisterConfigurationSubPage(TaskCustomItem customItem, params Type[] pageTypes);

        /// <summary>
        /// Unregister a configuration sub page
        /// </summary>
        /// <param name="pageType">The type of the page</param>
        void UnregisterConfigurationSubPage(Type pageType);

        /// <summary>
        /// Unregisters a drill-down from the current configuration service.
        /// </summary>
        /// <param name="drillDownType">The drill-down to unregister.</param>
        void UnregisterDrillDown(Type drillDownType);

        /// <summary>
        /// Removal is keyed by wizard type only.
        /// </summary>
        void UnregisterWizard(Type wizardType);

        /// <summary>
        /// Return a list of configuration page for a specific entity/category
        /// </summary>
        /// <param name="entityId">Guid of the entity</param>
        /// <param name="category">The category</param>
        /// <returns>A collection of configuration page</returns>
        IList<IConfigurationTabPage> GetPages(Guid entityId, Guid category = default);

        /// <summary>
        /// Overload for custom task items instead of entities.
        /// </summary>
        IList<IConfigurationTabPage> GetPages(TaskCustomItem customItem);

        /// <summary>
        /// Return a default page for a specific entity
        /// </summary>
        Guid GetDefaultPage(object value);

        /// <summary>
        /// Used to set a default page for a specific entity
        /// </summary>
        /// <param name="value">An entity</param>
        /// <param name="pageId">The id of the page</param>
        void SetDefaultPage(object value, Guid pageId);

        /// <summary>
        /// AddRef and Release take the same page lists and should be called in pairs, so that pages
        /// are not disposed while still in use.
        /// </summary>
        void AddRef(IList<IConfigurationTabPage> pages);

        void Release(IList<IConfigurationTabPage> pages);

        /// <summary>
        /// SubscribePage and UnsubscribePage should also be called in pairs for each page.
        /// </summary>
        void SubscribePage(IConfigurationTabPage page);

        void UnsubscribePage(IConfigurationTabPage page);
    }
}
