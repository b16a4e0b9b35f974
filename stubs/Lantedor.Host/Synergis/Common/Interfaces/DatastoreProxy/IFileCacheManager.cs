// Stand-in for the host platform's datastore proxy: the cache of files the directory holds.
using System;
using System.Drawing;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IFileCacheManager
    {
        /// <summary>The cached picture of that id, or null.</summary>
        Image GetPicture(Guid fileId);
    }
}
