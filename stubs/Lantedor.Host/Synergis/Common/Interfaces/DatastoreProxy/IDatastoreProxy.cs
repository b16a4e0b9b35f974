// Stand-in for the host platform's datastore proxy (the client's view of the directory's data).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IDatastoreProxy
    {
        /// <summary>The cache of files (pictures, sounds) the directory holds.</summary>
        IFileCacheManager FileCacheManager { get; }
    }
}
