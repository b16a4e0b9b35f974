/*
 * Represents a tile content that is bound to a tile plugin entity. The plugin's Guid serves as the
 * content's entity Guid, as the "TilePluginGuid" field and as the serialized Map value. Initialize
 * looks up the plugin entity through the proxy to fill Context and ContextId, and OverrideCommands
 * compares ContextId with a fixed Guid. Full serialization goes through the nested
 * MapContentSerializationData: FillSerializationData writes the Guid and the map bytes, and a
 * SerializeMapData handler may supply fresher bytes. ApplySerializationData reads them back and
 * hands a copy of the bytes to DeserializeMapData handlers. Drag and drop carries only the plugin
 * Guid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Contents;
using static Lantedor.Synergis.Common.Interfaces.Contents.Content;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Remoting;
using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Workspace.Commands;

namespace Lantedor.Synergis.Tiles.Contents
{
    using PrefetchQueryData = Lantedor.Synergis.Common.Interfaces.Contents.PrefetchQueryData;
    /// <summary>
    /// The attribute names the nested MapContentSerializationData as this type's surrogate, and
    /// that nested class names MapContent back, linking the pair in both directions.
    /// </summary>
    [SerializationServiceSurrogate(typeof(MapContent.MapContentSerializationData))]
    public class MapContent : EntityContent, ITilePluginContent, IRemotable, ICommandThunk
    {
        #region Constructors

        /// <summary>
        /// Going through the TilePlugin setter stores the Guid both as the entity Guid and as the
        /// TilePluginGuid field.
        /// </summary>
        public MapContent(Guid tilePlugin)
            : base()
        {
            TilePlugin = tilePlugin;
        }

        /// <summary>
        /// Constructor used by the Deserialize methods.
        /// </summary>
        protected MapContent()
            : base()
        {
        }

        /// <summary>
        /// An explicit tilePlugin takes precedence; when it is null, the Guid is read from the
        /// collection's TilePluginGuid field, and GetValueOrDefault supplies the default if that
        /// field is absent.
        /// </summary>
        internal MapContent(FieldsCollection data, Guid? tilePlugin = null)
            : base(data)
        {
            if (tilePlugin != null)
            {
                TilePlugin = (Guid)tilePlugin;
            }
            else
            {
                TilePlugin = data.GetValueOrDefault<Guid>("TilePluginGuid");
            }
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The tile plugin beign used.
        /// </summary>
        public Guid TilePlugin
        {
            // TilePlugin has no storage of its own; it reads and writes the base EntityGuid, so
            // TilePlugin, Map and EntityGuid are one value.
            get => EntityGuid;
            protected set
            {
                // Both stores are updated together so EntityGuid and the TilePluginGuid field
                // never differ; DetermineTitle reads that field.
                EntityGuid = value;
                EnsureFieldValue("TilePluginGuid", value);
            }
        }

        /// <summary>
        /// Contains the context for this map.
        /// </summary>
        public string Context { get; private set; }

        /// <summary>
        /// Contains the context id for this map.
        /// </summary>
        public Guid ContextId { get; private set; }

        /// <summary>
        /// The Guid of the Map Plugin used to render the map.
        /// </summary>
        public Guid Map
        {
            // Map is only an alias: setting it runs the TilePlugin setter, with the same field
            // update.
            get => TilePlugin;
            protected set => TilePlugin = value;
        }

        /// <summary>
        /// The byte[] of the Map Plugin data.
        /// </summary>
        public byte[] MapData { get; set; }

        /// <summary>
        /// ContextId defaults to Guid.Empty, so this stays false until Initialize has found the
        /// plugin entity and copied a ContextId equal to the fixed Guid.
        /// </summary>
        public bool OverrideCommands
        {
            get
            {
                return (ContextId == new Guid("{E3A660DD-CAEF-426F-8B98-692F1F94BBF2}"));
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The null-conditional chain turns a missing proxy, entity manager or plugin entity into a
        /// null plugin, in which case Context and ContextId keep their previous values.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Look for the context
            var plugin = Proxy?.EntityManager?.GetEntity<IBOTilePlugin>(TilePlugin);
            if (plugin != null)
            {
                ContextId = plugin.ContextId;
                Context = plugin.Context;
            }
        }

        /// <summary>
        /// The same instance is returned after applying; a surrogate of another type reaches
        /// ApplySerializationData as null through the as-cast.
        /// </summary>
        public override object DeserializeSurrogate(IWorkspace workspace, Object obj)
        {
            ApplySerializationData(obj as MapContentSerializationData);
            return this;
        }

        /// <summary>
        /// Adds one request for the plugin entity, asking for its prefetch data and entity type, to
        /// the list the base builds.
        /// </summary>
        public override ICollection<PrefetchQueryData> Prefetch()
        {
            var prefetchRequests = base.Prefetch();
            prefetchRequests.Add(new PrefetchQueryData(TilePlugin, ValidFlags.PrefetchData | ValidFlags.EntityType));
            return prefetchRequests;
        }

        /// <summary>
        /// Drag and drop uses the smaller TilePluginContentSerializationDragDropData, which adds
        /// only the plugin Guid to the base data and carries no MapData.
        /// </summary>
        public override object SerializeDragDropSurrogate()
        {
            var data = new TilePluginContentSerializationDragDropData();
            FillDragDropSerializationData(data);
            return data;
        }

        public override object SerializeSurrogate()
        {
            var data = new MapContentSerializationData();
            FillSerializationData(data);
            return data;
        }

        #endregion Public Methods

        #region ITilePluginContent Members

        /// <summary>
        /// Raised from ApplySerializationData with a copy of the restored map bytes.
        /// </summary>
        public event EventHandler<DeserializeMapDataEventArgs> DeserializeMapData;

        /// <summary>
        /// Raised from FillSerializationData; the handler fills Data on the arguments, and a copy
        /// of that array replaces MapData in the surrogate.
        /// </summary>
        public event EventHandler<SerializeMapDataEventArgs> SerializeMapData;

        #endregion ITilePluginContent Members

        #region Protected Properties

        /// <summary>
        /// Gets a value indicating whether this content is online content.
		/// </summary>
        public override bool IsOnlineContent
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether instances of this content type are serializable
        /// by the Epsilon Serialization Service.
		/// </summary>
        public override bool IsSerializable
        {
            get { return true; }
        }

        #endregion Protected Properties

        #region Protected Methods

        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            base.ApplyDragDropSerializationData(workspace, data);

            // Drag-and-drop data of any other type gets only the base handling.
            if (data is TilePluginContentSerializationDragDropData dragDropData)
            {
                TilePlugin = dragDropData.TilePlugin;
            }
        }

        /// <summary>
        /// Allows the descendant classes to read their serialization data.
        /// </summary>
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            base.ApplySerializationData(data);

            // The Guid and bytes are restored before the event, so a DeserializeMapData handler
            // already sees the new TilePlugin and MapData.
            if (data is MapContentSerializationData mapContentData)
            {
                TilePlugin = mapContentData.Map;
                MapData = mapContentData.MapData;
                if (DeserializeMapData != null)
                {
                    try
                    {
                        // Handlers get a copy, so changes they make to the array never reach
                        // MapData; when MapData is null, null is passed. For example, a 4-byte
                        // MapData yields a separate 4-byte array.
                        byte[] contentData = null;
                        if (MapData != null)
                        {
                            var len = MapData.Length;
                            contentData = new byte[len];
                            Array.Copy(MapData, contentData, len);
                        }
                        var e = new DeserializeMapDataEventArgs(contentData);
                        DeserializeMapData(this, e);
                    }
                    catch (Exception ex)
                    {
                        // An exception from a handler also stops any later handlers of the
                        // multicast event; it is traced when a workspace exists, and the restored
                        // Map and MapData stay applied.
                        Workspace?.Services.Get<IDiagnosticService>()?.Trace("Error while deserializing the tile plugin data", ex);
                    }
                }
            }
        }

        /// <summary>
        /// MapData is assigned by reference, so the clone and the original share one byte array.
        /// </summary>
        protected override void CloneCore(IContent clone)
        {
            base.CloneCore(clone);
            if (clone is MapContent content)
            {
                content.Context = Context;
                content.ContextId = ContextId;
                // The setter also updates the clone's entity Guid and TilePluginGuid field.
                content.TilePlugin = TilePlugin;
                content.MapData = MapData;
            }
        }

        protected override void DetermineTitle()
        {
            // The title comes from the same TilePluginGuid field that the TilePlugin setter keeps
            // current.
            ExtractGenericTitle("TilePluginGuid");
        }

        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);
            if (data is TilePluginContentSerializationDragDropData dragDropData)
            {
                dragDropData.TilePlugin = TilePlugin;
            }
        }

        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);
            if (data is MapContentSerializationData mapContentData)
            {
                // The stored bytes are written first and remain in the surrogate when no handler
                // is attached or the handler fails.
                mapContentData.Map = TilePlugin;
                mapContentData.MapData = MapData;

                if (SerializeMapData != null)
                {
                    try
                    {
                        var serializeMapDataArgs = new SerializeMapDataEventArgs();
                        SerializeMapData(this, serializeMapDataArgs);
                        // If the handler leaves Data null, reading Length throws and the catch
                        // leaves the stored MapData in place; a 3-byte Data gives a new 3-byte
                        // array in the surrogate.
                        var len = serializeMapDataArgs.Data.Length;
                        mapContentData.MapData = new byte[len];
                        Array.Copy(serializeMapDataArgs.Data, mapContentData.MapData, len);
                    }
                    catch (Exception ex)
                    {
                        Workspace?.Services.Get<IDiagnosticService>()?.Trace("Error while serializing the tile plugin data", ex);
                    }
                }
            }
        }

        #endregion Protected Methods

        #region Data Sructures

        /// <summary>
        /// Drag and drop serialization data of a tile plugin content.
        /// </summary>
        [XmlType("TilePlugin")]
        [SerializationDragDropServiceSurrogate(typeof(MapContent))]
        public class TilePluginContentSerializationDragDropData : ContentSerializationDragDropData
        {
            #region Public Properties

            /// <summary>
            /// Written as an XML attribute named TilePlugin on the element whose name comes from
            /// the class's XmlType; SerializationDragDropService keys this surrogate by that
            /// XmlType name.
            /// </summary>
            [XmlAttribute("TilePlugin")]
            public Guid TilePlugin { get; set; }

            #endregion Public Properties
        }

        /// <summary>
        /// Data-contract surrogate for full serialization; it extends the tile content data with
        /// the plugin Guid under Map and the raw map bytes under MapData.
        /// </summary>
        [DataContract(Name = "MapContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(MapContent))]
        protected class MapContentSerializationData : TileContentSerializationData
        {
            #region Public Properties

            [DataMember(Name = "Map")]
            public Guid Map { get; set; }

            [DataMember(Name = "MapData")]
            public byte[] MapData { get; set; }

            #endregion Public Properties
        }

        #endregion Data Sructures
    }
}
