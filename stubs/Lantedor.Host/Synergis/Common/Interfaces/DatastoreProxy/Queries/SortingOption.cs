// Stand-in for the host platform's sorting of prefetched entities.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries
{
    public enum SortingOption
    {
        SortedNone = 0,
        SortedByName,
        SortOnName = SortedByName,
        NameAscending,

        SortByTimeOldestFirst,
        OldestFirst = SortByTimeOldestFirst,
        NewestFirst,
    }
}
