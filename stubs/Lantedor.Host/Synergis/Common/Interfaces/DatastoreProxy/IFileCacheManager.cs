// Stand-in for the host platform's datastore proxy: the cache of files the directory holds.
using System;
using System.Drawing;
using Lantedor.Synergis.Common.Interfaces.FileChache;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IFileCacheManager
    {
        /// <summary>The cached picture of that id, or null.</summary>
        Image GetPicture(Guid fileId);

        /// <summary>The cached copy of that file (downloaded when needed), or null when the directory has none.</summary>
        FileCacheInfo GetFile(Guid fileId);

        /// <summary>Stores the image (shrunk to an icon) as the custom icon of that id; false when it was not stored.</summary>
        bool SetShrinkedCustomIcon(Guid owner, Image image, Guid customIcon, bool overwrite);

        void RemoveFile(Guid fileId);

        /// <summary>Stores the picture of a custom field of an entity (null clears it); returns the picture's file id.</summary>
        Guid SetCustomFieldPicture(Guid customField, Guid entity, Image picture);
    }
}
