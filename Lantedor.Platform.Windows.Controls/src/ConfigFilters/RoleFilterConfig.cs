/*
 * Filter configuration for choosing one role without checkboxes. Its browser view limits role
 * types to those of external systems that can own entities.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.ConfigFilters
{
    public class RoleFilterConfig : EntityFilterConfig
    {
        public override bool AutoCheckParent => false;

        /// <summary>
        /// Points at the view class below, which replaces the role subtypes when it is initialized.
        /// </summary>
        public override Type BrowserViewType => typeof(RoleFilterConfigEntityBrowserProvider);

        public override IEntityTypeCollectionData EntityTypes
        {
            get
            {
                return new EntityTypeCollectionData
                {
                    { EntityType.Role }
                };
            }
        }

        public override bool IsCheckable => false;

        public override IList<EntityType> SelectableEntityTypes => new List<EntityType> { EntityType.Role };

        public override SelectionMode SelectionMode => SelectionMode.Single;
    }

    /// <summary>
    /// Browser view supplied to RoleFilterConfig through BrowserViewType.
    /// </summary>
    internal sealed class RoleFilterConfigEntityBrowserProvider : EntityBrowserVirtualView
    {
        #region Public methods

        /// <summary>
        /// After base initialization, clears the role types of EntityTypes and then adds one role
        /// subtype for each ExternalSystemType value whose CanOwnEntities() is true; if no value
        /// qualifies, no role subtypes remain.
        /// </summary>
        public override void Initialize(IWorkspace workspace, EntityBrowserPresenter presenter)
        {
            base.Initialize(workspace, presenter);

            // Roles filter configuration
            EntityTypes.ClearRoleTypes();

            // Enum.GetValues returns values sorted by their underlying number, which fixes the
            // order in which the subtypes are added.
            foreach (ExternalSystemType externalSystemType in Enum.GetValues(typeof(ExternalSystemType)))
            {
                if (externalSystemType.CanOwnEntities())
                {
                    EntityTypes.AddRoleSubType(RoleGuids.GetRoleType(externalSystemType));
                }
            }
        }

        #endregion
    }
}
