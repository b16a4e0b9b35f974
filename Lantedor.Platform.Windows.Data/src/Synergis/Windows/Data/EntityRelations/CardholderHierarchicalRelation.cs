#nullable disable
using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data.EntityRelations;

/// <summary>
/// This class handles all hierarchical operations for cardholders.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
public sealed class CardholderHierarchicalRelation : EntityRelation
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CardholderHierarchicalRelation"/> class.
    /// </summary>
    /// <param name="workspace">Workspace</param>
    public CardholderHierarchicalRelation(IWorkspace workspace)
        : base(workspace)
    {
        SupportedTypes.Add(EntityType.Credential);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Adds the child to the parent.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="child">The child.</param>
    /// <param name="specificPartition">The specific partition.</param>
    /// <returns>True, if successfull; false, otherwise.</returns>
    public override bool AddChild(IBOEntity parent, IBOEntity child, IBOPartition specificPartition)
    {
        var success = false;
        if (parent is IBOCardholder cardholder && SupportedTypes.Contains(child.Type))
        {
            // A credential already on the cardholder is not added twice; only the partition step
            // can then report success.
            if (!cardholder.Credentials.Contains(child.EntityGuid))
            {
                cardholder.AddCredential(child.EntityGuid);
                success = true;
            }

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
    /// <returns>
    /// True if the child specified has been successfully deleted from the parent, false otherwise.
    /// </returns>
    public override bool RemoveChild(IBOEntity parent, IBOEntity child, IBOEntity newParent, IBOPartition specificPartition, IBOPartition newSpecificPartition)
    {
        var success = false;

        if (parent is IBOCardholder cardholder && SupportedTypes.Contains(child.Type))
        {
            if (newParent == null || parent.EntityGuid != newParent.EntityGuid)
            {
                if (cardholder.Credentials.Contains(child.EntityGuid))
                {
                    cardholder.RemoveCredential(child.EntityGuid);
                }

                // Unlike the group relation, this counts as success even when the credential was
                // not on the cardholder, so removing an absent credential still returns true.
                success = true;
            }

            if (specificPartition != null)
            {
                if (newSpecificPartition == null || specificPartition.EntityGuid != newSpecificPartition.EntityGuid)
                {
                    success |= specificPartition.RemoveChild(child.EntityGuid);
                }
            }
        }

        return success;
    }

    /// <summary>
    /// Determines whether a child entity can be copied to the parent.
    /// </summary>
    /// <param name="parent">The parent entity to copy to.</param>
    /// <param name="child">The child to copy.</param>
    /// <param name="specificParentPartition">The specific parent partition.</param>
    /// <returns>
    /// True if the copy is supported, otherwise false.
    /// </returns>
    public override bool SupportsCopy(IBOEntity parent, IBOEntity child, Guid specificParentPartition)
    {
        // Credentials are never copied between cardholders; they can only be moved.
        return false;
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
        // The base check runs first so insufficientPrivilege is always set, even when a
        // synchronized credential is then refused.
        var value = base.SupportsAdd(parent, child, sourceParent, specificPartition, out insufficientPrivilege);

        // Filter out synchronized credentials.
        if (child.Synchronised && child.Type == EntityType.Credential)
        {
            value = false;
        }

        return value;
    }

    #endregion
}
