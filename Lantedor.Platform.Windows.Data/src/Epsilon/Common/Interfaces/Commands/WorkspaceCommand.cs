using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.FeatureManagement;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Application;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Utils;
using Lantedor.Windows.Data;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Epsilon.Common.Interfaces.Commands
{
    /// <summary>
    /// A Workspace command
    /// </summary>
    [SupportedApplicationType(ApplicationType.SaasWorkspace, ApplicationType.ControlConfig, ApplicationType.ControlClient, ApplicationType.ControlMonitor)]
    public abstract class WorkspaceCommand : CommandInfo, IWorkspaceCommand
    {
        #region Properties

        /// <summary>
        /// Gets the type of argument needed by the command. Return null if not needed.
        /// </summary>
        public virtual Type ArgumentType
        {
            get { return null; }
        }

        /// <summary>
        /// Gets a boolean indicating if the command action is performed locally only. User will be disabled when not in Synergis or P2P
        /// </summary>
        public virtual bool IsLocalOnly
        {
            get { return true; }
        }

        public override bool IsVisible
        {
            get { return FeatureAvailabilityManager.Instance.IsAvailable(GetType()); }
        }

        /// <summary>
        /// Gets the priority of the command. The highest value has the priority on other for the shortcut keys.
        /// </summary>
        public virtual int Priority
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the command scope.
        /// </summary>
        public virtual CommandScope Scope
        {
            get { return CommandScope.DefaultScope; }
        }

        /// <summary>
        /// Get the workspace's proxy.
        /// </summary>
        public IDatastoreProxy Proxy
        {
            get { return Workspace.Proxy; }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public new IWorkspace Workspace
        {
            // This is null when the base workspace is not this IWorkspace type, which makes Proxy
            // throw.
            get { return base.Workspace as IWorkspace; }
        }

        #endregion

        #region Events
        /// <summary>
        /// The evaluate event.
        /// </summary>
        private WeakMulticastDelegate m_wkeEvaluate;
        /// <summary>
        /// Occurs when [evaluate].
        /// </summary>
        public event EventHandler<EvaluateCommandEventArgs> EvaluateCommand
        {
            // Handlers are held weakly, and CombineUnique keeps a handler from being added twice.
            add { m_wkeEvaluate = WeakMulticastDelegate.CombineUnique(m_wkeEvaluate, value); }
            remove { m_wkeEvaluate = WeakMulticastDelegate.Remove(m_wkeEvaluate, value); }
        }

        /// <summary>
        /// The execute event.
        /// </summary>
        private WeakMulticastDelegate m_wkeExecute;
        /// <summary>
        /// Occurs when [execute].
        /// </summary>
        public event EventHandler<ExecuteCommandEventArgs> ExecuteCommand
        {
            add { m_wkeExecute = WeakMulticastDelegate.CombineUnique(m_wkeExecute, value); }
            remove { m_wkeExecute = WeakMulticastDelegate.Remove(m_wkeExecute, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceCommand"/> class.
        /// </summary>
        /// <param name="workspace"></param>
        protected WorkspaceCommand(Lantedor.Workspace.IWorkspace workspace)
            : base(workspace)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Customize a MenuItem by using the parameter of the command
        /// </summary>
        public virtual MenuItem BuildMenuItem(object parameter)
        {
            return null;
        }

        /// <summary>
        /// Evaluates the command based on the default entity id.
        /// </summary>
        public virtual void Evaluate(EvaluateCommandEventArgs args)
        {
            if (m_wkeEvaluate != null)
            {
                m_wkeEvaluate.InvokeSafe(args);
            }
        }

        /// <summary>
        /// Executes the command based on the default entity id.
        /// </summary>
        public virtual void Execute(ExecuteCommandEventArgs args)
        {
            m_wkeExecute?.InvokeSafe(args);
        }

        /// <summary>
        /// Extracts entities guids from the command parameter.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        public IList<Guid> ExtractEntitiesFromParameter(object parameter)
        {
            // Tile contents contribute all their associated entities here, not only the first one.
            return ExtractParameterGuids(Workspace?.Proxy, parameter, true);
        }
        #endregion

        #region Overrides of CommandInfo

        /// <inheritdoc/>
        public override bool IsInputGestureTypeSupported(CommandGesturesType gestureType)
        {
            // Accepts a gesture set if any one of these four flags is present.
            return (gestureType & CommandGesturesType.MenuItemGesture) == CommandGesturesType.MenuItemGesture ||
                    (gestureType & CommandGesturesType.StaticCommandButtonGesture) == CommandGesturesType.StaticCommandButtonGesture ||
                    (gestureType & CommandGesturesType.DynamicCommandButtonGesture) == CommandGesturesType.DynamicCommandButtonGesture ||
                    (gestureType & CommandGesturesType.KeyGesture) == CommandGesturesType.KeyGesture;
        }

        #endregion

        /// <summary>
        /// Extract the guids of the entities in command parameter.
        /// </summary>
        /// <param name="proxy"></param>
        /// <param name="parameter"></param>
        /// <param name="includeAll">include all the entities of a content if true</param>
        /// <returns></returns>
        protected IList<Guid> ExtractParameterGuids(IDatastoreProxy proxy, object parameter, bool includeAll = false)
        {
            // Accepts a Guid, a Guid sequence, an entity or a tile state; any other parameter,
            // including null, gives an empty list.
            List<Guid> guids = new List<Guid>();

            if (parameter is Guid)
            {
                guids.Add((Guid)parameter);
            }
            else if (parameter is IEnumerable<Guid>)
            {
                guids.AddRange((IEnumerable<Guid>)parameter);
            }
            else if (parameter is IBOEntity)
            {
                guids.Add((parameter as IBOEntity).EntityGuid);
            }
            else if (parameter is ITileState)
            {
                ITileContentGroup contentGroup = ((ITileState)parameter).Content;
                if (contentGroup != null)
                {
                    // Tile-scoped commands skip the content lookup and use only the current
                    // entity.
                    if (Scope != CommandScope.Tile)
                    {
                        if (proxy != null)
                        {
                            var apg = ContentHelper.FindAssociatedAPG(proxy, contentGroup);
                            if (apg != null)
                            {
                                guids.Add(apg.EntityGuid);
                            }
                        }
                        if (includeAll)
                        {
                            guids.AddRange(ContentHelper.FindAssociatedEntityGuids(contentGroup));
                        }
                        else if (guids.Count == 0)
                        {
                            var entityId = ContentHelper.FindAssociatedEntityGuid(contentGroup);
                            if (entityId != Guid.Empty)
                            {
                                guids.Add(entityId);
                            }
                        }
                    }
                    // Workspace-scoped commands ignore the tile's current entity.
                    if (contentGroup.Current is IEntityContent entityInfo && Scope != CommandScope.Workspace)
                    {
                        guids.Add(entityInfo.EntityGuid);
                    }
                }
            }

            // The result has no duplicates and no empty Guid, whichever branch supplied the
            // values.
            guids = guids.Distinct().ToList();
            if (guids.Contains(Guid.Empty))
            {
                guids.Remove(Guid.Empty);
            }
            return guids;
        }
    }

}
