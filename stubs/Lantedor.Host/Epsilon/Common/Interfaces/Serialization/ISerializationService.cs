// Stand-in for the host workspace's serialization service (pages to and from their saved text).
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Serialization
{
    public interface ISerializationService : Lantedor.Workspace.Services.IService
    {
        string Serialize(object value);

        object Deserialize(string serialization);
    }
}
