/*
 * Marks an entity as added, updated or removed; zero means None.
 */
namespace TelroTo.Business.Model
{
    public enum EntityOperationType
    {
        None = 0,
        Added = 1,
        Updated = 2,
        Removed = 3
    }
}
