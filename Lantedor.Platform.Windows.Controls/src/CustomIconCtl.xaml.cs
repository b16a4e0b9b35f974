/*
 * Lets the user choose, upload and delete custom icons for one entity, which is identified by
 * EntityGuid. Setting EntityGuid rebuilds the private icon list. It starts with the default icons
 * for the entity's type and adds user icons from the system configuration's CustomIcons element
 * that still exist in the file cache. The chosen icon is held in the CustomIcon dependency
 * property. Changing it, adding an icon or removing one raises PropertyChanged, except while the
 * list is being rebuilt under m_isUpdating. Uploads go into the proxy's file cache, and each add
 * or removal serializes the list back into the system configuration. Initialize must be given a
 * workspace before use, because most paths dereference Workspace.Proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using Lantedor.Drawing;
using Lantedor.Sentinel.Common.Interfaces.DatastoreProxy;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.XmlBusinessObjects.CustomIcons;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.VideoSurveillance.Common.Enumerations;
using Lantedor.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for CustomIconCtl.xaml
    /// </summary>
    public partial class CustomIconCtl : UserControl
    {
        /// <summary>
        /// The default text joins two localized strings with string.Format and is built once, when
        /// the type registers the property. The setter is private, so outside code can only read
        /// the value.
        /// </summary>
        public static readonly DependencyProperty BrowseButtonTextProperty = DependencyProperty.Register("BrowseButtonText", typeof(string), typeof(CustomIconCtl), new PropertyMetadata(string.Format("{0}{1}", TLanguage.GetString(12474), TLanguage.GetString(3441))));

        /// <summary>
        /// Guid.Empty means no custom icon is selected. Each change goes through
        /// OnPropertyValueChanged, so it raises PropertyChanged unless a rebuild is running.
        /// </summary>
        public static readonly DependencyProperty CustomIconProperty = DependencyProperty.Register("CustomIcon", typeof(Guid), typeof(CustomIconCtl), new PropertyMetadata(Guid.Empty, OnPropertyValueChanged));

        /// <summary>
        /// This property has no default. The constructor fills it with a read-only wrapper over
        /// m_customIcons, so bindings see items as they are added and removed.
        /// </summary>
        public static readonly DependencyProperty CustomIconsProperty = DependencyProperty.Register("CustomIcons", typeof(ReadOnlyObservableCollection<CustomIconItem>), typeof(CustomIconCtl));

        /// <summary>
        /// WPF calls OnPropertyEntityGuidChanged only when the value actually differs. Setting the
        /// same guid again does not rebuild the list.
        /// </summary>
        public static readonly DependencyProperty EntityGuidProperty = DependencyProperty.Register("EntityGuid", typeof(Guid), typeof(CustomIconCtl), new PropertyMetadata(Guid.Empty, OnPropertyEntityGuidChanged));

        /// <summary>
        /// InitializeConverters copies this value into the icon converter when Initialize runs, so
        /// set it before that call.
        /// </summary>
        public static readonly DependencyProperty ShowCustomCameraIconProperty = DependencyProperty.Register("ShowCustomCameraIcon", typeof(bool), typeof(CustomIconCtl));

        /// <summary>
        /// The default is true, but OnEntityGuidChanged sets it to false first and then recomputes
        /// it for the loaded entity.
        /// </summary>
        public static readonly DependencyProperty SupportCustomIconsProperty = DependencyProperty.Register("SupportCustomIcons", typeof(bool), typeof(CustomIconCtl), new PropertyMetadata(true));

        /// <summary>
        /// Like ShowCustomCameraIcon, this value is copied into the converter only during
        /// Initialize.
        /// </summary>
        public static readonly DependencyProperty IsSecondaryProperty = DependencyProperty.Register("IsSecondary", typeof(bool), typeof(CustomIconCtl), new PropertyMetadata(false));

        /// <summary>
        /// This is the backing list for CustomIcons. Only this class changes it, and it holds both
        /// default and user icons.
        /// </summary>
        private readonly ObservableCollection<CustomIconItem> m_customIcons = new ObservableCollection<CustomIconItem>();

        /// <summary>
        /// InitIconsControl loads this from the control's resources on the first change-icon click.
        /// It then serves as the popup's content.
        /// </summary>
        private ContentControl m_iconsControl;

        /// <summary>
        /// This is the first ItemsControl found in m_iconsControl, with its ItemsSource bound to
        /// CustomIcons.
        /// </summary>
        private ItemsControl m_iconsItemsControl;

        /// <summary>
        /// While true, FireConfigurationChanged does nothing. Rebuilding the list from the entity
        /// therefore does not report a user change.
        /// </summary>
        private bool m_isUpdating;

        /// <summary>
        /// The popup is created on the first change-icon click and reused after that.
        /// </summary>
        private BubblePopup m_popup;

        /// <summary>
        /// The event is raised with null event args, so listeners only learn that something
        /// changed, not what changed.
        /// </summary>
        public event System.EventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets if the custom icons feature is enabled.
        /// </summary>
        public bool SupportCustomIcons
        {
            get => (bool)GetValue(SupportCustomIconsProperty);
            set => SetValue(SupportCustomIconsProperty, value);
        }

        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        public string BrowseButtonText
        {
            get => (string)GetValue(BrowseButtonTextProperty);
            private set => SetValue(BrowseButtonTextProperty, value);
        }

        /// <summary>
        /// Gets or sets the custom icon.
        /// </summary>
        public Guid CustomIcon
        {
            get => (Guid)GetValue(CustomIconProperty);
            set => SetValue(CustomIconProperty, value);
        }

        /// <summary>
        /// Gets the list of custom icons.
        /// </summary>
        public ReadOnlyObservableCollection<CustomIconItem> CustomIcons
        {
            get => (ReadOnlyObservableCollection<CustomIconItem>)GetValue(CustomIconsProperty);
            private set => SetValue(CustomIconsProperty, value);
        }

        /// <summary>
        /// Gets or sets the entity guid.
        /// </summary>
        public Guid EntityGuid
        {
            get => (Guid)GetValue(EntityGuidProperty);
            set => SetValue(EntityGuidProperty, value);
        }

        /// <summary>
        /// Gets or sets if we should show the generic camera icon.
        /// </summary>
        public bool ShowCustomCameraIcon
        {
            get => (bool)GetValue(ShowCustomCameraIconProperty);
            set => SetValue(ShowCustomCameraIconProperty, value);
        }

        /// <summary>
        /// Gets is we are using the secondary device entity.
        /// </summary>
        public bool IsSecondary
        {
            get => (bool)GetValue(IsSecondaryProperty);
            set => SetValue(IsSecondaryProperty, value);
        }

        /// <summary>
        /// Only Initialize sets this.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomIconCtl"/> class.
        /// </summary>
        public CustomIconCtl()
        {
            // The read-only wrapper is assigned before InitializeComponent, so the collection
            // already exists when the XAML loads.
            CustomIcons = new ReadOnlyObservableCollection<CustomIconItem>(m_customIcons);
            InitializeComponent();
        }

        /// <summary>
        /// Called when [property entity guid changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyEntityGuidChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // The as-cast plus the null-conditional call make the callback a no-op for any other
            // DependencyObject.
            var customIconsControl = d as CustomIconCtl;

            customIconsControl?.OnEntityGuidChanged();
        }

        /// <summary>
        /// Called when [property value changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyValueChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var customIconsControl = d as CustomIconCtl;

            // Routing through FireConfigurationChanged applies the m_isUpdating guard. When
            // OnEntityGuidChanged copies the entity's icon into CustomIcon, no event is raised.
            customIconsControl?.FireConfigurationChanged();
        }

        /// <summary>
        /// Called when [entity type mouse down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnEntityTypeMouseDown(object sender,
            MouseButtonEventArgs e)
        {
            // Copy the entity identifiers only on a double click with Control held down.
            if (e.ClickCount == 2 && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                // The text copied is the entity guid. If that guid resolves to an area, the guid
                // of the map it links to is appended on a new line as "Map: <guid>".
                try
                {
                    var guid = EntityGuid;
                    var content = guid.ToString();
                    // The map lookup runs only when an area comes back for this guid, using the
                    // area's Link.
                    var area = Workspace.Proxy.EntityManager.GetEntity<IBOArea>(guid);

                    if (area != null)
                    {
                        var map = Workspace.Proxy.EntityManager.GetEntity<IBOMap>(area.Link);

                        if (map != null)
                        {
                            content += string.Format("{0}Map: {1}", Environment.NewLine, map.EntityGuid.ToString());
                        }
                    }

                    // Clearing and then setting the clipboard can throw COMException. That
                    // exception is caught and ignored below, which also skips the blink feedback.
                    Clipboard.Clear();
                    Clipboard.SetText(content);
                    // The BlinkStoryboard resource plays only after the text was copied. If the
                    // resource is missing, no feedback is shown.
                    if (Resources[("BlinkStoryboard")] is Storyboard board)
                    {
                        board.Begin();
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
            }
        }

        /// <summary>
        /// Called when [button browse icon click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonBrowseIconClick(object sender,
            RoutedEventArgs e)
        {
            // The WinForms dialog is disposed by the using block. Its filter allows only .png and
            // .jpg files.
            using (var ofd = new System.Windows.Forms.OpenFileDialog())
            {
                ofd.Filter = "Image files (*.png, *.jpg)|*.png;*.jpg";

                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var fileName = ofd.FileName;

                    // With no proxy or no file name, the click does nothing and no error is shown.
                    if (!string.IsNullOrEmpty(fileName) && Workspace.Proxy != null)
                    {
                        try
                        {
                            // The new guid is both the key the image is stored under in the file
                            // cache and the identifier the icon is selected by.
                            var customIcon = Guid.NewGuid();
                            var bitmap = new BitmapImage(new Uri(fileName, UriKind.Absolute));

                            bool result;
                            // The test is strict. A 256x256 image is sent straight from disk,
                            // while a 300x200 image takes the resizing branch because its width
                            // exceeds 256.
                            if (bitmap.Height > 256.0 || bitmap.Width > 256.0)
                            {
                                var fixedImage = DrawUtil.SizeImageWithConstantAspectRatio(bitmap,
                                    new Size(256, 256));

                                // The resized bitmap is re-encoded as PNG into memory so a
                                // System.Drawing.Image can be built from it. The upload happens
                                // inside the using block, while the stream is still open.
                                using (var stream = new MemoryStream())
                                {
                                    var pngEncoder = new PngBitmapEncoder();
                                    pngEncoder.Frames.Add(BitmapFrame.Create(fixedImage));
                                    pngEncoder.Save(stream);
                                    result = Workspace.Proxy.FileCacheManager.SetShrinkedCustomIcon(
                                        Guids.SystemConfiguration, System.Drawing.Image.FromStream(stream), customIcon,
                                        true);
                                }
                            }
                            else
                            {
                                // Images within the limit are loaded directly from the chosen
                                // file.
                                result = Workspace.Proxy.FileCacheManager.SetShrinkedCustomIcon(
                                    Guids.SystemConfiguration, System.Drawing.Image.FromFile(fileName), customIcon, true);
                            }

                            // The icon is selected and added only if the cache accepted it.
                            // Setting CustomIcon raises PropertyChanged, then AddCustomIcon saves
                            // the configuration and raises the event again.
                            if (result)
                            {
                                CustomIcon = customIcon;
                                AddCustomIcon(CustomIcon);
                            }

                            return;
                        }
                        catch (Exception)
                        {
                            // Any exception from decoding, resizing or the cache call shows an
                            // error box. The selection and list stay as they were.
                            EmoMessageBox.Show(TLanguage.GetString(12764), TLanguage.GetString(12747), TLanguage.GetString(25),
                                EmoMessageBoxImage.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when [button change icon click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonChangeIconClick(object sender,
            RoutedEventArgs e)
        {
            // The icons control is set up lazily, so it needs the resources that
            // InitializeComponent loaded.
            if (m_iconsControl == null)
            {
                InitIconsControl();
            }

            if (m_popup == null)
            {
                m_popup = new BubblePopup();
                m_popup.BubbleContent = m_iconsControl;
                m_popup.DesiredPosition = BubblePosition.Right;
                // The popup is placed against the button that first opened it, because later
                // clicks reuse the existing popup.
                m_popup.PlacementTarget = sender as Button;
            }

            m_popup.IsOpen = true;
            // Marking the event handled stops the click from bubbling to parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// Called when [button delete custom icon click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonDeleteCustomIconClick(object sender,
            RoutedEventArgs e)
        {
            // The delete button sits in the item template, so its DataContext is the
            // CustomIconItem it belongs to.
            var fe = sender as FrameworkElement;
            if (fe != null)
            {
                var customIconItem = fe.DataContext as CustomIconItem;

                if (customIconItem != null)
                {
                    RemoveCustomIcon(customIconItem.Identifier);
                }
            }
        }

        /// <summary>
        /// Called when [button reset icon click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonResetIconClick(object sender,
            RoutedEventArgs e)
        {
            // The selection is cleared even if the popup was never created. The event is marked
            // handled only when a popup exists.
            ResetCustomIcon();

            if (m_popup != null)
            {
                m_popup.IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when [custom icon mouse down].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnCustomIconMouseDown(object sender,
            MouseButtonEventArgs e)
        {
            // Only a left-button press selects an icon.
            if (e.ChangedButton == MouseButton.Left)
            {
                var fe = sender as FrameworkElement;
                if (fe != null)
                {
                    var customIconItem = fe.DataContext as CustomIconItem;

                    if (customIconItem != null)
                    {
                        // Selecting only sets CustomIcon, which raises PropertyChanged. The
                        // configuration is not saved here.
                        CustomIcon = customIconItem.Identifier;

                        if (m_popup != null)
                        {
                            m_popup.IsOpen = false;
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the EntityGuidChanged event.
        /// </summary>
        private void OnEntityGuidChanged()
        {
            // The flag covers the whole rebuild, so clearing the list and assigning CustomIcon
            // below raise no PropertyChanged.
            m_isUpdating = true;
            m_customIcons.Clear();
            // Setting false first leaves the feature off when no entity is found for the guid.
            SupportCustomIcons = false;
            // Workspace.Proxy must already be available, so Initialize has to run before
            // EntityGuid is set.
            var entity = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid);

            if (entity != null)
            {
                // The selection starts as the icon stored on the entity.
                CustomIcon = entity.CustomIcon;

                var isFeatureSupported = true;
                var camera = entity as IBOCamera;

                if (camera != null)
                {
                    // A camera supports custom icons only if it reports the ConfigureCameraIcon
                    // capability. Other entities pass this check.
                    isFeatureSupported = camera.IsFeatureSupported(CameraFeatureCapabilties.ConfigureCameraIcon);
                }

                // For example, a federated camera that is not synchronized from a plugin gets
                // false, so the list stays empty and only the stored CustomIcon is shown.
                SupportCustomIcons = (!entity.IsFederated || entity.IsSynchronizedFromPlugin) &&
                                     isFeatureSupported &&
                                     !Guids.IsDefaultSystemGuid(entity.EntityGuid);

                if (SupportCustomIcons)
                {
                    var imageEnumConverter = new ImageEnumToImageConverter();
                    // Each default icon enum is converted back to a guid. Enums that map to
                    // Guid.Empty are skipped.
                    var defaultIcons = EntityImage.GetCustomIcons(entity.Type);

                    if (defaultIcons != null)
                    {
                        foreach (Enum icon in EntityImage.GetCustomIcons(entity.Type))
                        {
                            var customIconGuid = (Guid)imageEnumConverter.ConvertBack(icon);
                            if (customIconGuid != Guid.Empty)
                            {
                                m_customIcons.Add(new CustomIconItem(customIconGuid, CustomIconType.Default));
                            }
                        }
                    }

                    var systemConfiguration = Workspace.Proxy.EntityManager.SystemConfiguration;
                    var configs = systemConfiguration?.GetSystemConfigElements(SystemConfigurationType.CustomIcons);

                    // User icons are read only when exactly one CustomIcons configuration element
                    // exists. With zero or several elements, only the default icons are listed.
                    if (configs != null && configs.Count == 1)
                    {
                        SystemConfigData config = configs[0];

                        // A null check is still needed here, because the as-cast inside
                        // DeserializeCustomIconsData can yield null.
                        var data = DeserializeCustomIconsData(config.Data);
                        if (data != null)
                        {
                            // Every configuration entry for this entity type contributes, and
                            // their icon lists are appended one after another.
                            var typeConfigs = data.Configurations.Where(c => c.EntityType == entity.Type).ToList();

                            if (typeConfigs.Any())
                            {
                                foreach (var typeConfig in typeConfigs)
                                {
                                    // Icons whose file is no longer in the file cache are left out
                                    // of the list.
                                    foreach (var icon in typeConfig.FileCacheGuids.Where(icon =>
                                                 Workspace.Proxy.FileCacheManager.GetFile(icon) != null))
                                    {
                                        m_customIcons.Add(new CustomIconItem(icon, CustomIconType.User));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // No event is raised when the rebuild finishes, so loading an entity does not count as
            // a change.
            m_isUpdating = false;
        }

        /// <summary>
        /// Adds a custom icon programmatically.
        /// </summary>
        /// <param name="customIcon">The custom icon.</param>
        public void AddCustomIcon(Guid customIcon)
        {
            // Guid.Empty and identifiers already in the list are ignored. Save runs only when an
            // icon is actually added, but FireConfigurationChanged runs in every case.
            if (customIcon != Guid.Empty && m_customIcons.All(c => c.Identifier != customIcon))
            {
                m_customIcons.Add(new CustomIconItem(customIcon, CustomIconType.User));
                Save();
            }
            FireConfigurationChanged();
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // The workspace is stored before the converters are initialized, because they receive
            // the same workspace.
            Workspace = workspace;
            InitializeConverters(Workspace);
        }

        /// <summary>
        /// Invalidates the custom icon.
        /// </summary>
        public void InvalidateCustomIcon()
        {
            // m_imgCustomIcon comes from the XAML. Calling UpdateTarget on its MultiBinding
            // re-evaluates the Source, and nothing happens if no MultiBinding is set.
            var be = BindingOperations.GetMultiBindingExpression(m_imgCustomIcon, Image.SourceProperty);
            be?.UpdateTarget();
        }

        /// <summary>
        /// Removes a custom icon programmatically.
        /// </summary>
        /// <param name="identifier">The custom icon.</param>
        public void RemoveCustomIcon(Guid identifier)
        {
            // With no proxy, nothing is removed from the list, the configuration or the cache.
            if (Workspace.Proxy != null)
            {
                var customIcon = m_customIcons.FirstOrDefault(c => c.Identifier == identifier);
                if (customIcon != null)
                {
                    // Every entity of the current entity's type that uses this icon is reset to
                    // Guid.Empty and the configuration is saved. After that, the item is dropped
                    // from the list.
                    var type = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid).Type;
                    var entities = Workspace.Proxy.EntityManager.GetEntityList(type).ToList();
                    DeleteAndSave(entities, customIcon.Identifier);
                    m_customIcons.Remove(customIcon);
                }

                // The selection is cleared whenever it matches the identifier, even if the
                // identifier was not in the list.
                if (CustomIcon == identifier)
                {
                    CustomIcon = Guid.Empty;
                }

                // The file is removed from the cache whether or not the identifier was found in
                // the list.
                Workspace.Proxy.FileCacheManager.RemoveFile(identifier);
                FireConfigurationChanged();
            }
        }

        /// <summary>
        /// Resets the custom icon.
        /// </summary>
        public void ResetCustomIcon()
        {
            CustomIcon = Guid.Empty;
        }

        /// <summary>
        /// Save the Custom icons element.
        /// </summary>
        public void Save()
        {
            // If the system configuration is null, nothing is written. Otherwise the serialized
            // list is stored as the CustomIcons element, keyed by the configuration's own guid.
            var config = Workspace.Proxy.EntityManager.SystemConfiguration;

            config?.AddOrUpdateSystemConfigElement(SystemConfigurationType.CustomIcons, Guid.Empty, config.EntityGuid,
                SerializeCustomIconsData(), -1);
        }

        /// <summary>
        /// Deserialize custom icons
        /// </summary>
        /// <param name="data">Xml data</param>
        /// <returns><see cref="CustomIconsConfiguration"/> object</returns>
        private CustomIconsConfiguration DeserializeCustomIconsData(string data)
        {
            // Null or empty data, or any deserialization error, yields a new empty configuration
            // instead of an exception.
            if (!string.IsNullOrEmpty(data))
            {
                try
                {
                    using (var reader = new StringReader(data))
                    {
                        var serializer = new XmlSerializer(typeof(CustomIconsConfiguration));
                        return serializer.Deserialize(reader) as CustomIconsConfiguration;
                    }
                }
                catch (Exception)
                {
                }
            }

            return new CustomIconsConfiguration();
        }

        /// <summary>
        /// Fire PropertyChanged event.
        /// </summary>
        private void FireConfigurationChanged()
        {
            // This is the only place PropertyChanged is raised, so the m_isUpdating guard covers
            // every caller.
            if (!m_isUpdating)
            {
                PropertyChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Initializes the converters.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        private void InitializeConverters(IWorkspace workspace)
        {
            // Converters are looked up by resource key. A key that is missing or of another type
            // is skipped.
            var entityToTypeConverter = Resources[("EntityToTypeNameConverter")] as WorkspaceConverter;
            entityToTypeConverter?.Initialize(workspace);

            var entityToRasterConverter = Resources[("MultiEntityToIconConverter")] as MultiEntityToIconConverter;
            if (entityToRasterConverter != null)
            {
                entityToRasterConverter.Initialize(workspace);
                entityToRasterConverter.ShowCustomCameraIcon = ShowCustomCameraIcon;
                entityToRasterConverter.IsSecondary = IsSecondary;
            }
        }

        /// <summary>
        /// Initializes the icons control.
        /// </summary>
        private void InitIconsControl()
        {
            // The popup content comes from the resources, so it is shared with the XAML
            // definition. The DataContext is set to this control so the binding path resolves.
            m_iconsControl = Resources[("CustomIconsControl")] as ContentControl;

            if (m_iconsControl != null)
            {
                m_iconsControl.DataContext = this;
                m_iconsItemsControl = m_iconsControl.FindFirstLogicalChildOfType<ItemsControl>();
                if (m_iconsItemsControl != null)
                {
                    // The binding path CustomIcons resolves against the DataContext set above, so
                    // the popup's list follows additions and removals.
                    m_iconsItemsControl.SetBinding(ItemsControl.ItemsSourceProperty, "CustomIcons");
                }
            }
        }

        /// <summary>
        /// Serializes the custom icons.
        /// </summary>
        /// <returns>The serialized custom icons data.</returns>
        private string SerializeCustomIconsData()
        {
            // If the entity is not found, this returns an empty string, and Save writes that empty
            // string as the element's data.
            string data = string.Empty;

            var entity = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid);

            if (entity != null)
            {
                // The identifiers of default icons are passed along with the user icons, because
                // both kinds are held in m_customIcons.
                data = CustomIconSerializationHelper.SerializeCustomIconsData(Workspace.Proxy,
                    SystemConfigurationType.CustomIcons, entity, m_customIcons.Select(c => c.Identifier).ToList());
            }

            return data;
        }

        /// <summary>
        /// Deletes the and save.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="icon">The icon.</param>
        private void DeleteAndSave(List<Guid> entities, Guid icon)
        {
            // Each entity in the list is fetched and checked. Only those whose CustomIcon equals
            // the removed icon are reset to Guid.Empty.
            foreach (var entity in entities)
            {
                var guid = Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(entity).CustomIcon;
                if (guid == icon)
                {
                    Workspace.Proxy.EntityManager.GetEntity<IBOEntity>(entity).CustomIcon = Guid.Empty;
                }
            }

            // The configuration is saved after the entity references are cleared, using the list
            // contents at that moment.
            Save();
        }

        /// <summary>
        /// Class describing a custom icon.
        /// </summary>
        public sealed class CustomIconItem : DependencyObject
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="CustomIconItem"/> class.
            /// </summary>
            /// <param name="identifier">The identifier.</param>
            /// <param name="type">The type.</param>
            public CustomIconItem(Guid identifier,
                CustomIconType type)
            {
                // Both values are set only here, because their setters are private.
                Identifier = identifier;
                Type = type;
            }

            /// <summary>
            /// Gets the unique identifier.
            /// </summary>
            public Guid Identifier { get; private set; }

            /// <summary>
            /// Gets the type of the custom icon.
            /// </summary>
            public CustomIconType Type { get; private set; }

            /// <summary>
            /// Returns a <see cref="System.String" /> that represents this instance.
            /// </summary>
            /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
            public override string ToString()
            {
                // Produces "<identifier>: <type>", for example a guid followed by ": User".
                return string.Format("{0}: {1}", Identifier, Type);
            }
        }
    }
}
