using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Synergis.Reporting;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// A user controller report browser
    /// </summary>
    public class EntityBrowserReportViewProvider : EntityBrowserFlatView
    {
        #region Properties

        /// <summary>
        /// Return the default entity types to display
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get { return m_entityTypes; }
        }

        #endregion

        #region Fields

        private readonly IEntityTypeCollectionData m_entityTypes = new EntityTypeCollectionData();

        #endregion

        #region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public EntityBrowserReportViewProvider()
        {
            // Reports are stored as user tasks, so this single type covers both tasks and reports.
            m_entityTypes.Add(Synergis.Common.Enumerations.EntityType.UserTask);
        }

        #endregion

        #region Methods

        #region Safe to destroy region for user task and user report

        // ---------------------------------------------------------------------
        // Use to filter special Report of SC
        // ---------------------------------------------------------------------
        /// <summary>
        /// Use this function to filter the query result. Applies only to advanced search and paged advanced search.
        /// This method is fired after the raw query result is returned, but before entities are prefetched. Useful to apply further
        /// filters on the result, like security rules and priviledges which requires access on the proxy cache.
        /// </summary>    
        /// <param name="e">The result of an EntityQuery.</param>
        public override void FilterAdvancedSearchResults(EntityQueryCompletedEventArgs e)
        {
            // The matches are copied into a list first, because removing from e.Result while
            // enumerating it would invalidate the enumeration.
            List<Guid> removeList = e.Result.Where(result => !CanShowEntity(result)).ToList();

            foreach (Guid result in removeList)
            {
                e.Result.Remove(result);
            }
        }

        /// <summary>
        /// Return true if the entity is added in the EntityBrowser else return false
        /// </summary>
        /// <param name="entity">Entity to add</param>     
        /// <returns>True is the entity can be inserted</returns>
        public override bool CanInsertEntity(IBOEntity entity)
        {
            if (!base.CanInsertEntity(entity))
                return false;

            return CanShowEntity(entity);
        }

        private bool CanShowEntity(Guid guid)
        {
            // With no proxy the entity cannot be resolved, so it is hidden.
            if (Proxy == null) return false;
            return CanShowEntity(Proxy.EntityManager.GetEntity<IBOUserTask>(guid));
        }

        private bool CanShowEntity(IBOEntity boEntity)
        {
            var task = boEntity as IBOUserTask;

            //Not an IBOUserTask
            if (task == null)
                return false;

            //Don't have the privilege to access a user task
            if (!Workspace.Privileges.HasPrivilege(task.EntityGuid, EntityAccessLevel.View))
                return false;

            // Lookup order is task subtype, then report type, then task type; the first descriptor
            // found wins.
            ITaskDescriptor abstractTask = null;

            //Find the descriptor for a task
            if (task.TaskSubType != Guid.Empty)
            {
                abstractTask = TaskProvider.GetTaskDescriptor(task.TaskSubType);
            }

            //Find the descriptor for a report
            if (abstractTask == null)
            {
                abstractTask = ReportsProvider.GetTaskDescriptor(task.TaskType);
            }

            if (abstractTask == null)
            {
                abstractTask = TaskProvider.GetTaskDescriptor(task.TaskType);
            }

            //Unable to find descriptor for neither a task nor a report
            if (abstractTask == null)
                return false;

            // A descriptor that is found but not executable still hides the entity.
            return (abstractTask is Lantedor.Platform.Windows.Data.Tasks.ExecutableTaskDescriptor);
        }

        #endregion

        #endregion
    }
}
