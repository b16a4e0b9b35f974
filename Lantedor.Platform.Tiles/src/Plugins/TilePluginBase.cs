using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Tiles;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles.Plugins
{
    /// <summary>
    /// Base class for tile plugin.
    /// </summary>
    public class TilePluginBase : UserControl, IDisposable
    {
        /// <summary>
        /// Dependency property for <see cref="CurrentData" />.
        /// </summary>
        public static readonly DependencyProperty CurrentDataProperty =
            DependencyProperty.Register(nameof(CurrentData), typeof(ITileContent), typeof(TilePluginBase),
                                        new PropertyMetadata(null, OnPropertyCurrentDataChanged));

        /// <summary>
        /// Dependency property for <see cref="Data" />.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(ITileContentGroup), typeof(TilePluginBase),
                new PropertyMetadata(null, OnPropertyDataChanged));

        /// <summary>
        /// Dependency property for the when the state of the TilePlugin changes
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(ITileState), typeof(TilePluginBase),
                new PropertyMetadata(null, OnPropertyStateChanged));

        /// <summary>
        /// Dependency property for the TileContext of the TilePlugin
        /// </summary>
        public static readonly DependencyProperty TileContextProperty =
            DependencyProperty.Register("TileContext", typeof(ITileContext), typeof(TilePluginBase),
                new PropertyMetadata(null, OnPropertyTileContextChanged));

        /// <summary>
        /// Gets or sets the object in <see cref="Data" /> that is currently displayed.
        /// </summary>
        public ITileContent CurrentData
        {
            get
            {
                return (ITileContent)GetValue(CurrentDataProperty);
            }

            protected set
            {
                SetValue(CurrentDataProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a collection of <see cref="ITileContent" />.
        /// </summary>
        public ITileContentGroup Data
        {
            get
            {
                return (ITileContentGroup)GetValue(DataProperty);
            }

            protected set
            {
                SetValue(DataProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        public IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets or sets the state of the tile plugin.
        /// </summary>
        public ITileState State
        {
            get
            {
                return (ITileState)GetValue(StateProperty);
            }

            protected set
            {
                SetValue(StateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the tile context.
        /// </summary>
        public ITileContext TileContext
        {
            get
            {
                return (ITileContext)GetValue(TileContextProperty);
            }

            protected set
            {
                SetValue(TileContextProperty, value);
            }
        }

        /// <summary>
        /// Priority of the plugin.
        /// </summary>
        public virtual int Priority
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Indicates whether the plugin has contents to prepare.
        /// </summary>
        /// <param name="tileContents">Reference on the contents that need to be refreshed.</param>
        /// <returns>False by default.</returns>
        protected virtual bool CanPrepareContents(System.Collections.Generic.IList<ITileContent> tileContents)
        {
            return false;
        }

        /// <summary>
        /// Prepare contents.
        /// </summary>
        /// <param name="tileContents">Contents to prepare.</param>
        protected virtual void PrepareContents(System.Collections.Generic.IList<ITileContent> tileContents)
        {
        }

        /// <summary>
        /// Prepare done.
        /// </summary>
        protected void PrepareContentsDone()
        {
            // Does nothing when Data is null. Derived classes call this after their
            // PrepareContents work finishes.
            if (Data != null)
            {
                Data.PrepareDone();
            }
        }

        private void UpdateCurrentData()
        {
            if (Data != null)
            {
                CurrentData = Data.Current;
            }
            else
            {
                CurrentData = null;
            }
        }

        private static void OnPropertyCurrentDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as TilePluginBase;
            if (instance != null)
            {
                instance.OnCurrentDataChanged();
            }
        }

        private static void OnPropertyDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as TilePluginBase;
            if (instance != null)
            {
                // The old group is unsubscribed before the new one is subscribed, so a replaced
                // group no longer reaches this plugin. OnDataChanged runs last and sees the new
                // group.
                instance.UnsubscribeContent(e.OldValue as ITileContentGroup);
                instance.SubscribeContent(e.NewValue as ITileContentGroup);
                instance.OnDataChanged();
            }
        }
        private static void OnPropertyStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as TilePluginBase;
            instance?.OnStateChanged();
        }

        private static void OnPropertyTileContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var instance = d as TilePluginBase;
            if (instance != null)
            {
                // The old context is unhooked before the new one is hooked. On the first set the
                // old value is null, so overrides must accept null.
                instance.UnsubcribeTileContext(e.OldValue as ITileContext);
                instance.SubcribeTileContext(e.NewValue as ITileContext);
                instance.OnTileContextChanged();
            }
        }

        private void OnContentsGroupCanPrepareContents(object sender, PrepareContentEventArgs e)
        {
            // |= lets several subscribers share one event args. Any handler returning true wins,
            // and a false never clears an earlier true.
            e.CanPrepare |= CanPrepareContents(e.Contents);
        }

        private void OnContentsGroupPrepareContents(object sender, PrepareContentEventArgs e)
        {
            PrepareContents(e.Contents);
        }

        /// <summary>
        /// Subscribe to a content.
        /// </summary>
        /// <param name="content">Content.</param>
        private void SubscribeContent(ITileContentGroup content)
        {
            // A null group skips both subscriptions, since the `as` cast also yields null.
            if (content != null)
            {
                content.CanPrepareContents += OnContentsGroupCanPrepareContents;
                content.PrepareContents += OnContentsGroupPrepareContents;
            }

            var sourceContent = content as ISourceContent;
            if (sourceContent != null)
            {
                sourceContent.SourceContentChanged += OnSourceContentChanged;
            }
        }

        /// <summary>
        /// Unsubscribe to a content.
        /// </summary>
        /// <param name="content">Content.</param>
        private void UnsubscribeContent(ITileContentGroup content)
        {
            if (content != null)
            {
                content.CanPrepareContents -= OnContentsGroupCanPrepareContents;
                content.PrepareContents -= OnContentsGroupPrepareContents;
            }

            var sourceContent = content as ISourceContent;
            if (sourceContent != null)
            {
                sourceContent.SourceContentChanged -= OnSourceContentChanged;
            }
        }

        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff += OnProxyLoggedOff;
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff -= OnProxyLoggedOff;
            }
        }

        /// <summary>
        /// Override to do some stuff when the tile context is set.
        /// </summary>
        /// <param name="tileContext">New tile context.</param>
        protected virtual void SubcribeTileContext(ITileContext tileContext)
        {
        }

        /// <summary>
        /// Override to do some stuff when the tile context is unset.
        /// </summary>
        /// <param name="tileContext">Old tile context.</param>
        protected virtual void UnsubcribeTileContext(ITileContext tileContext)
        {
        }

        /// <summary>
        /// The object in <see cref="Data" /> that is displayed has changed.
        /// </summary>
        protected virtual void OnCurrentDataChanged()
        {
        }

        /// <summary>
        /// The <see cref="Data" /> has changed.
        /// </summary>
        protected virtual void OnDataChanged()
        {
            // Overrides that skip this base call leave CurrentData unsynced with Data.Current.
            UpdateCurrentData();
        }

        private void OnSourceContentChanged(object sender, EventArgs e)
        {
            OnSourceContentChanged();
        }

        /// <summary>
        /// Called when state has changed
        /// </summary>
        protected virtual void OnStateChanged()
        {
        }

        /// <summary>
        /// Called when the source content has changed.
        /// </summary>
        protected virtual void OnSourceContentChanged()
        {
        }

        /// <summary>
        /// Called when <see cref="TileContext" /> has changed.
        /// </summary>
        protected virtual void OnTileContextChanged()
        {
        }

        /// <summary>
        /// Proxy has logged off.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameter.</param>
        protected virtual void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            if (Data != null)
            {
                // Example: a group holding only two video files is kept. A camera plus a video
                // file is dropped. An empty group is kept, because Any returns false. In offline
                // mode nothing is dropped. Contents must be non-null here, because Any throws on a
                // null source.
                if (Data.Contents.Any(c => !(c is IVideoFileContent))
                    && !Workspace.IsOfflineMode)
                {
                    // Setting Data to null unhooks the group through OnPropertyDataChanged and,
                    // through OnDataChanged, sets CurrentData to null.
                    Data = null;
                }
            }
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">True to dispose managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribing happens only on explicit disposal. The finalizer path does nothing.
            if (disposing)
            {
                UnsubscribeProxy();
                UnsubscribeContent(Data);
            }
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        public virtual void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            if (workspace == null)
            {
                // A null workspace is rejected before any state is set.
                throw new ArgumentNullException();
            }

            // The explicit cast throws if the workspace does not implement this IWorkspace
            // interface.
            Workspace = (IWorkspace)workspace;

            // Proxy comes from the workspace, and LoggedOff is subscribed only when it is
            // non-null. Workspace is therefore always set before OnProxyLoggedOff can run.
            Proxy = Workspace.Proxy;
            SubscribeProxy();
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This stops the finalizer from running Dispose(false) after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~TilePluginBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Draw to image.
        /// </summary>
        /// <param name="dc">Drawing context.</param>
        /// <param name="size">Size.</param>
        public virtual void DrawToImage(DrawingContext dc, Size size)
        {
        }

        /// <summary>
        /// Called before an update.
        /// </summary>
        public virtual void PreUpdate()
        {
        }

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="context">Context to use for the update.</param>
        public virtual void Update(ITilePluginContext context)
        {
            // context must be non-null. TileContext is set first so its hooks fire before the
            // content changes.
            TileContext = context.TileContext;
            Data = context.ContentGroup;
            // Data is assigned before CurrentData, so the Data.Current value that OnDataChanged
            // writes is then overwritten by context.Content.
            CurrentData = context.Content;
            State = context.State;
        }
    }
}
