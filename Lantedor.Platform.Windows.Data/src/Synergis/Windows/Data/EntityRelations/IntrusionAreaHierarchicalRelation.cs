using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;


namespace Lantedor.Synergis.Windows.Data.EntityRelations
{

    /// <summary>
    /// EntityRelation class for the relation <c>Intrusion</c> => <c>Camera</c>.<br />
    /// </summary>
    public sealed class IntrusionAreaHierarchicalRelation : EntityRelation
    {
        /// <summary>
        /// Gets the supported types..
        /// </summary>
        /// <param name="workspace"></param>
        public IntrusionAreaHierarchicalRelation(IWorkspace workspace)
            :
            base(workspace)
        {
            //types supported as children
            SupportedTypes.Add(EntityType.Camera);
        }

        #region Methods

        /// <summary>
        /// Add a camera child if the parent is an intrusion area. If a partition is specified, the child is added to it too.
        /// </summary>
        /// <param name="parent">Parent entity instance. Free<br />
        /// Supported types:
        /// <see cref="EntityType.IntrusionArea">EntityType.IntrusionArea</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="specificPartition">Partition where to add the child</param>
        /// <returns><b>True</b> if the child was added.</returns>
        public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
        {
            bool childAdded = false;

            // The child type is checked by the switch below, not by an interface test as in the
            // door relation.
            if (parent is IBOIntrusionArea)
            {
                var intrusionArea = (IBOIntrusionArea)parent;

                switch (child.Type)
                {
                    case EntityType.Camera:
                        {
                            // The camera list is copied and assigned back whole, so the change
                            // only takes effect when Cameras is set.
                            var cameras = new List<Guid>(intrusionArea.Cameras);
                            // A camera already listed is skipped, so adding it twice leaves the
                            // list and the result unchanged.
                            if (!cameras.Contains(child.EntityGuid))
                            {
                                cameras.Add(child.EntityGuid);
                                intrusionArea.Cameras = cameras;
                                childAdded = true;
                            }
                        }
                        break;
                }


                //if there is an specified partition, add the association
                if (specificPartition != null)
                {
                    childAdded |= specificPartition.AddChild(child.EntityGuid);
                }
            }

            return (childAdded);
        }

        /// <summary>
        /// Perform a remove child relation
        /// </summary>
        /// <param name="parent">Parent entity instance. Free Supported types:
        /// <see cref="EntityType.IntrusionArea">EntityType.IntrusionArea</see><br />
        /// </param>
        /// <param name="child">Child entity instance. Free Supported types:
        /// <see cref="EntityType.Camera">EntityType.Camera</see><br />
        /// </param>
        /// <param name="newParent">The new parent container for the child entity</param>
        /// <param name="specificPartition">Partition where to remove the child</param>
        /// <param name="newSpecificPartition">The new partition where the child will be added</param>
        ///<returns>
        ///<returns><b>True</b> if the child was removed.</returns>
        /// </returns>
        public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
        {
            bool childRemoved = false;

            if (parent is IBOIntrusionArea)
            {
                // When newParent is the same area, the camera stays listed and only the partition
                // step can remove anything.
                if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
                {
                    var intrusionArea = (IBOIntrusionArea)parent;

                    switch (child.Type)
                    {
                        case EntityType.Camera:
                            var cameraList = new List<Guid>(intrusionArea.Cameras);
                            // The list is copied and written back only when the camera was
                            // present, so a missing camera leaves Cameras untouched.
                            if (cameraList.Contains(child.EntityGuid))
                            {
                                cameraList.Remove(child.EntityGuid);
                                intrusionArea.Cameras = cameraList;
                                childRemoved = true;
                            }
                            break;
                    }
                }

                //if there is an specified partition, remove the association
                if (specificPartition != null)
                {
                    // The partition link is dropped only when the child leaves for another
                    // partition or for none.
                    if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                    {
                        childRemoved |= specificPartition.RemoveChild(child.EntityGuid);
                    }
                }
            }

            return childRemoved;
        }
        #endregion
    }
}
