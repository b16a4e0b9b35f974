// Stand-in for the host platform's contract of an entity that has a picture (cardholder, visitor).
using System;
using System.Windows.Media;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface ISupportPicture
    {
        /// <summary>The id of the picture in the file cache.</summary>
        Guid Picture { get; }

        ImageSource GetPicture();

        ImageSource GetThumbnail();
    }
}
