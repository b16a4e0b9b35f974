namespace Lantedor.Synergis.Tiles.Contents
{
    using Lantedor.Epsilon.Common.Interfaces.Serialization;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.Contents;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.Serialization;
    using Lantedor.Synergis.Common.Interfaces.Serialization.DragDrop;
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using System;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines a web content to display on tiles.
    /// </summary>
    [SerializationServiceSurrogate(typeof(WebContentSerializationData))]
    public class WebContent : TileContent, IWebContent
    {
        #region Public Events

        /// <inheritdoc />
        public event EventHandler CanGoBackwardChanged;

        /// <inheritdoc />
        public event EventHandler CanGoForwardChanged;

        /// <inheritdoc />
        public event EventHandler EntityChanged;

        /// <inheritdoc />
        public event EventHandler GoBackwardRequested;

        /// <inheritdoc />
        public event EventHandler GoForwardRequested;

        /// <inheritdoc />
        public event EventHandler HomeRequested;

        /// <inheritdoc />
        public event EventHandler RefreshRequested;

        #endregion Public Events

        #region Public Fields

        /// <summary>
        /// Caches the backward direction property.
        /// </summary>
        public static readonly DependencyProperty CanGoBackwardProperty =
            DependencyProperty.Register("CanGoBackward", typeof(bool), typeof(WebContent),
                new PropertyMetadata(false, OnPropertyCanGoBackwardChanged));

        /// <summary>
        /// Caches the forward direction property.
        /// </summary>
        public static readonly DependencyProperty CanGoForwardProperty =
            DependencyProperty.Register("CanGoForward", typeof(bool), typeof(WebContent),
                new PropertyMetadata(false, OnPropertyCanGoForwardChanged));

        #endregion Public Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance can go backward.
        /// </summary>
        public bool CanGoBackward
        {
            // The default is false until the hosting view reports its navigation state.
            get { return (bool)GetValue(CanGoBackwardProperty); }
            set { SetValue(CanGoBackwardProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can go forward.
        /// </summary>
        public bool CanGoForward
        {
            get { return (bool)GetValue(CanGoForwardProperty); }
            set { SetValue(CanGoForwardProperty, value); }
        }

        /// <inheritdoc />
        public Guid EntityGuid
        {
            // The entity identity is the same value as Map.
            get { return Map; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Url" /> is initialized or not.
        /// </summary>
        public bool HasUrl
        {
            // Both a null Url and an empty Url count as having no address.
            get { return !string.IsNullOrEmpty(Url); }
        }

        /// <inheritdoc />
        public override bool IsSerializable
        {
            get { return true; }
        }

        /// <inheritdoc />
        public Guid Map
        {
            // Map is stored under the field name "TilePluginGuid", which DetermineTitle also
            // reads. Both places must be renamed together. An unset field reads as Guid.Empty,
            // which the rest of the class treats as "no entity".
            get { return GetValueOrDefault<Guid>("TilePluginGuid"); }
            protected set { EnsureFieldValue("TilePluginGuid", value); }
        }

        /// <inheritdoc />
        public string Url
        {
            get { return GetValueOrDefault<string>("Url"); }
            set { EnsureFieldValue("Url", value); }
        }

        #endregion Public Properties

        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WebContent"/> class.
        /// </summary>
        protected WebContent()
        {
        }

        #endregion Protected Constructors

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WebContent" /> class.
        /// </summary>
        /// <param name="map">The map.</param>
        public WebContent(Guid map)
        {
            // Only Map is set here. Url stays unset until Initialize finds the entity.
            Map = map;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebContent" /> class.
        /// </summary>
        /// <param name="url">The URL.</param>
        public WebContent(string url)
        {
            // Only Url is set here. Map stays Guid.Empty, so the title comes from the address and
            // the image is null.
            Url = url;
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// WPF calls this only when the stored value actually changes, so CanGoBackwardChanged is
        /// not raised for repeated sets of the same value.
        /// </summary>
        private static void OnPropertyCanGoBackwardChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebContent webContent = d as WebContent;
            if (webContent != null)
                webContent.OnCanGoBackwardChanged();
        }

        /// <summary>
        /// WPF calls this only on a real value change, so CanGoForwardChanged is not raised for
        /// repeated sets of the same value.
        /// </summary>
        private static void OnPropertyCanGoForwardChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebContent webContent = d as WebContent;
            if (webContent != null)
                webContent.OnCanGoForwardChanged();
        }

        /// <summary>
        /// Called when <see cref="CanGoBackward"/> changes.
        /// </summary>
        protected void OnCanGoBackwardChanged()
        {
            if (CanGoBackwardChanged != null)
                CanGoBackwardChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when <see cref="CanGoForward"/> changes.
        /// </summary>
        protected void OnCanGoForwardChanged()
        {
            if (CanGoForwardChanged != null)
                CanGoForwardChanged(this, EventArgs.Empty);
        }

        private void OnEntityChanged()
        {
            EntityChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion Private Methods

        #region Public Methods

        /// <inheritdoc />
        public override object DeserializeSurrogate(IWorkspace workspace, object obj)
        {
            // A non-matching or null surrogate still goes to the base, and this instance is
            // returned in every case.
            ApplySerializationData(obj as WebContentSerializationData);

            return this;
        }

        /// <inheritdoc />
        public void GoBackward()
        {
            // This only raises a request and does not navigate. With no subscriber, the call does
            // nothing.
            if (GoBackwardRequested != null)
                GoBackwardRequested(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public void GoForward()
        {
            if (GoForwardRequested != null)
                GoForwardRequested(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public void Home()
        {
            if (HomeRequested != null)
                HomeRequested(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public void Refresh()
        {
            if (RefreshRequested != null)
                RefreshRequested(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public override object SerializeDragDropSurrogate()
        {
            WebContentSerializationDragDropData dragDropData = new WebContentSerializationDragDropData();

            FillDragDropSerializationData(dragDropData);

            return dragDropData;
        }

        /// <inheritdoc />
        public override object SerializeSurrogate()
        {
            WebContentSerializationData data = new WebContentSerializationData();

            FillSerializationData(data);

            return data;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <inheritdoc />
        protected override void ApplyDragDropSerializationData(IWorkspace workspace, ContentSerializationDragDropData data)
        {
            // The base state is applied first. Drag-drop data of another type leaves Map and Url
            // unchanged.
            base.ApplyDragDropSerializationData(workspace, data);

            var webContentData = data as WebContentSerializationDragDropData;

            if (webContentData != null)
            {
                Map = webContentData.Map;
                Url = webContentData.Url;
            }
        }

        /// <inheritdoc />
        protected override void ApplySerializationData(ContentSerializationData data)
        {
            // The base state is applied first. If data is not web-content data, only that base
            // state is restored and Map and Url keep their current values.
            base.ApplySerializationData(data);

            var webContentData = data as WebContentSerializationData;

            if (webContentData != null)
            {
                Map = webContentData.Map;
                Url = webContentData.Url;
            }
        }

        /// <summary>
        /// Determines the image from the field value.
        /// </summary>
        protected override void DetermineImage()
        {
            // Without a proxy or an entity, the image is cleared to null rather than keeping a
            // previous one.
            if (Proxy != null && Map != Guid.Empty)
            {
                ImageSource = EntityImage.GetSmallImage(Proxy, Map);
            }
            else
            {
                ImageSource = null;
            }
        }

        /// <summary>
        /// Determines the title from the field value.
        /// </summary>
        protected override void DetermineTitle()
        {
            // Runs only while the title is null or empty, so a title that has already been set is
            // never overwritten.
            if (string.IsNullOrEmpty(Title))
            {
                // A direct address with no entity uses the address itself as the title. Any Map,
                // even alongside a Url, takes the generic title from the "TilePluginGuid" field
                // instead.
                if (HasUrl && Map == Guid.Empty)
                {
                    Title = Url;
                }
                else
                {
                    ExtractGenericTitle("TilePluginGuid");
                }
            }
        }

        /// <inheritdoc />
        protected override void FillDragDropSerializationData(ContentSerializationDragDropData data)
        {
            base.FillDragDropSerializationData(data);

            var webContentData = data as WebContentSerializationDragDropData;

            if (webContentData != null)
            {
                // The drag-drop form writes Map and Url as XML attributes named "Map" and "Url".
                // Renaming them would stop earlier drag-drop payloads from reading back.
                webContentData.Map = Map;
                webContentData.Url = Url;
            }
        }

        /// <inheritdoc />
        protected override void FillSerializationData(ContentSerializationData data)
        {
            base.FillSerializationData(data);

            var webContentData = data as WebContentSerializationData;

            if (webContentData != null)
            {
                // The saved form uses data members named "Map" and "Url" under the "WebContent"
                // contract. Renaming either would lose these values from saved workspaces.
                webContentData.Map = Map;
                webContentData.Url = Url;
            }
        }

        /// <inheritdoc />
        protected override void Initialize()
        {
            // Runs the base initialization before reading Proxy and Map for the entity lookup.
            base.Initialize();

            // Url is taken from the tile-plugin entity whenever the lookup finds one, so a stored
            // or constructed Url is replaced by the entity's current address. If no entity is
            // found, the existing Url is kept. Proxy is read here without a null check, unlike
            // DetermineImage.
            var tileContents = Proxy.EntityManager.GetEntity<IBOTilePlugin>(Map);
            if (tileContents != null)
            {
                Url = tileContents.Url;
            }
        }

        #endregion Protected Methods

        #region Protected Classes

        /// <summary>
        /// Defines the data used to serialize and unserialize a web content.
        /// </summary>
        [SerializationDragDropServiceSurrogate(typeof(WebContent))]
        [XmlType("WebContent")]
        public class WebContentSerializationDragDropData : ContentSerializationDragDropData
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the map.
            /// </summary>
            [XmlAttribute("Map")]
            public Guid Map { get; set; }

            /// <summary>
            /// Gets or sets the URL of the page.
            /// </summary>
            [XmlAttribute("Url")]
            public string Url { get; set; }

            #endregion Public Properties
        }

        /// <summary>
        /// Defines the data used to serialize and unserialize a web content.
        /// </summary>
        [DataContract(Name = "WebContent", Namespace = "Lantedor.Synergis.Tiles.Contents")]
        [SerializationServiceSurrogate(typeof(WebContent))]
        protected class WebContentSerializationData : TileContentSerializationData
        {
            #region Public Properties

            /// <summary>
            /// Gets or sets the map.
            /// </summary>
            [DataMember(Name = "Map")]
            public Guid Map { get; set; }

            /// <summary>
            /// Gets or sets the URL of the page.
            /// </summary>
            [DataMember(Name = "Url")]
            public string Url { get; set; }

            #endregion Public Properties
        }

        #endregion Protected Classes
    }
}
