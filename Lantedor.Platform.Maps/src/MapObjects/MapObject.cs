/*
 * Holds the state shared by every map overlay object: position, size, rotation, z-order, linked
 * entity, file and data. It turns each real change into an invalidation sent to its owning
 * provider. Setters compare the new value with the stored one, using a tolerance for most doubles,
 * and call Invalidate with flags for what changed. Invalidate forwards a MapUpdate only once
 * Initialize has set the owner, and marks it local or not according to the flag set between
 * BeginUpdate and EndUpdate. XML persistence goes through the serializer type named by the
 * concrete class's MapObjectAttribute: Serialize builds it via GetSerializedData, and Deserialize
 * reads it back and applies it through FillWithSerializedData.
 */
namespace Lantedor.Platform.Maps.MapObjects
{
    using Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Drawing;
    using Lantedor.Mapping;
    using Lantedor.Mapping.Interface;
    using Lantedor.Platform.Interfaces;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Platform.Maps.Layers;
    using Lantedor.Serialization;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.Fields;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Xml;
    using System.Xml.Serialization;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

    /// <summary>
    /// Base class for all GMap.NET overlay object.
    /// </summary>
    public abstract class MapObject : IMapObject, Synergis.Common.Interfaces.DatastoreProxy.Entities.IMapObject, IEquatable<IMapObject>, IFallbackLayerSupport
    {
        #region Constants

        // Fixes a problem with GMap.NET where the objects are sometimes not at the right positions after a zoom in
        public const double DecimalDegreeTolerance = 0.000001;

        #endregion

        #region Static members

        /// <summary>
        /// One XmlSerializer per serializer type, shared by all instances and threads and used only
        /// by Deserialize. Two concurrent first reads may each build one; TryAdd keeps whichever
        /// lands first.
        /// </summary>
        static readonly ConcurrentDictionary<Type, XmlSerializer> s_serializers = new();

        #endregion

        #region Members

        IWorkspace m_workspace;
        /// <summary>
        /// Set by Initialize and used by IsValid and GetEntityType. It is also handed to the
        /// serialization hooks. IsValid reads it without a null check, so a non-empty Link needs
        /// Initialize to have run first.
        /// </summary>
        protected IDatastoreProxy m_proxy;

        double m_latitude;
        double m_longitude;
        double m_relativeHeight;
        double m_relativeWidth;
        Guid? m_file;
        Guid? m_link;
        Guid? m_map;
        string m_data;
        double m_rotation;
        int m_zindex;

        /// <summary>
        /// Copied into every MapUpdate. It is false only between BeginUpdate(false) and the
        /// following EndUpdate.
        /// </summary>
        private bool m_isLocalUpdate = true;

        #endregion

        #region Abstract members

        public abstract Guid Type { get; }

        public abstract IMapObjectView CreateView();

        #endregion

        #region Properties

        /// <summary>
        /// Background color for the item to be drawn
        /// </summary>
        public Color Background { get; set; }
    
        /// <summary>
        /// Number of cluster items having state.
        /// </summary>
        public int ClusteredActiveItems { get; protected set; }

        /// <summary>
        /// Cluster ID to which this map object belongs to
        /// </summary>
        public Guid ClusterId { get; set; }

        /// <summary>
        /// Additional fields containing additional client/system specific data for the MapObject
        /// Note: You should not add or modify this collection directly on the client, the system will take care of this
        /// </summary>
        public FieldsCollection Fields { get; set; }

        ///<summary>
        /// Gets/sets the file unique identifier.
        ///</summary>
        public Guid? File
        {
            get { return m_file; }
            set
            {
                // Only a real change invalidates the image; assigning the current value, including
                // null over null, sends nothing.
                if (value != m_file)
                {
                    m_file = value;
                    Invalidate(MapObjectValidFlags.Image);
                }
            }
        }

        /// <summary>
        /// Mirrors Id; equality and every MapUpdate key off this value.
        /// </summary>
        public Guid Guid
        {
            get { return Id; }
        }

        /// <summary>
        /// The unique identifier of the map object
        /// </summary>
        public Guid Id { get; internal set; }

        /// <summary>
        /// Gets a value indicating if the item can be clustered
        /// </summary>
        public virtual bool IsClusterable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating if the item can be serialized.
        /// </summary>
        public virtual bool IsSerializable
        {
            get { return true; }
        }

