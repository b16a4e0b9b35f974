// Stand-in for the host platform's threat level business object.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOThreatLevel : IBOEntity
    {
        /// <summary>The level's colour, as WPF reads it ("Red", "#FF0000").</summary>
        string Color { get; }

        int Level { get; }
    }
}
