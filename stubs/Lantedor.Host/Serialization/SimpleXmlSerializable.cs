// Stand-in for the host platform's serialization library: base of plain objects kept as XML (see SerializationHelper).
using System;

namespace Lantedor.Serialization
{
    [Serializable]
    public abstract class SimpleXmlSerializable
    {
    }
}
