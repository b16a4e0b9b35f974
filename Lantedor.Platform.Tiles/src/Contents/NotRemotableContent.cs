/*
 * Defines a tile content group that is always serializable and always valid. It serializes through
 * a private data contract that adds nothing to the base group data. SerializeSurrogate fills a new
 * instance of that contract. DeserializeSurrogate applies the data back only when the object is
 * that contract type.
 */
using System.Runtime.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;

namespace Lantedor.Synergis.Tiles.Contents
{
    [SerializationServiceSurrogate(typeof(NotRemotableContentSerializationData))]
    public sealed class NotRemotableContent : TileContentGroup
    {
        /// <inheritdoc/>
        public override bool IsSerializable => true;

        /// <summary>
        /// Always true, because this content carries no state of its own to check.
        /// </summary>
        public override bool IsValid => true;

        /// <inheritdoc/>
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            if (obj is NotRemotableContentSerializationData)
            {
                // An object of any other type is skipped, and this instance is still returned
                // unchanged.
                ApplySerializationData((NotRemotableContentSerializationData)obj);
            }

            return this;
        }

        /// <inheritdoc/>
        public override object SerializeSurrogate()
        {
            NotRemotableContentSerializationData serializationData = new NotRemotableContentSerializationData();
            FillSerializationData(serializationData);

            return serializationData;
        }

        /// <summary>
        /// Default <see cref="IContent"/> constructor that will mostly be used to accelerate
        /// deserialization.
        /// </summary>
        public NotRemotableContent()
        {
        }

        /// <summary>
        /// The class has no members of its own. Its data contract name and namespace alone mark the
        /// serialized group as this content type.
        /// </summary>
        [DataContract(Name = "NotRemotableContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(NotRemotableContent))]
        private class NotRemotableContentSerializationData : TileContentGroupSerializationData
        {
        }
    }
}
