using Lantedor.Platform.Windows.Data.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Licenses;
using Lantedor.Windows.Forms;
using Lantedor.Workspace;
using System;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Synergis.Windows.Data.Interfaces
{
    /// <summary>
    /// One tab of an entity's configuration; it can be committed and must be disposed.
    /// </summary>
    public interface IConfigurationTabPage : ITabPage, ICommittableControl, IDisposable
    {
        /// <summary>
        /// The category
        /// </summary>
        Guid Category { get; set; }

        /// <summary>
        /// The orignial entity.
        /// It can be different from the entity in BaseCommittableEntityControl.Entity.
        /// </summary>
        IBOEntity Entity { get; set; }

        /// <summary>
        /// Returns true if the configuration page must be displayed
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// The name is used as key in config (saved in TabOrder)
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Determines whether or not the page is related to Access Control, and therefore if it is affected by the Access Control activation state on specified entity
        /// </summary>
        bool IsAccessControlRelated { get; }

        /// <summary>
        /// Controls page Prority.
        /// Get/Set a priority for page positionning
        /// </summary>
        /// <Remarks>Must be multiple of 100 to avoid potential inappropriate ordering of pages between standard and third-party ones</Remarks>
        int Priority { get; }

        /// <summary>
        /// Returns true if the page supports common tasks.
        /// This must be false for pages of entities which do not support common tasks (ex: Roles, Theme, MapConfiguration, ...).
        /// </summary>
        bool SupportCommonTasks { get; }

        /// <summary>
        /// Raised when IsVisible changes.
        /// </summary>
        event EventHandler IsVisibleChanged;

        /// <summary>
        /// Bring the page to focus
        /// </summary>
        void BringToFocus();

        /// <summary>
        /// Called when an application requests to disable the page.
        /// </summary>
        void EnablePage(bool enable);

        /// <summary>
        /// Refreshes the page.  Data that is not committed will remain.
        /// </summary>
        void RefreshPage();

        /// <summary>
        /// Called to reset the entity and write the data to the entity
        /// </summary>
        void ResetEntity();

        /// <summary>
        /// Inject runtimedata into the current page.
        /// </summary>
        /// <param name="workspace">Runtimedata object</param>
        void Initialize(IWorkspace workspace);

        /// <summary>
        /// Force this page to handle the IWorkspace's activation callback, regardless of IsVisible state.
        /// </summary>
        void ForceReactivation();

        /// <summary>
        /// Text description of the page, meant for debugging.
        /// </summary>
        string GetDebugSummary();

        /// <summary>
        /// Nullable result, like IConfigurationService.EndModifications.
        /// </summary>
        Nullable<bool> EndModifications();
    }

    /// <summary>
    /// Tab page that can show and change an entity's thumbnail.
    /// </summary>
    public interface IIdentityConfigurationTabPage : IConfigurationTabPage
    {
        /// <summary>
        /// Tells whether the thumbnail can be changed.
        /// </summary>
        bool CanModifyThumbnail { get; }

        /// <summary>
        /// Triggered when user changes thumbnail by clicking "Change thumbnail" button OR pressing Ctrl+V.
        /// </summary>
        void UpdateThumbnail(System.Windows.Media.Imaging.BitmapSource thumbnail);
    }
}
