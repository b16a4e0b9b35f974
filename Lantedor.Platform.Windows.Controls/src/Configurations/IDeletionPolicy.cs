using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// A custom step that the entity deleter runs on each entity of the types it applies to, before deleting them.
    /// </summary>
    public interface IDeletionPolicy
    {
        /// <summary>Whether the policy applies to entities of that type.</summary>
        bool CanExecute(EntityType entityType);

        /// <summary>Applies the policy to one entity about to be deleted.</summary>
        void Execute(IBOEntity entity);
    }
}
