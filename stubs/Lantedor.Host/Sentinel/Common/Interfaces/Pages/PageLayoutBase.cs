// Stand-in for the host platform's base of a task page's layout (the state a page saves and restores).
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Sentinel.Common.Interfaces.Pages
{
    public abstract class PageLayoutBase : System.Windows.DependencyObject, IDisposable, Lantedor.Workspace.Pages.IPage
    {
        protected PageLayoutBase()
        {
            Logger = GlobalLogManager.GetClassLogger(GetType());
        }

        /// <summary>The workspace of the page.</summary>
        public IWorkspace Workspace { get; set; }

        /// <summary>The name the page is saved under.</summary>
        public string Name { get; set; }

        /// <summary>Set while the layout is only loaded to be written again (it shows nothing).</summary>
        public bool IsSerializing { get; set; }

        /// <summary>Attaches the layout to its workspace.</summary>
        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            IsInitialized = true;
        }

        /// <summary>Whether the layout has been attached to its workspace.</summary>
        public bool IsInitialized { get; private set; }

        /// <summary>Whether the layout changed since it was saved.</summary>
        public bool IsDirty { get; set; }

        public bool IsDisposed { get; private set; }

        protected ILogger Logger { get; }

        /// <summary>Restores the layout from its saved data.</summary>
        protected virtual void ApplySerializationData(PageLayoutBaseSerializationData data)
        {
        }

        /// <summary>Writes the layout to the data that is saved.</summary>
        protected virtual void FillSerializationData(PageLayoutBaseSerializationData data)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private readonly System.Collections.Generic.Dictionary<Guid, Tuple<Action<Lantedor.Workspace.Commands.IWorkspaceCommand, Lantedor.Workspace.Commands.EvaluateCommandEventArgs>, Action<Lantedor.Workspace.Commands.IWorkspaceCommand, Lantedor.Workspace.Commands.ExecuteCommandEventArgs>>> m_commandHandlers
            = new System.Collections.Generic.Dictionary<Guid, Tuple<Action<Lantedor.Workspace.Commands.IWorkspaceCommand, Lantedor.Workspace.Commands.EvaluateCommandEventArgs>, Action<Lantedor.Workspace.Commands.IWorkspaceCommand, Lantedor.Workspace.Commands.ExecuteCommandEventArgs>>>();

        private bool m_isActive;

        public virtual bool IsRenamable => true;

        public virtual bool IsSerializable => false;

        /// <summary>Whether the page is the one shown; a change calls OnIsActiveChanged.</summary>
        public bool IsActive
        {
            get => m_isActive;
            set
            {
                if (m_isActive == value) return;
                m_isActive = value;
                OnIsActiveChanged();
            }
        }

        /// <summary>Starts the page once its workspace is set: its command handlers are added.</summary>
        public virtual void Initialize()
        {
            AddCommandHandlers();
        }

        protected virtual void OnIsActiveChanged()
        {
        }

        /// <summary>Where a page adds its command handlers (AddCommandHandler).</summary>
        protected virtual void AddCommandHandlers()
        {
        }

        /// <summary>Handles the command of that id while the page is shown (a later handler replaces an earlier one).</summary>
        protected void AddCommandHandler(Guid commandId, Action<Lantedor.Workspace.Commands.IWorkspaceCommand, Lantedor.Workspace.Commands.EvaluateCommandEventArgs> evaluate, Action<Lantedor.Workspace.Commands.IWorkspaceCommand, Lantedor.Workspace.Commands.ExecuteCommandEventArgs> execute)
        {
            m_commandHandlers[commandId] = Tuple.Create(evaluate, execute);
        }

        /// <summary>Sets the page's resources to their defaults.</summary>
        protected virtual void ApplyDefaultResources()
        {
        }

        /// <summary>The page's view (none by default).</summary>
        protected virtual System.Windows.UIElement CreateView() => null;

        /// <summary>True to keep the page open; by default nothing keeps it.</summary>
        protected virtual bool OnClosing() => false;

        /// <summary>The name the page takes when it is asked for that one.</summary>
        protected virtual string OnNameCoerceValue(string proposedName) => proposedName;

        /// <summary>Whether the command is available: the handler added for its id answers, else nothing does.</summary>
        public virtual void EvaluateCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.EvaluateCommandEventArgs args)
        {
            if (command != null && m_commandHandlers.TryGetValue(command.Id, out var handler) && handler.Item1 != null)
            {
                handler.Item1(command, args);
            }
        }

        /// <summary>Runs the command through the handler added for its id, if any.</summary>
        public virtual void ExecuteCommand(Lantedor.Workspace.Commands.IWorkspaceCommand command, Lantedor.Workspace.Commands.ExecuteCommandEventArgs args)
        {
            if (command != null && m_commandHandlers.TryGetValue(command.Id, out var handler) && handler.Item2 != null)
            {
                handler.Item2(command, args);
            }
        }

        /// <summary>The entity parts the page wants loaded before it is shown (none by default).</summary>
        public virtual System.Collections.Generic.ICollection<Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData> Prefetch() => new System.Collections.Generic.List<Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData>();

        /// <summary>A line saying what the page shows, for diagnostics.</summary>
        public virtual string GetDebugSummary() => GetType().Name + (string.IsNullOrEmpty(Name) ? string.Empty : " " + Name);

        /// <summary>Called when the page is shown on a monitor.</summary>
        public virtual void OnActivated(Lantedor.Workspace.Monitors.IMonitor monitor)
        {
            IsActive = true;
        }

        /// <summary>Called when the page stops being shown on a monitor.</summary>
        public virtual void OnDeactivated(Lantedor.Workspace.Monitors.IMonitor monitor)
        {
            IsActive = false;
        }

        /// <summary>The data the page is saved as (its layout data filled in).</summary>
        public virtual object SerializeSurrogate()
        {
            var data = new PageLayoutBaseSerializationData();
            FillSerializationData(data);
            return data;
        }

        /// <summary>Restores the page from its saved data and returns it.</summary>
        public virtual object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            if (workspace != null) Workspace = workspace;
            if (obj is PageLayoutBaseSerializationData data) ApplySerializationData(data);
            return this;
        }
    
        /// <summary>Whether the page's selector pane is shown.</summary>
        public bool IsSelectorPaneVisible { get; set; } = true;

        /// <summary>The width of the page's selector pane.</summary>
        public double SelectorPaneWidth { get; set; }

        /// <summary>The monitor the page is shown on (its unique id).</summary>
        public Guid MonitorId { get; set; }

        /// <summary>Raised when a command ran on the page (for the remote copies of the page).</summary>
        public event EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.CommandExecutedEventArgs> CommandExecuted;

        /// <summary>Raised when the page changed (for the remote copies of the page).</summary>
        public event EventHandler<Lantedor.Synergis.Common.Interfaces.Remoting.ModifiedEventArgs> Modified;

        protected virtual void OnCommandExecuted(object sender, Lantedor.Synergis.Common.Interfaces.Remoting.CommandExecutedEventArgs e) => CommandExecuted?.Invoke(sender, e);

        protected virtual void OnModified(object sender, Lantedor.Synergis.Common.Interfaces.Remoting.ModifiedEventArgs e) => Modified?.Invoke(sender, e);
    
        /// <summary>What the page shows (null until a view is made).</summary>
        public System.Windows.UIElement View { get; protected set; }

        /// <summary>Whether the page has been closed (a closed page is disposed).</summary>
        public bool IsClosed => IsDisposed;
    }
}
