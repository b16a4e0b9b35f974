/*
 * Represents event content for a custom event and carries its id through construction, both
 * serialization paths and cloning. The fields constructor negates the raw "CustomEventID" value.
 * The data-contract and drag-and-drop paths each pair a Fill method with an Apply method. The base
 * class writes or restores its own data first, then the id is copied as it is. Nested surrogate
 * classes define how the id appears in each format.
 */
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Tiles;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Tiles.Contents
{
    [SerializationServiceSurrogate(typeof(CustomEventContentSerializationData))]
    public class CustomEventContent : EventContent, ICustomEventContent
    {
        public int CustomEventId { get; private set; }

        protected CustomEventContent()
        {
        }

        /// <summary>
        /// sourceContent is optional and is passed on to EventContent unchanged.
        /// </summary>
        protected internal CustomEventContent(FieldsCollection fields, IEntityContentGroup sourceContent = null) :
            base(fields, sourceContent)
        {
            int customEventId = fields.GetValueOrDefault<int>("CustomEventID");


            // They share the same table as CustomEvents, therefore offsets are applied
            CustomEventId = -customEventId;
        }

        #region Serialization

        public override object SerializeSurrogate()
        {
            CustomEventContentSerializationData data = new CustomEventContentSerializationData();
            FillSerializationData(data);
            return data;
        }

        /// <summary>
        /// Any object that is not CustomEventContentSerializationData is ignored. This instance is
        /// returned either way.
        /// </summary>
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            if (obj is CustomEventContentSerializationData data)
            {
                ApplySerializationData(data);
            }

            return this;
        }

        /// <summary>
        /// Builds the XML drag-and-drop form, which writes the id as the "CustomEventId" attribute.
        /// </summary>
        public override object SerializeDragDropSurrogate()
        {
            CustomEventContentGroupSerializationDragDropData data = new CustomEventContentGroupSerializationDragDropData();
            FillDragDropSerializationData(data);
            return data;
        }

        protected override void ApplySerializationData(ContentSerializationData data)
        {
            // Base data is applied before the id, matching the order used in
            // FillSerializationData.
            base.ApplySerializationData(data);

            if (data is CustomEventContentSerializationData customEventContentData)
            {
                this.CustomEventId = customEventContentData.CustomEventId;
            }
        }

        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);

            if (data is CustomEventContentSerializationData customEventContentData)
            {
                customEventContentData.CustomEventId = this.CustomEventId;
            }
        }

        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);

            // The type check skips the id when the drag data belongs to another content type, so a
            // mismatched payload leaves the current id unchanged.
            if (data is CustomEventContentGroupSerializationDragDropData customEventEntityContentGroupSerializationData)
            {
                this.CustomEventId = customEventEntityContentGroupSerializationData.CustomEventId;
            }
        }

        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);

            if (data is CustomEventContentGroupSerializationDragDropData customEventEntityContentGroupSerializationData)
            {
                customEventEntityContentGroupSerializationData.CustomEventId = this.CustomEventId;
            }
        }

        /// <summary>
        /// base.CloneCore runs first, then the id is copied directly, bypassing the constructor's
        /// negation.
        /// </summary>
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);

            if (clone is CustomEventContent customEventContent)
            {
                customEventContent.CustomEventId = this.CustomEventId;
            }
        }

        /// <summary>
        /// The data contract name and namespace fix the serialized identity. Renaming them would
        /// stop data already written under these names from matching.
        /// </summary>
        [DataContract(Name = "CustomEventContent", Namespace = "Lantedor.Epsilon.SecurityDesk.Contents")]
        [SerializationServiceSurrogate(typeof(CustomEventContent))]
        protected class CustomEventContentSerializationData : EventContentSerializationData
        {
            [DataMember(Name = "CustomEventId")]
            public int CustomEventId { get; set; }
        }

        /// <summary>
        /// Hold the serialization drag and drop datas for the <see cref="CustomEventContent"/>.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(CustomEventContent))]
        [XmlType("CustomEventContent")]
        public class CustomEventContentGroupSerializationDragDropData : EventContentGroupSerializationDragDropData
        {
            /// <summary>
            /// Gets or sets the CustomEvent Id.
            /// </summary>
            [XmlAttribute("CustomEventId")]
            public int CustomEventId { get; set; }
        }

        #endregion Serialization
    }
}
