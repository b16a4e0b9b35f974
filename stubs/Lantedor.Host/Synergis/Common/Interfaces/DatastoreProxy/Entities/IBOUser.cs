// Stand-in for the host platform's user entity.
using System;
using Lantedor.Serialization;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUser : IBOEntity
    {
        /// <summary>The user's options kept as XML.</summary>
        string XmlData { get; }

        /// <summary>The user's layouts and private tasks.</summary>
        CompressedStringContainer XmlLayouts { get; set; }

        Guid LastSelectedPartition { get; set; }
    }
}
