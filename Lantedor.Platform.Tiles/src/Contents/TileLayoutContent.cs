/*
 * Represents a tile layout as a content group: a pattern string, a list of entity Guids, and a map
 * from tile id to the content shown in that tile. Add stores content per tile and merges non-null
 * content into the group. TilePattern is re-derived from Pattern on each read. The data-contract
 * and drag-and-drop surrogates carry Pattern and Entities, and the drag-and-drop form also fills
 * the base data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Contents
{
    [SerializationServiceSurrogate(typeof(TileLayoutContentSerializationData))]
    public class TileLayoutContent : TileContentGroup, ITileLayoutContent
    {
        /// <summary>
        /// Keyed by tile id, with one entry per id. Null values are allowed and are returned the
        /// same way as missing keys.
        /// </summary>
        private readonly Dictionary<int, IContent> m_tileContents = new Dictionary<int, IContent>();

        public IList<Guid> Entities { get; set; }

        /// <inheritdoc />
        [XmlIgnore]
        public override bool IsSerializable => true;

        public string Name { get; set; }

        public Guid EntityId { get; set; }

        public Guid PartitionId { get; set; }

        /// <summary>
        /// Parsed from Pattern on every read, so a change to Pattern shows up immediately.
        /// </summary>
        public ITilePattern TilePattern => Synergis.Tiles.TilePattern.Deserialize(this.Pattern);

        public string Pattern { get; set; }

        /// <inheritdoc />
        [XmlIgnore]
        public IContent this[int tileId]
        {
            get
            {
                // A tile id with no entry yields null.
                m_tileContents.TryGetValue(tileId, out IContent tileContent);

                return tileContent;
            }
        }

        /// <summary>
        /// Name is not set here and stays null. The parameterless constructor sets it to an empty
        /// string.
        /// </summary>
        public TileLayoutContent(string pattern, IList<Guid> entities)
        {
            this.Pattern = pattern;
            this.Entities = entities;
        }

        public TileLayoutContent()
        {
            Name = string.Empty;
        }

        public void Add(IContent tileContent, int tileId)
        {
            // Adding to an id that is already in use replaces its entry. A null content is stored
            // but not merged.
            m_tileContents[tileId] = tileContent;
            if (tileContent != null)
            {
                Merge(tileContent);
            }
        }

        #region Serialization

        [DataContract(Name = "TileLayoutContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(TileLayoutContent))]
        protected class TileLayoutContentSerializationData : TileContentGroupSerializationData
        {
            [DataMember(Name = "Pattern")]
            public string Pattern { get; set; }

            [DataMember(Name = "Entities")]
            public List<Guid> Entities { get; set; }
        }

        /// <summary>
        /// Only Pattern and Entities are restored. The tile map stays empty.
        /// </summary>
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            if (obj is TileLayoutContentSerializationData data)
            {
                this.Pattern = data.Pattern;
                this.Entities = data.Entities;
            }

            return this;
        }

        /// <summary>
        /// Hold the serialization drag and drop datas for the <see cref="TileLayoutContent"/>.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(TileLayoutContent))]
        [XmlType("TileLayoutContent")]
        public class TileLayoutContentSerializationDragDropData : ContentSerializationDragDropData
        {
            /// <summary>
            /// Gets or sets the view layout
            /// </summary>
            [XmlAttribute("Pattern")]
            public string Pattern { get; set; }

            /// <summary>
            /// Gets or Sets the entities containend in the the tile layout
            /// </summary>
            [XmlElement("Entities")]
            public List<Guid> Entities { get; set; }
        }

        public override object SerializeDragDropSurrogate()
        {
            // The cast requires Entities to be a List<Guid> or null. Any other IList<Guid>
            // implementation throws InvalidCastException.
            var data = new TileLayoutContentSerializationDragDropData
            {
                Pattern = Pattern,
                Entities = (List<Guid>)Entities
            };

            FillDragDropSerializationData(data);

            return data;
        }

        /// <summary>
        /// Only Pattern and Entities are written into the data contract, with the same
        /// List&lt;Guid&gt; cast requirement.
        /// </summary>
        public override object SerializeSurrogate()
        {
            return new TileLayoutContentSerializationData
            {
                Pattern = Pattern,
                Entities = (List<Guid>)Entities
            };
        }

        #endregion Serialization
    }
}
