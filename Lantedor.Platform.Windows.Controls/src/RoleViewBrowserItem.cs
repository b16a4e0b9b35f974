/*
 * Models a role in the entity browser. The constructor adds a placeholder child only when the role
 * is owned by one of a fixed set of external system types. Expanding returns the entity's network
 * child IDs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls;

public sealed class RoleViewBrowserItem : RoleBrowserItem
{
    public RoleViewBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity)
        : base(workspace, presenter, boEntity)
    {
        // The Empty child is added only for qualifying roles, so other roles start with no child
        // entry at all.
        if (CanHaveChildren())
        {
            Children.Add(Empty);
        }
    }

    protected override Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
    {
        // Cancellation is checked once up front, because the rest runs synchronously and completes
        // at once.
        ct.ThrowIfCancellationRequested();

        // A null entity or null NetworkChildren yields an empty set rather than throwing. The
        // HashSet also collapses duplicate IDs.
        if (m_boEntity?.NetworkChildren != null)
        {
            return Task.FromResult(new HashSet<Guid>(m_boEntity.NetworkChildren));
        }

        return Task.FromResult(new HashSet<Guid>());
    }

    private bool CanHaveChildren()
    {
        // Entities that are not IBORole never qualify, so they get no placeholder.
        if (m_boEntity is not Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole role)
            return false;

        // A GenericServer owner alone is not enough; that case also needs
        // GenericRoleCanHaveChildren to pass.
        return (role.Owners.HasOwnerOfType(ExternalSystemType.CardholderManagement)
            || role.Owners.HasOwnerOfType(ExternalSystemType.AVSSBND)
            || role.Owners.HasOwnerOfType(ExternalSystemType.AVSSERVER)
            || role.Owners.HasOwnerOfType(ExternalSystemType.VISIONTASKMANAGER)
            || role.Owners.HasOwnerOfType(ExternalSystemType.SPECALERT)
            || role.Owners.HasOwnerOfType(ExternalSystemType.DIRECTORYSERVER)
            || role.Owners.HasOwnerOfType(ExternalSystemType.FAFNEXT)
            || role.Owners.HasOwnerOfType(ExternalSystemType.RouterService)
            || (role.Owners.HasOwnerOfType(ExternalSystemType.GenericServer) && GenericRoleCanHaveChildren(role)));
    }

    private static bool GenericRoleCanHaveChildren(Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBORole role)
    {
        // A GenericServer-owned role whose RoleType equals UnitAssistant returns false here, so it
        // gets no placeholder.
        return role.RoleType != RoleGuids.UnitAssistant;
    }
}