        ///<summary>
        /// Gets/Sets the link unique identifier
        ///</summary>
        public Guid? Link
        {
            get { return m_link; }
            set
            {
                if (value != m_link)
                {
                    m_link = value;
                    Invalidate(MapObjectValidFlags.Link);
                }
            }
        }

        public double Latitude
        {
            get { return m_latitude; }
            set
            {
                // Differences of at most DecimalDegreeTolerance are ignored and the stored value
                // is kept. For example, with 45.0 stored, assigning 45.0000005 leaves 45.0 and
                // raises no position update. Repeated tiny steps therefore never move the object.
                if (Math.Abs(value - m_latitude) > DecimalDegreeTolerance)
                {
                    m_latitude = value;
                    Invalidate(MapObjectValidFlags.Position);
                }
            }
        }

        /// <summary>
        /// Layer to which the map object belong.
        /// </summary>
        public virtual Guid LayerId
        {
            // Derived types override this to place themselves on another layer; LayerFallbackId
            // defaults to the same value.
            get { return DefaultMapLayers.DefaultId; }
        }

        /// <summary>
        /// Layer fall back to which the map object belong if current layer id not found.
        /// </summary>
        public virtual Guid LayerFallbackId
        {
            get { return LayerId; }
        }

        public double Longitude
        {
            get { return m_longitude; }
            set
            {
                if (Math.Abs(value - m_longitude) > DecimalDegreeTolerance)
                {
                    m_longitude = value;
                    Invalidate(MapObjectValidFlags.Position);
                }
            }
        }

        public Guid? Map
        {
            get { return m_map; }
            // Unlike the other setters, this raises no invalidation.
            internal set { m_map = value; }
        }

        public string Data
        {
            get { return m_data; }
            set
            {
                // Ordinal string comparison; any change, including to or from null, invalidates
                // the data.
                if (value != m_data)
                {
                    m_data = value;
                    Invalidate(MapObjectValidFlags.Data);
                }
            }
        }

        public IMapObjectProvider Owner { get; private set; }

        public double RelativeHeight
        {
            get { return m_relativeHeight; }
            set
            {
                // The same tolerance as for coordinates applies to relative size, so width and
                // height changes of 0.000001 or less are dropped.
                if (Math.Abs(value - m_relativeHeight) > DecimalDegreeTolerance)
                {
                    m_relativeHeight = value;
                    Invalidate(MapObjectValidFlags.Dimensions);
                }
            }
        }

        public double RelativeWidth
        {
            get { return m_relativeWidth; }
            set
            {
                if (Math.Abs(value - m_relativeWidth) > DecimalDegreeTolerance)
                {
                    m_relativeWidth = value;
                    Invalidate(MapObjectValidFlags.Dimensions);
                }
            }
        }

        public double Rotation
        {
            get { return m_rotation; }
            set
            {
                // Compared exactly, unlike position and size. A change invalidates both position
                // and dimensions.
                if (value != m_rotation)
                {
                    m_rotation = value;
                    Invalidate(MapObjectValidFlags.Position | MapObjectValidFlags.Dimensions);
                }
            }
        }

        /// <summary>
        /// Changing Scale sends no invalidation.
        /// </summary>
        public Point Scale { get; set; }
        public IWorkspace Workspace => m_workspace;

        public int ZIndex
        {
            get { return m_zindex; }
            set
            {
                // Z-order changes invalidate both position and dimensions, like Rotation.
                if (value != m_zindex)
                {
                    m_zindex = value;
                    Invalidate(MapObjectValidFlags.Position | MapObjectValidFlags.Dimensions);
                }
            }
        }

        /// <summary>
        /// Exposed for derived classes; Invalidate here does not consult it.
        /// </summary>
        protected bool IsUpdating { get; private set; }

        public IList<IStateColor> StateColors { get; set; }

        public bool IsStateVisible { get; set; }

        #endregion

        #region Constructors

        protected MapObject()
        {
            // A fresh id. SetInitialParameters or FillWithSerializedData can replace it for a
            // stored object.
            Id = Guid.NewGuid();
        }

        #endregion

        #region Methods

        public void Initialize(IWorkspace workspace, IMapObjectProvider owner)
        {
            // The workspace must be non-null because its Proxy is read next. Owner is assigned
            // last, and invalidations raised before that are dropped.
            m_workspace = workspace;
            Initialize(workspace.Proxy);
            Owner = owner;
        }

