/*
 * Decides whether the user may remove selected partitions from a model, and narrows the entity
 * queries the partition list runs. Removal needs a non-empty selection, and the logged-on user
 * needs Control access on every selected partition that the model's entity already belongs to.
 */
#region Imports
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.BusinessObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
#endregion

namespace Lantedor.Platform.Windows.Controls
{
    #region  Classes

    internal sealed class ModelPartitionsModelView : PartitionModelView
    {
    #region  Constructors

        /// <summary>
        /// The base view gets a fixed one-item list holding Guids.SystemPartition, along with the
        /// caller's workspace and privilege.
        /// </summary>
        public ModelPartitionsModelView(IWorkspace workspace, Privilege privilege)
            : base(workspace, new List<Guid> { Guids.SystemPartition }, privilege)
        {
        }

    #endregion

    #region  Overridden Protected Methods

        protected override bool CanRemoveSelectedEntities()
        {
            bool canRemove = false;
            // A missing selection, workspace, model or partition list blocks removal outright.
            if (this.SelectedEntities != null &&
                this.SelectedEntities.Count > 0 &&
                this.Workspace != null &&
                this.Model != null &&
                this.Model.Partitions != null)
            {
                    canRemove = true;
                // With no entity set on the model, removal stays allowed without any per-partition
                // access check.
                if (this.Model.Entity != Guid.Empty)
                {
                    var ent = this.Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(this.Model.Entity);
                    if (ent != null && ent.Partitions != null)
                    {
                        // Only partitions that are both selected and held by the entity are
                        // checked, so an entity in A and B with B and C selected checks just B.
                        foreach (Guid partId in ent.Partitions.Intersect(this.SelectedEntities))
                        {
                            // One partition without Control access is enough to deny, so the loop
                            // stops there.
                            if (!this.Workspace.Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Control, this.Model.EntityType, partId))
                            {
                                canRemove = false;
                                break;
                            }
                        }
                    }
                }
            }
            return canRemove;
        }
        protected override void OnBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            // The base setup runs first, and then the extra state condition is added to that
            // query.
            base.OnBeforeQueryLaunched(sender, e);

            EntityPageQuery entityPageQuery = e.Query as EntityPageQuery;
            if (entityPageQuery != null)
            {
                // Only for models imported from an external system, or for partition models, the
                // page query also demands that CoreRelationshipLimitReached be off.
                if (this.Model.IsImportedFromExternalSystem || this.Model.EntityType == EntityType.Partition)
                {
                    entityPageQuery.State.StateMustBeOff(States.CoreRelationshipLimitReached);
                }
            }
        }

    #endregion
    }

    #endregion
}
