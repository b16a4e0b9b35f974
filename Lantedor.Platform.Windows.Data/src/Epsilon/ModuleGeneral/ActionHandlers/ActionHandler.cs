/*
 * Base for handlers of routable actions of one ActionType. Initialize stores the workspace, and
 * the helper properties and IsEntityVisible read it. CanExecute allows every action and Execute
 * does nothing unless a subclass overrides them. Call Initialize first, since the helpers read
 * Workspace.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;
using System;

namespace Lantedor.Epsilon.ModuleGeneral.ActionHandlers
{
    public abstract class ActionHandler : IActionHandler
    {
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        public abstract ActionType ActionType { get; }

        protected bool IsConfigTool
        {
            // The explicit cast throws InvalidCastException if the workspace is not
            // IApplicationAware. A null workspace throws NullReferenceException, so both helpers
            // need an initialized workspace.
            get { return ((IApplicationAware)Workspace).ApplicationType == ApplicationType.ConfigurationTool ||
                         ((IApplicationAware)Workspace).ApplicationType == ApplicationType.OnlineConfigurationTool; }
        }

        protected bool IsSecurityDesk
        {
            get { return ((IApplicationAware)Workspace).ApplicationType == ApplicationType.SecurityDesk ||
                         ((IApplicationAware)Workspace).ApplicationType == ApplicationType.SecurityDeskHtmlHost; }
        }

        public virtual bool CanExecute(RoutableAction action)
        {
            return true;
        }

        public virtual void Execute(RoutableAction action)
        {
        }

        public void Initialize(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        protected bool IsEntityVisible(Guid entityGuid)
        {
            // With no workspace or no proxy, the entity counts as not visible. Otherwise it is
            // visible only when the entity manager returns an entity for the guid.
            if (Workspace != null && Workspace.Proxy != null)
            {
                IBOEntity entity = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                if (entity == null)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
