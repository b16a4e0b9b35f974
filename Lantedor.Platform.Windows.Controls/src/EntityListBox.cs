using System;
using System.Linq;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// List of <see cref="EntityItem"/>s showing each entity's name; several can be selected.
    /// </summary>
    public class EntityListBox : ListBox, IDisposable
    {
        public EntityListBox()
        {
            SelectionMode = SelectionMode.Extended;
            DisplayMemberPath = nameof(EntityItem.Name);
        }

        /// <summary>
        /// The workspace given to <see cref="Initialize"/>.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Keeps the workspace and refreshes the items already listed.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            foreach (var item in Items.OfType<EntityItem>())
            {
                item.Update();
            }
        }

        public void Dispose()
        {
            SelectedItems.Clear();
            ItemsSource = null;
            Workspace = null;
        }
    }
}
