// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.ICustomConfigPage (a configuration page a plug-in adds to the configuration tool).
using System;
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    public interface ICustomConfigPage
    {
        /// <summary>The page's name, shown on its tab.</summary>
        string Name { get; }

        /// <summary>The page's content.</summary>
        System.Windows.UIElement View { get; }

        /// <summary>Whether the page is to be shown.</summary>
        bool IsVisible { get; }

        event EventHandler Modified;

        event EventHandler VisibilityChanged;

        Type InstanceType { get; }

        bool IsDirty { get; set; }

        int Priority { get; }

        ImageSource Image { get; }

        Guid Category { get; }

        Guid Entity { get; set; }

        void Refresh();

        void BeforeSave(bool beforeUnloading, out bool abort);

        void Save();

        void Activate();

        void Deactivate();

        void Dispose();
    }
}
