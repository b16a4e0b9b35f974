// Stand-in for the host platform's file held in the datastore proxy's file cache.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public class CachedFile
    {
        public CachedFile(Guid fileId, byte[] fileContents)
        {
            FileId = fileId;
            FileContents = fileContents;
        }

        public Guid FileId { get; }

        public byte[] FileContents { get; }
    }
}
