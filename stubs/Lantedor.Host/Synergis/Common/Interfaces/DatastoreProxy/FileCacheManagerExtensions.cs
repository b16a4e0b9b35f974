// Stand-in for the host's file-cache access: a cached picture as a file (its PNG bytes).
using System;
using System.Drawing.Imaging;
using System.IO;
using Lantedor.Synergis.Common.Interfaces.FileChache;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public static class FileCacheManagerExtensions
    {
        /// <summary>The cached file of that Guid, or null when the cache has no picture of it.</summary>
        public static FileCacheInfo GetFile(this IFileCacheManager fileCacheManager, Guid fileId)
        {
            var picture = fileCacheManager.GetPicture(fileId);
            if (picture == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                picture.Save(stream, ImageFormat.Png);
                return new FileCacheInfo(stream.ToArray());
            }
        }
    }
}