        public void Initialize(IDatastoreProxy proxy)
        {
            m_proxy = proxy;
        }

        public void BeginUpdate(bool isLocalUpdate)
        {
            // Calls do not nest: a second BeginUpdate overwrites the flag, and one EndUpdate
            // resets it to local.
            m_isLocalUpdate = isLocalUpdate;
            IsUpdating = true;
        }

        public void EndUpdate()
        {
            IsUpdating = false;
            m_isLocalUpdate = true;
        }

        public IMapObjectView CreateView(IMapContext context)
        {
            var view = CreateView();
            // Only MapItem views receive the context's map id; any other view is returned as
            // created.
            if (view is MapItem item)
                item.Map = context.MapId;

            return view;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        public virtual bool Equals(IMapObject other)
        {
            // Equality uses the id and geometry only; Data, File, Link and Map are not compared.
            // GetHashCode uses the id alone, so equal objects hash alike.
            if (other is null)
                return false;

            return Guid == other.Guid &&
                   Math.Abs(Latitude - other.Latitude) < DecimalDegreeTolerance &&
                   Math.Abs(Longitude - other.Longitude) < DecimalDegreeTolerance &&
                   Math.Abs(RelativeWidth - other.RelativeWidth) < DecimalDegreeTolerance &&
                   Math.Abs(RelativeHeight - other.RelativeHeight) < DecimalDegreeTolerance &&
                   Math.Abs(Rotation - other.Rotation) < DecimalDegreeTolerance &&
                   Scale == other.Scale &&
                   ZIndex == other.ZIndex;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public virtual bool IsValid()
        {
            // A missing or empty link counts as valid. Otherwise the linked entity must resolve
            // through the proxy.
            if (Link is { } id && id != Guid.Empty)
            {
                var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(id);
                if (entity is null)
                    return false;
            }
            return true;
        }

        public virtual void OnPrefetchCompleted()
        {
        }

        public virtual IEnumerable<Epsilon.Common.Interfaces.Pages.PrefetchQueryData> Prefetch()
        {
            // The default has nothing to prefetch and returns null rather than an empty sequence.
            return null;
        }

        public virtual bool Deserialize(Guid mapId, string xml)
        {
            var success = false;
            var type = GetType();
            // Returns false without parsing when the XML is null or empty, or when the concrete
            // type has no MapObjectAttribute.
            if (!string.IsNullOrEmpty(xml) && type.TryGetFirstAttribute<MapObjectAttribute>(out var mapObjectAttribute))
            {
                try
                {
                    if (!s_serializers.TryGetValue(mapObjectAttribute.Serializer, out var xmlSerializer))
                    {
                        xmlSerializer = new XmlSerializer(mapObjectAttribute.Serializer);
                        s_serializers.TryAdd(mapObjectAttribute.Serializer, xmlSerializer);
                    }

                    using (var reader = new StringReader(xml))
                    {
                        // Only a SerializedData result is applied. Any other result leaves the
                        // object untouched and returns false.
                        if (xmlSerializer.Deserialize(reader) is SerializedData data)
                        {
                            FillWithSerializedData(m_proxy, mapId, data);
                            success = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception from parsing or applying yields false. Properties assigned by
                    // FillWithSerializedData before the failure stay assigned.
                    success = false;
                }
            }
            return success;
        }

        public virtual string Serialize(Guid mapId)
        {
            var type = GetType();
            // Without a MapObjectAttribute, or on any exception, the result is string.Empty.
            if (type.TryGetFirstAttribute<MapObjectAttribute>(out var mapObjectAttribute))
            {
                try
                {
                    var writerSettings = new XmlWriterSettings();
                    writerSettings.OmitXmlDeclaration = true;
                    writerSettings.Indent = true;

                    var xmlNamespaces = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                    // adding xsi and xsd declarations to the root element.
                    xmlNamespaces.Add(string.Empty, string.Empty);

                    var xmlSerializer = new XmlSerializer(mapObjectAttribute.Serializer);

                    using (var writer = new StringWriter())
                    {
                        using (var xmlWriter = XmlWriter.Create(writer, writerSettings))
                        {
                            var data = GetSerializedData(m_proxy, mapId);
                            xmlSerializer.Serialize(xmlWriter, data, xmlNamespaces);

                            return writer.ToString();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return string.Empty;
        }

        public void SetInitialParameters(Guid uniqueId, Guid? mapId)
        {
            // Sets identity directly, so no MapUpdate is raised for either value.
            Id = uniqueId;
            Map = mapId;
        }

        /// <summary>
        /// Returns the short traceable format of the object.
        /// </summary>
        /// <returns>The short trace.</returns>
        public string GetDebugSummary()
        {
            // Entities are named only for a non-empty link; otherwise just the object id is shown.
            if (Link != null && Link != Guid.Empty)
                return string.Format("MapObject Id=[{0}] Entity=[{1}]", Id, EntityDebuggingUtils.GetDebugDisplayForEntity(Link.Value));

            return string.Format("MapObject Id=[{0}]", Id);
        }

        protected EntityType GetEntityType()
        {
            // Returns default(EntityType) when there is no proxy, no link, or no entity for the
            // link.
            var link = Link ?? Guid.Empty;

            if (m_proxy != null && link != Guid.Empty)
            {
                var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(link);
                if (entity is not null)
                    return entity.Type;
            }

            return default(EntityType);
        }

        protected virtual object GetSerializedData(IDatastoreProxy proxy, Guid mapId)
        {
            if (GetType().TryGetFirstAttribute<MapObjectAttribute>(out var mapObjectAttribute))
            {
                try
                {
                    // The serializer type needs a constructor accepting this object, as
                    // SerializedData(MapObject) does. If construction fails, null is returned.
                    return Activator.CreateInstance(mapObjectAttribute.Serializer, this);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        protected virtual void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            if (data is not null)
            {
                // Id is set first so the MapUpdates raised by the following setters carry the
                // restored id. Each later assignment goes through its setter, so only values that
                // differ beyond the tolerance trigger invalidation.
                Id = data.Id;
                Latitude = data.Latitude;
                Longitude = data.Longitude;
                RelativeHeight = data.Height;
                RelativeWidth = data.Width;
                Rotation = data.Rotation;
                Scale = data.Scale;
                ZIndex = data.ZIndex;

                // A null list stays null; elements that are not IStateColor are dropped.
                StateColors = data.StateColors?.OfType<IStateColor>().ToList();

                // Restores the colour from the int written by the constructor below through
                // ToArgb.
                Background = data.Background.FromArgb();

                IsStateVisible = data.IsStateVisible;
            }
        }

        /// <summary>
        /// Invalidates the specified portion of the MapObjectElement to force a refresh.
        /// </summary>
        protected void Invalidate(MapObjectValidFlags flags)
        {
            if (Owner is not null)
                Owner.Invalidate(new MapUpdate(Guid, flags, m_isLocalUpdate));
        }

        /// <summary>
        /// The XML shape of the fields common to all map objects; the serializer types named by
        /// MapObjectAttribute extend it. The parameterless constructor serves deserialization, and
        /// the MapObject constructor captures current state.
        /// </summary>
        public abstract class SerializedData : CompatibilityXmlSerializable
        {
            [XmlElement("Id")]
            public Guid Id { get; set; }

            [XmlElement("Height")]
            public double Height { get; set; }

            [XmlElement("Latitude")]
            public double Latitude { get; set; }

            [XmlElement("Longitude")]
            public double Longitude { get; set; }

            [XmlElement("Rotation")]
            public double Rotation { get; set; }

            [XmlElement("Scale")]
            public Point Scale { get; set; }

            [XmlElement("Width")]
            public double Width { get; set; }

            [XmlElement("ZIndex")]
            public int ZIndex { get; set; }

            [XmlElement("StateColors")]
            public List<StateColor> StateColors { get; set; }

            [XmlElement("Background")]
            public int Background { get; set; }

            [XmlElement("IsStateVisible")]
            public bool IsStateVisible { get; set; }

            protected SerializedData()
            {
            }

            protected SerializedData(MapObject mapObject)
            {
                Id = mapObject.Guid;
                Latitude = mapObject.Latitude;
                Longitude = mapObject.Longitude;
                Height = mapObject.RelativeHeight;
                Width = mapObject.RelativeWidth;
                Rotation = mapObject.Rotation;
                Scale = mapObject.Scale;
                ZIndex = mapObject.ZIndex;

                // Only entries that are StateColor instances are written; other IStateColor
                // implementations are left out.
                StateColors = mapObject.StateColors?.OfType<StateColor>().ToList();

                Background = mapObject.Background.ToArgb();

                IsStateVisible = mapObject.IsStateVisible;
            }
        }

        #endregion
    }
}
