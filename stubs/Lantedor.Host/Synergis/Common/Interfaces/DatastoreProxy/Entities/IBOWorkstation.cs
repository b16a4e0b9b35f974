// Stand-in for the host platform's workstation business object.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOWorkstation : IBOEntity
    {
        /// <summary>Hides the workstation from the entity browsers; false when it was hidden already.</summary>
        bool HideEntity();

        bool IsVisible { get; }
    }
}
