// Stand-in for the host workspace's Lantedor.Workspace.Commands.CommandInfo (base of the workspace's commands).
using System;

namespace Lantedor.Workspace.Commands
{
    public abstract class CommandInfo : ICommandInfo
    {
        protected CommandInfo(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public IWorkspace Workspace { get; }

        /// <summary>The command's id: the GUID of its class.</summary>
        public virtual Guid Id => GetType().GUID;

        public virtual bool IsVisible => true;

        /// <summary>The command's icon: the product's images are not in this tree, so none.</summary>
        public virtual System.Windows.Media.ImageSource Icon => null;

        public virtual bool IsInputGestureTypeSupported(CommandGesturesType gestureType) => true;
    }
}
