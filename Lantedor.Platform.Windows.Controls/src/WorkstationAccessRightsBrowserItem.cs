using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Tree item of a workstation's access-rights view: an entity shown for the workstation whose partition
    /// access is being edited (<see cref="AccessRightBrowserItem.PrivilegedEntity"/>).
    /// </summary>
    public class WorkstationAccessRightsBrowserItem : AccessRightBrowserItem
    {
        public WorkstationAccessRightsBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity boEntity, IBOEntityWithPrivileges privilegedEntity)
            : base(workspace, presenter, boEntity, privilegedEntity)
        {
        }
    }
}
