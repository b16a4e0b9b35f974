using System.Collections.ObjectModel;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Windows.Controls.Macro
{
    /// <summary>
    /// Lets the user pick an entity among the entity types it is given, in the workspace it is initialized with.
    /// </summary>
    public class AdvancedEntitySelector : UserControl
    {
        /// <summary>
        /// The entity types offered; the owner fills it after <see cref="Initialize"/>.
        /// </summary>
        public ObservableCollection<EntityType> EntityTypes { get; } = new ObservableCollection<EntityType>();

        /// <summary>
        /// The workspace the entities are looked up in.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }
    }
}
