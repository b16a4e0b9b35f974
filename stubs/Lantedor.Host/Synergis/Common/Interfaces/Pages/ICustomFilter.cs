// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.ICustomFilter: a report filter a plug-in supplies, with its own view
// and its data kept as a string.
using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomFilter : IDisposable
    {
        event EventHandler Modified;

        string FilterData { get; set; }

        UIElement View { get; }

        bool IsMandatory { get; }

        bool IsApplied { get; }

        bool IsStateValid { get; }

        void Initialize(IWorkspace workspace);
    }
}
