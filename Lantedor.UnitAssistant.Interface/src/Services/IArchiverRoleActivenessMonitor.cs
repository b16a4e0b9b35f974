/*
 * Raises events carrying a Guid when a role is activated or deactivated.
 */
using System;
namespace Lantedor.UnitAssistant.Interface.Services
{
    public interface IArchiverRoleActivenessMonitor
    {
        event EventHandler<EventArgs<Guid>> RoleDeactivated;
        event EventHandler<EventArgs<Guid>> RoleActivated;
    }
}
