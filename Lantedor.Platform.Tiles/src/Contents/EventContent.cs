/*
 * Represents one event as tile content: its type, subtype, timestamp and source entity, built
 * either from a field collection or from explicit values. The explicit-value constructor writes
 * its values back into the field data, so the type, timestamp and source are readable as fields
 * after either construction path. Type, SubType, Time and Source are carried through data-contract
 * serialization and drag-and-drop XML, and all except Source are copied by cloning; each path
 * builds on the base class's own handling. If an event has no source content when it is
 * initialized, Initialize builds one for its source through the workspace's tile content builder
 * service. The title ends up as the event manager's name for the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Contents;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;
using DatastoreProxyEntities = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Tiles.Contents
{
    /// <summary>
    /// Base class for access event, alarm and system event content.
    /// </summary>
    [SerializationServiceSurrogate(typeof(EventContentSerializationData))]
    public class EventContent : SourceContentBase, IEventContent
    {
        #region Nested Types

        /// <summary>
        /// Data-contract surrogate; its Name and Namespace form the persisted contract, so changing
        /// them changes how saved data is matched on read.
        /// </summary>
        [DataContract(Name = "EventContent", Namespace = "Lantedor.Epsilon.SecurityDesk.Contents")]
        [SerializationServiceSurrogate(typeof(EventContent))]
        protected class EventContentSerializationData : TileContentGroupSerializationData
        {
            [DataMember(Name = "Source")]
            public Guid Source { get; set; }

            [DataMember(Name = "SubType")]
            public int SubType { get; set; }

            [DataMember(Name = "Time")]
            public DateTime Time { get; set; }

            [DataMember(Name = "Type")]
            public EventType Type { get; set; }
        }

        /// <summary>
        /// Drag-and-drop surrogate; Time is a long because it is written to an XML attribute as
        /// DateTime ticks.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(EventContent))]
        [XmlType("EventContent")]
        public class EventContentGroupSerializationDragDropData : TileContentGroupSerializationDragDropData
        {
            [XmlAttribute("Source")]
            public Guid Source { get; set; }

            [XmlAttribute("SubType")]
            public int SubType { get; set; }

            [XmlAttribute("Time")]
            public long Time { get; set; }

            [XmlAttribute("Type")]
            public EventType Type { get; set; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for serialization
        /// </summary>
        protected EventContent()
        {
        }

        /// <summary>
        /// Use for event with custom fields.
        /// </summary>
        /// <param name="fields">The event fields.</param>
        protected internal EventContent(FieldsCollection fields, IEntityContentGroup sourceContent = null)
            : base (fields, sourceContent)
        {
            // Reads type, subtype and timestamp from the fields keyed EventType, EventSubType and
            // EventTimestamp; source and source content are passed to the base constructor.
            Type = fields.GetValueOrDefault<EventType>("EventType");
            SubType = fields.GetValueOrDefault<int>("EventSubType");
            Time = fields.GetValueOrDefault<DateTime>("EventTimestamp");
        }

        /// <summary>
        /// Use for event without custom fields.
        /// </summary>
        /// <param name="eventType">The event type.</param>
        /// <param name="source">The event entity source.</param>
        /// <param name="sourceName">The event source custom name.</param>
        /// <param name="eventTime">The event time.</param>
        protected internal EventContent(EventType eventType, Guid source, string sourceName, DateTime eventTime) 
        {
            // Properties are assigned first, so the EnsureFieldValue calls below write the values
            // just set.
            Type = eventType;
            Time = eventTime;
            Source = source;
            SourceName = sourceName;

            // Mirrors the explicit values into the field data under the keys the fields
            // constructor reads, plus the source keys. SubType has no parameter here, so it stays
            // 0 and is not written.
            EnsureFieldValue("EventType", Type);
            EnsureFieldValue("EventTimestamp", Time);
            EnsureFieldValue("SourceEntityGuid", Source);
            EnsureFieldValue("SourceEntityName", SourceName);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns an empty string unless a derived class overrides it.
        /// </summary>
        public virtual string EntityName => string.Empty;

        /// <summary>
        /// Wraps Data in a new FieldsCollection on every read instead of keeping one.
        /// </summary>
        public FieldsCollection Fields => new FieldsCollection(Data);

        /// <summary>
        /// Indicates whether this instance is real time content.
        /// </summary>
        public override bool IsOnlineContent => true;

        /// <summary>
        /// Determines if the content is serializable.
        /// </summary>
        public override bool IsSerializable => true;

        /// <summary>
        /// Gets the event's custom key.
        /// </summary>
        /// <value>The event source key.</value>
        public virtual object Key { get; protected set; }

        /// <summary>
        /// Gets the event's source name.
        /// </summary>
        /// <value>The event source name.</value>
        public string SourceName {get; protected set;}

        /// <summary>
        /// Gets the event's subtype (sometimes called DetailType).
        /// </summary>
        /// <value>The event type.</value>
        public int SubType { get; private set; }

        /// <summary>
        /// Gets the event's time.
        /// </summary>
        /// <value>The event time.</value>
        public DateTime Time {get; private set;}

        /// <summary>
        /// Gets the event's type.
        /// </summary>
        /// <value>The event type.</value>
        public EventType Type {get; protected set;}

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates this class's contract surrogate and lets the FillSerializationData chain
        /// populate both the base values and the event values.
        /// </summary>
        public override object SerializeSurrogate()
        {
            var data = new EventContentSerializationData();
            FillSerializationData(data);
            return data;
        }

        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            // The payload is applied only when obj is this class's surrogate; any other object
            // leaves the state unchanged, and the same instance is returned.
            if (obj is EventContentSerializationData)
            {
                var serializationData = (EventContentSerializationData)obj;
                ApplySerializationData(serializationData);
            }

            return this;
        }

        public override object SerializeDragDropSurrogate()
        {
            var data = new EventContentGroupSerializationDragDropData();
            FillDragDropSerializationData(data);
            return data;
        }

        /// <summary>
        /// Same mapping as for entity groups, but keyed on Source. A source that is an access point
        /// is replaced by the value of its GetParentAPG, and the result is merged into the base
        /// list without duplicates. Example: base [A] with an access point source whose parent is G
        /// gives [A, G]; base [G] stays [G].
        /// </summary>
        public override IList<Guid> GetMonitorableEntities()
        {
            Guid guid = Source;

            if (Proxy != null)
            {
                DatastoreProxyEntities.IBOAccessPoint accessPoint = Proxy.EntityManager.GetEntity<DatastoreProxyEntities.IBOAccessPoint>(guid);
                if (accessPoint != null)
                {
                    guid = accessPoint.GetParentAPG();
                }
            }

            var list = base.GetMonitorableEntities() ?? new List<Guid>();
            if (!list.Contains(guid))
            {
                list.Add(guid);
            }
            return list;
        }

        /// <summary>
        /// Determines whether this content should be updated when the specified event arrives.
        /// </summary>
        /// <param name="eventUpdateData">The incoming event. Contains invalid flags, validated values etc.</param>
        public virtual bool ShouldUpdateOnInvalidate(EventUpdateData eventUpdateData)
        {
            // By default, incoming event invalidations never cause an update; a derived content
            // must override this to react to them.
            return false;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Runs after base initialization; a source content is built only if none was supplied
            // by the constructor or an earlier step.
            if (SourceContent == null)
            {
                // Workspace must implement Lantedor.Workspace.IWorkspace; the cast throws
                // InvalidCastException otherwise.
                var service = ((Lantedor.Workspace.IWorkspace)Workspace).Services.Get<ITileContentBuilderService>();
                // With no builder service registered, SourceContent stays null.
                if (service != null)
                {
                    // Builds entity content for Source; if the builder returns something that is
                    // not an IEntityContentGroup, the as cast leaves SourceContent null.
                    SourceContent = service.Build(Source, ContentTypes.Entity) as IEntityContentGroup;
                }
            }
        }

        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);
            var serializationData = data as EventContentSerializationData;
            if (serializationData != null)
            {
                Type = serializationData.Type;
                SubType = serializationData.SubType;
                Time = serializationData.Time;
                // Source is restored along with the event values, because both Initialize and the
                // title lookup depend on it.
                Source = serializationData.Source;
            }
        }

        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);
            var serializationData = data as EventContentSerializationData;
            if (serializationData != null)
            {
                serializationData.Type = Type;
                serializationData.SubType = SubType;
                serializationData.Time = Time;
                serializationData.Source = Source;
            }
        }

        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);
            var dropData = data as EventContentGroupSerializationDragDropData;
            if (dropData != null)
            {
                Source = dropData.Source;
                // Rebuilds the timestamp from ticks. The DateTime(long) constructor yields
                // DateTimeKind.Unspecified, so a Utc or Local kind on the original time does not
                // survive drag and drop.
                Time = new DateTime(dropData.Time);
                Type = dropData.Type;
                SubType = dropData.SubType;
            }
        }

        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);
            var dropData = data as EventContentGroupSerializationDragDropData;
            if (dropData != null)
            {
                dropData.Source = Source;
                dropData.Time = Time.Ticks;
                dropData.Type = Type;
                dropData.SubType = SubType;
            }
        }
        #endregion

        #region Protected methods
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            var typedClone = clone as EventContent;
            if (typedClone != null)
            {
                // Key and SourceName are copied along with the event values, so a clone carries
                // Key even though neither serialization path stores it.
                typedClone.Key = Key;
                typedClone.SourceName = SourceName;
                typedClone.Time = Time;
                typedClone.Type = Type;
                typedClone.SubType = SubType;
            }
        }
        protected override void DetermineTitle()
        {
            // The generic title is computed first and then replaced: SourceName is refreshed from
            // the event manager and assigned to Title, so this method always leaves the event
            // source name as the title.
            ExtractGenericTitle(Source);
            SourceName = Proxy.EventManager.GetEventSourceName(Source);
            Title = SourceName;
        }
        #endregion
    }
}
