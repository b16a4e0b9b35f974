// Stand-in for the host platform's context a contextual action runs in: which kind of context, the element it was asked on and the command scope (Lantedor.Platform.Interfaces.ContextualActions.IContextualActionContext).
using System;
using System.Windows;
using Lantedor.Workspace.Commands;

namespace Lantedor.Platform.Interfaces.ContextualActions
{
    public interface IContextualActionContext
    {
        Guid Id { get; }
    
        UIElement Target { get; }
    
        CommandScope? Scope { get; }
    }
}
