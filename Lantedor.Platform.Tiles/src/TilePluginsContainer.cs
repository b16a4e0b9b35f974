/*
 * A WPF user control that hosts tile plug-ins. Setting Layout binds SelectedContent and
 * SelectedState one-way to the matching properties of that layout, and changes to either property
 * reach virtual hooks for subclasses. Initialize takes the workspace and its proxy and throws on
 * null. Content groups registered through SubscribeContent call ApplyContent on each change.
 * ApplyContent builds a TilePluginContext from the layout, the state, the chosen content and the
 * shared m_tileContext, then passes it to an overload that does nothing here. Dispose only marks
 * the instance as disposed.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Platform.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>
    /// Class which can host tiles
    /// </summary>
    public class TilePluginsContainer : UserControl, IDisposable
    {
        #region Dependency Properties
        /// <summary>
        /// Layout property
        /// </summary>
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register("Layout", typeof(ITileLayout), typeof(TilePluginsContainer), new PropertyMetadata(null, OnPropertyLayoutChanged));

        /// <summary>
        /// The selected content dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedContentProperty =
            DependencyProperty.Register("SelectedContent", typeof(ITileContentGroup), typeof(TilePluginsContainer), new PropertyMetadata(null, OnPropertySelectedContentChanged));

        /// <summary>
        /// The selected state dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedStateProperty =
            DependencyProperty.Register("SelectedState", typeof(ITileState), typeof(TilePluginsContainer), new PropertyMetadata(null, OnPropertySelectedStateChanged));

        #endregion

        #region Properties
        /// <summary>
        /// The layout that will be bound to this plug-in's data context.
        /// </summary>
        public ITileLayout Layout
        {
            get
            {
                return (ITileLayout)GetValue(LayoutProperty);
            }
            set
            {
                SetValue(LayoutProperty, value);
            }
        }

        /// <summary>
        /// There is no CLR setter. The value comes from the one-way binding that
        /// BindSelectedContent creates whenever Layout changes.
        /// </summary>
        public ITileContentGroup SelectedContent
        {
            get
            {
                return (ITileContentGroup)GetValue(SelectedContentProperty);
            }
        }

        /// <summary>
        /// There is no CLR setter. The value comes from the binding that BindSelectedState creates
        /// against the current Layout.
        /// </summary>
        public ITileState SelectedState
        {
            get
            {
                return (ITileState)GetValue(SelectedStateProperty);
            }
        }

        /// <summary>
        /// Gets access to the synergis proxy to make new requests
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets access to the synergis workspace
        /// </summary>
        public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        #region Interface IDisposable

        /// <summary>
        /// Set to true on the first Dispose(true) call. The finalizer path never sets it.
        /// </summary>
        internal bool IsDisposed { get; private set; }
        #endregion Interface IDisposable

        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize plugin instance
        /// </summary>
        /// <param name="workspace">Workspace object this plugin instance will be part of.</param>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // The as cast yields null when the workspace does not implement the Epsilon interface.
            // The overload below then throws ArgumentNullException instead of an invalid-cast
            // error.
            Initialize(workspace as Epsilon.Common.Interfaces.Workspace.IWorkspace);
        }

        /// <summary>
        /// Initialize plugin instance
        /// </summary>
        /// <param name="workspace">Workspace object this plugin instance will be part of.</param>
        public virtual void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            if (workspace == null)
                throw new ArgumentNullException();

            Workspace = workspace;
            // Both Workspace and Proxy stay null until this runs, so code that reads Proxy needs
            // Initialize to come first.
            Proxy = workspace.Proxy;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Each of the three handlers calls ApplyContent. Calling this twice on the same group
        /// attaches the handlers twice, so ApplyContent then runs twice per event. Pair every call
        /// with UnsubscribeContent on the same group, because the group's events keep references to
        /// this control.
        /// </summary>
        protected void SubscribeContent(ITileContentGroup content)
        {
            if (content != null)
            {
                content.CurrentChanged += OnContentGroupCurrentChanged;
                content.CurrentOverrideChanged += OnContentGroupCurrentOverrideChanged;
            }

            // The pattern match fails for null, so null content is ignored here as well.
            if (content is ISourceContent sourceContent) sourceContent.SourceContentChanged += OnSourceContentChanged;
        }

        protected void UnsubscribeContent(ITileContentGroup content)
        {
            if (content != null)
            {
                content.CurrentChanged -= OnContentGroupCurrentChanged;
                content.CurrentOverrideChanged -= OnContentGroupCurrentOverrideChanged;
            }

            if (content is ISourceContent sourceContent) sourceContent.SourceContentChanged -= OnSourceContentChanged;
        }


        protected virtual void ApplyContent()
        {
            var content = SelectedContent;

            // A selected state wins even when its Content is null. For example, with
            // SelectedContent A and a state whose Content is B, the context gets B; with no state
            // it gets A.
            if (SelectedState != null)
                content = SelectedState.Content;

            // A new context is built on every call, but each one shares the same m_tileContext
            // instance.
            var pluginContext = new TilePluginContext(Layout, SelectedState, content, m_tileContext);

            ApplyContent(pluginContext);
        }

        /// <summary>
        /// This base version does nothing. Subclasses override it to act on the assembled context.
        /// </summary>
        protected virtual void ApplyContent(ITilePluginContext context)
        {
        }

        protected virtual BindingExpressionBase BindSelectedContent()
        {
            var binding = new Binding();
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath(TileLayout.SelectedContentProperty);
            // The source is the Layout value at the moment of the call, so the binding follows a
            // new layout only when OnLayoutChanged runs again.
            binding.Source = Layout;
            // SetBinding replaces any earlier binding on the property, so repeated layout changes
            // do not stack bindings.
            return SetBinding(SelectedContentProperty, binding);
        }

        protected virtual BindingExpressionBase BindSelectedState()
        {
            var binding = new Binding();
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath(TileLayout.SelectedStateProperty);
            binding.Source = Layout;
            return SetBinding(SelectedStateProperty, binding);
        }

        /// <summary>
        /// This runs on every change of Layout, including a change to null, and binds both
        /// properties again.
        /// </summary>
        protected virtual void OnLayoutChanged()
        {
            BindSelectedContent();
            BindSelectedState();
        }

        /// <summary>
        /// An override receives both groups, which suits calling UnsubscribeContent on the old
        /// group and SubscribeContent on the new one. The base version discards them and calls the
        /// parameterless hook.
        /// </summary>
        protected virtual void OnSelectedContentChanged(ITileContentGroup oldValue, ITileContentGroup newValue)
        {
            OnSelectedContentChanged();
        }

        protected virtual void OnSelectedContentChanged()
        {
        }

        protected virtual void OnSelectedStateChanged()
        {
        }

        private static void OnPropertyLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Dependency property callbacks are static, so this casts back to the instance before
            // forwarding.
            if (d is TilePluginsContainer plugin)
                plugin.OnLayoutChanged();
        }

        private static void OnPropertySelectedContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The as casts turn any value that is not a content group into null.
            if (d is TilePluginsContainer plugin)
                plugin.OnSelectedContentChanged(e.OldValue as ITileContentGroup, e.NewValue as ITileContentGroup);
        }

        private static void OnPropertySelectedStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TilePluginsContainer plugin)
                plugin.OnSelectedStateChanged();
        }

        /// <summary>
        /// This handler and the two below all recompute content the same way, whichever event
        /// fired.
        /// </summary>
        private void OnContentGroupCurrentChanged(object sender, EventArgs e)
        {
            ApplyContent();
        }

        private void OnContentGroupCurrentOverrideChanged(object sender, EventArgs e)
        {
            ApplyContent();
        }

        private void OnSourceContentChanged(object sender, EventArgs e)
        {
            ApplyContent();
        }
        #endregion Protected Methods

        #region Private Methods

        #region Interface IDisposable

        /// <summary>
        /// A Dispose method releases only the resources that it holds. The object's references to other objects are released by the garbage collector during a subsequent collection.
        /// </summary>
        /// <param name="disposing">indicates if it s really disposing or not.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path flips the flag, and it does so once. Later calls change
            // nothing.
            if (disposing && !IsDisposed)
            {
                IsDisposed = true;
            }
        }

        #endregion Interface IDisposable

        #endregion Private Methods

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Finalizer that will dispose items if they are not yet disposed.
        /// </summary>
        ~TilePluginsContainer()
        {
            // Passing false skips the branch in Dispose(bool), so finalization leaves IsDisposed
            // unchanged.
            Dispose(false);
        }


        #endregion IDisposable

        #region Fields

        /// <summary>
        /// One TileContext per container. It is created with the instance and handed to every
        /// TilePluginContext that ApplyContent builds.
        /// </summary>
        protected readonly TileContext m_tileContext = new TileContext();

        #endregion Fields
    }
}
