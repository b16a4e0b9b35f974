#nullable disable
using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.EntityRelations;

/// <summary>
/// This class handles all hierarchical operations for cardholder groups.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
public sealed class CardholderGroupHierarchicalRelation : EntityRelation
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CardholderGroupHierarchicalRelation"/> class.
    /// </summary>
    /// <param name="workspace">Workspace</param>
    public CardholderGroupHierarchicalRelation(IWorkspace workspace)
        : base(workspace)
    {
        SupportedTypes.Add(EntityType.CardholderGroup);
        SupportedTypes.Add(EntityType.Cardholder);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Adds the child to the parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="child">The child.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <returns>
    ///   <c>true</c> if [add child] [the specified parent]; otherwise, <c>false</c>.
    /// </returns>
    public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
    {
        var success = false;
        // The type check guards against children routed here that this relation does not own.
        if (parent is IBOCardholderGroup cardholderGroup && SupportedTypes.Contains(child.Type))
        {
            // Skips adding again when the group already has the child, so a duplicate gives false
            // unless the partition add succeeds.
            if (!cardholderGroup.Children.Contains(child.EntityGuid))
            {
                cardholderGroup.AddChild(child.EntityGuid);
                success = true;
            }

            // Partition membership is updated even when the group already held the child.
            if (specificPartition != null)
            {
                success |= specificPartition.AddChild(child.EntityGuid);
            }
        }

        return success;
    }

    /// <summary>
    /// RemoveChild the specified child of the parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="child">The child.</param>
    /// <param name="newParent">The new parent.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <param name="newSpecificPartition">The new specific partition.</param>
    /// <returns>True if the child specified has been successfully deleted from the parent, false otherwise.</returns>
    public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
    {
        var success = false;

        if (parent is IBOCardholderGroup cardholderGroup && SupportedTypes.Contains(child.Type))
        {
            // A move within the same group keeps the link, and only partition membership may
            // change.
            if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
            {
                if (cardholderGroup.Children.Contains(child.EntityGuid))
                {
                    cardholderGroup.RemoveChild(child.EntityGuid);
                    success = true;
                }
            }

            if (specificPartition != null)
            {
                // Partition membership is kept when the old and new partitions are the same.
                if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                {
                    success |= specificPartition.RemoveChild(child.EntityGuid);
                }
            }
        }

        return success;
    }

    /// <summary>
    /// Queries the add operation is supported for the specified relation.
    /// </summary>
    /// <param name="parent">The parent to which the child will be added.</param>
    /// <param name="child">The child to add.</param>
    /// <param name="sourceParent">The source parent.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <param name="insufficientPrivilege">if set to <c>true</c> [insufficient privilege].</param>
    /// <returns>
    ///   <c>true</c> if [add is supported] [the specified parent]; otherwise, <c>false</c>.
    /// </returns>
    public override bool SupportsAdd(IBOEntity parent, IBOEntity child, IBOEntity sourceParent, Guid? specificPartition, out bool insufficientPrivilege)
    {
        insufficientPrivilege = false;
        if (parent != null && child != null)
        {
            // The all-cardholders entity can never be nested under another group.
            if (child.EntityGuid == Lantedor.Synergis.Common.Guids.AllCardholders)
            {
                return false;
            }

            return base.SupportsAdd(parent, child, sourceParent, specificPartition, out insufficientPrivilege);
        }

        return false;
    }

    #endregion
}
