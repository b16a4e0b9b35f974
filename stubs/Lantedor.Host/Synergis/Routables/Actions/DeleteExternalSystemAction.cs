// Stand-in for the host platform's action that deletes a role (an external system) that runs nowhere.
namespace Lantedor.Synergis.Routables.Actions
{
    public class DeleteExternalSystemAction : RoutableAction
    {
        /// <summary>Whether the entities the role owns become local entities instead of being deleted with it.</summary>
        public bool ConvertOwnedEntitiesToLocal { get; set; }
    }
}
