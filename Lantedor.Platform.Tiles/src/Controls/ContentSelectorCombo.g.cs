#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;
using EntityInvalidatedEventArgs = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs;
using SmallImage = Lantedor.Sentinel.Common.Enumerations.Images.SmallImage;

namespace Lantedor.Synergis.Tiles.Controls {
    /// <summary>
    /// ContentSelectorCombo
    /// </summary>
    public class ContentSelectorCombo : System.Windows.Controls.ComboBox, System.IDisposable, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        public static readonly DependencyProperty AllowUnpackProperty = DependencyProperty.Register("AllowUnpack", typeof(bool), typeof(ContentSelectorCombo), new PropertyMetadata(true, OnPropertyAllowUnpackChanged));
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(ITileContentGroup), typeof(ContentSelectorCombo), new PropertyMetadata(null, OnPropertyContentChanged));
        public static readonly DependencyProperty CurrentContentProperty = DependencyProperty.Register("CurrentContent", typeof(ITileContent), typeof(ContentSelectorCombo), new PropertyMetadata(null, OnPropertyCurrentContentChanged));
        public static readonly DependencyProperty IsContentCyclingProperty = DependencyProperty.Register("IsContentCycling", typeof(bool), typeof(ContentSelectorCombo), new PropertyMetadata(false, OnPropertyIsContentCyclingChanged));
        public static readonly DependencyProperty IsTileUnpackedProperty = DependencyProperty.Register("IsTileUnpacked", typeof(bool), typeof(ContentSelectorCombo), new PropertyMetadata(false, OnPropertyIsTileUnpackedChanged));
        public static readonly DependencyProperty IsMultipleContentProperty = DependencyProperty.Register("IsMultipleContent", typeof(bool), typeof(ContentSelectorCombo), new PropertyMetadata(false, OnPropertyIsMultipleContentChanged));
        
        private readonly ContentItem m_allItem;
        private readonly ContentItem m_cyclingItem;
        private readonly ICollectionView m_view;
        private readonly ObservableCollection<ContentItem> m_items = new ObservableCollection<ContentItem>();
        private readonly ObservableCollection<ContentItem> m_actionItems = new ObservableCollection<ContentItem>();
        private readonly Dictionary<ITileContent, ContentItem> m_mapItems = new Dictionary<ITileContent, ContentItem>();
        private bool m_cyclingStarted;
        private bool m_isUserAction = true;
        
        private bool _contentLoaded;
        
        public ContentSelectorCombo() {
            InitializeComponent();
            m_allItem = new ContentItem(ImageProvider.GetImageSource(SmallImage.Unpack), TLanguage.GetString(3903), OnTogglePackingClicked);
            m_cyclingItem = new ContentItem(ImageProvider.GetImageSource(SmallImage.Play), TLanguage.GetString(5154), OnToggleCyclingClicked);
            m_view = CollectionViewSource.GetDefaultView(m_actionItems);
            ItemsSource = m_items;
        }
        
        public event EventHandler<ContentChangedEventArgs> ContentChanged;
        public event EventHandler CyclingToggled;
        public event EventHandler PackingToggled;
        
        public bool AllowUnpack {
            get { return (bool)GetValue(AllowUnpackProperty); }
            set { SetValue(AllowUnpackProperty, value); }
        }
        
        public ITileContentGroup Content {
            get { return (ITileContentGroup)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        
        public ITileContent CurrentContent {
            get { return (ITileContent)GetValue(CurrentContentProperty); }
            set { SetValue(CurrentContentProperty, value); }
        }
        
        public bool IsContentCycling {
            get { return (bool)GetValue(IsContentCyclingProperty); }
            set { SetValue(IsContentCyclingProperty, value); }
        }
        
        public bool IsTileUnpacked {
            get { return (bool)GetValue(IsTileUnpackedProperty); }
            set { SetValue(IsTileUnpackedProperty, value); }
        }
        
        public bool IsMultipleContent {
            get { return (bool)GetValue(IsMultipleContentProperty); }
            set { SetValue(IsMultipleContentProperty, value); }
        }
        
        public ITileContent SelectedContent {
            get {
                ContentItem item = SelectedItem as ContentItem;
                if (item != null) {
                    return item.Content;
                }
                return null;
            }
        }
        
        public IWorkspace Workspace { get; private set; }
        
        public void Initialize(IWorkspace workspace) {
            if (workspace == null) {
                throw new ArgumentNullException();
            }
            Workspace = workspace;
            Workspace.Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
        }
        
        public void Dispose() {
            if (Workspace != null && Workspace.Proxy != null) {
                Workspace.Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }
        
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            if (Template != null) {
                ItemsControl actionList = Template.FindName("ActionList", this) as ItemsControl;
                if (actionList != null) {
                    actionList.ItemsSource = m_actionItems;
                }
            }
        }
        
        protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
            base.OnSelectionChanged(e);
            if (ContentChanged != null) {
                ContentChanged(this, new ContentChangedEventArgs(m_isUserAction));
            }
        }
        
        private static void OnPropertyAllowUnpackChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ContentSelectorCombo combo = d as ContentSelectorCombo;
            if (combo != null) {
                combo.OnAllowUnpackChanged();
            }
        }
        
        private static void OnPropertyContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ContentSelectorCombo combo = d as ContentSelectorCombo;
            if (combo != null) {
                combo.OnContentChanged();
            }
        }
        
        private static void OnPropertyCurrentContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ContentSelectorCombo combo = d as ContentSelectorCombo;
            if (combo != null) {
                combo.OnCurrentContentChanged();
            }
        }
        
        private static void OnPropertyIsContentCyclingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ContentSelectorCombo combo = d as ContentSelectorCombo;
            if (combo != null) {
                combo.OnIsContentCyclingChanged();
            }
        }
        
        private static void OnPropertyIsTileUnpackedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ContentSelectorCombo combo = d as ContentSelectorCombo;
            if (combo != null) {
                combo.OnIsTileUnpackedChanged();
            }
        }
        
        private static void OnPropertyIsMultipleContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ContentSelectorCombo combo = d as ContentSelectorCombo;
            if (combo != null) {
                combo.OnIsMultipleContentChanged();
            }
        }
        
        private void OnAllowUnpackChanged() {
            RefreshItems();
        }
        
        private void OnContentChanged() {
            RefreshItems();
        }
        
        private void OnCurrentContentChanged() {
            SelectContent(CurrentContent);
        }
        
        private void OnIsContentCyclingChanged() {
            bool wasCycling = m_cyclingStarted;
            m_cyclingStarted = IsContentCycling;
            if (m_cyclingStarted) {
                m_cyclingItem.Icon = ImageProvider.GetImageSource(SmallImage.Pause);
                m_cyclingItem.Title = TLanguage.GetString(5155);
            } else {
                m_cyclingItem.Icon = ImageProvider.GetImageSource(SmallImage.Play);
                m_cyclingItem.Title = TLanguage.GetString(5154);
            }
            if (m_cyclingStarted != wasCycling) {
                m_view.Refresh();
            }
        }
        
        private void OnIsTileUnpackedChanged() {
            if (IsTileUnpacked) {
                if (m_actionItems.Contains(m_cyclingItem)) {
                    m_actionItems.Remove(m_cyclingItem);
                }
                m_allItem.Icon = ImageProvider.GetImageSource(SmallImage.Pack);
                m_allItem.Title = TLanguage.GetString(3902);
            } else {
                if (!m_actionItems.Contains(m_cyclingItem)) {
                    m_actionItems.Add(m_cyclingItem);
                }
                m_allItem.Icon = ImageProvider.GetImageSource(SmallImage.Unpack);
                m_allItem.Title = TLanguage.GetString(3903);
            }
            m_view.Refresh();
        }
        
        private void OnIsMultipleContentChanged() {
            RefreshItems();
        }
        
        private void OnItemMouseDown(object sender, EventArgs e) {
            ContentItem item = ((FrameworkElement)sender).DataContext as ContentItem;
            if (item != null && item.ClickHandler != null) {
                item.ClickHandler(sender, e);
            }
        }
        
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e) {
            if (m_mapItems.Count > 0) {
                foreach (EventUpdateData update in e.Updates) {
                    if (update.IsFlagSet(ValidFlags.Icon)) {
                        foreach (ITileContent content in m_mapItems.Keys) {
                            IEntityContent entityContent = content as IEntityContent;
                            if (entityContent != null && entityContent.EntityGuid == update.EntityGuid) {
                                m_mapItems[content].Icon = content.ImageSource;
                            }
                        }
                        return;
                    }
                }
            }
        }
        
        private void OnToggleCyclingClicked(object sender, EventArgs e) {
            if (CyclingToggled != null) {
                CyclingToggled(this, EventArgs.Empty);
            }
        }
        
        private void OnTogglePackingClicked(object sender, EventArgs e) {
            if (PackingToggled != null) {
                PackingToggled(this, EventArgs.Empty);
            }
        }
        
        private void RefreshItems() {
            m_actionItems.Clear();
            m_items.Clear();
            m_mapItems.Clear();
            ITileContentGroup group = Content;
            if (group != null) {
                try {
                    m_isUserAction = false;
                    if (group is ISequenceContent) {
                        IsEnabled = Workspace.Privileges.HasPrivilege(Privilege.StartStopSequence);
                    } else {
                        IsEnabled = true;
                    }
                    foreach (ITileContent content in group.Contents) {
                        if (!m_mapItems.ContainsKey(content)) {
                            ContentItem item = new ContentItem(content);
                            m_items.Add(item);
                            m_mapItems.Add(content, item);
                        }
                    }
                    if (AllowUnpack && !(group is IRemoteSequenceableContent)) {
                        m_actionItems.Add(m_allItem);
                    }
                    if (!IsTileUnpacked && !m_actionItems.Contains(m_cyclingItem)) {
                        m_actionItems.Add(m_cyclingItem);
                    }
                    SelectContent(group.Current);
                } finally {
                    m_isUserAction = true;
                }
            }
        }
        
        private void SelectContent(ITileContent content) {
            ContentItem item = null;
            if (content != null && m_mapItems.ContainsKey(content)) {
                item = m_mapItems[content];
            }
            try {
                m_isUserAction = false;
                SelectedItem = item;
            } finally {
                m_isUserAction = true;
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "8.0.1.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Lantedor.Platform.Tiles;V5.12.0.0;component/controls/contentselectorcombo.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\Controls\ContentSelectorCombo.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "8.0.1.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "8.0.1.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 104 "..\..\..\Controls\ContentSelectorCombo.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.OnItemMouseDown);
            
            #line default
            #line hidden
            break;
            }
        }
        
        internal sealed class ContentItem : DependencyObject {
            public static readonly DependencyProperty ClickHandlerProperty = DependencyProperty.Register("ClickHandler", typeof(EventHandler), typeof(ContentSelectorCombo));
            public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ContentSelectorCombo), new PropertyMetadata(null));
            public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ContentSelectorCombo), new PropertyMetadata(string.Empty));
            
            public ContentItem(ImageSource icon, string title, EventHandler clickHandler) {
                Icon = icon;
                Title = title;
                ClickHandler = clickHandler;
            }
            
            public ContentItem(ITileContent content) {
                Content = content;
                Icon = content.ImageSource;
                Title = content.Title;
            }
            
            public EventHandler ClickHandler {
                get { return (EventHandler)GetValue(ClickHandlerProperty); }
                internal set { SetValue(ClickHandlerProperty, value); }
            }
            
            public ITileContent Content { get; private set; }
            
            public ImageSource Icon {
                get { return (ImageSource)GetValue(IconProperty); }
                internal set { SetValue(IconProperty, value); }
            }
            
            public string Title {
                get { return (string)GetValue(TitleProperty); }
                internal set { SetValue(TitleProperty, value); }
            }
        }
    }
}

#pragma warning restore 1591
