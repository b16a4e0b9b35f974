// Stand-in for the host platform's kinds of datastore error (why a save or a deletion failed).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ErrorType
    {
        None = 0,
        DeleteDependenciesError,
    }
}
