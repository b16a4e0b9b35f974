// Stand-in for the host platform's map object as the datastore proxy knows it (Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IMapObject
    {
        /// <summary>The id of the object's kind.</summary>
        System.Guid Type { get; }

        double Latitude { get; }

        double Longitude { get; }

        /// <summary>The entity the object stands for, if any.</summary>
        System.Guid? Link { get; }

        /// <summary>The file the object shows, if any.</summary>
        System.Guid? File { get; }

        /// <summary>The object as saved on its map.</summary>
        string Data { get; }
    }
}
