using Lantedor.Collections;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Tasks;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.HomePage.Resources
{
    /// <summary>
    /// Represents an item  used to display a user  home item  in a tree view structure.
    /// </summary>
    public class UserHomeItem : DependencyObject, IUserHomeItem
    {
        #region Fields

        /// <summary>
        /// The children property
        /// </summary>
        public static readonly DependencyProperty ChildrenProperty = DependencyProperty.Register("Children", typeof(SortableObservableCollection<IUserHomeItem>), typeof(UserHomeItem));

        /// <summary>
        /// The icon property
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(UserHomeItem));

        /// <summary>
        /// The name property
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(UserHomeItem), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The IsSelected property
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(UserHomeItem));

        /// <summary>
        /// The IsExpanded property
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(UserHomeItem));

        /// <summary>
        /// The Private Home Item Section Id
        /// </summary>
        public static Guid PrivateHomeItemSectionId = new Guid("67C8918E-AA47-4D8A-B772-0BA56DFD59C3");

        /// <summary>
        /// The Public Home Item Section Id
        /// </summary>
        public static Guid PublicHomeItemSectionId = new Guid("89E54FC4-0286-4C7D-B4DC-A99BD235441A");

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        public SortableObservableCollection<IUserHomeItem> Children
        {
            get { return (SortableObservableCollection<IUserHomeItem>)GetValue(ChildrenProperty); }
            set { SetValue(ChildrenProperty, value); }
        }

        /// <summary>
        /// Gets or sets the type of the home item.
        /// </summary>
        /// <value>
        /// The type of the home item.
        /// </value>
        public HomeItemType HomeItemType { get; set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether item is expanded by default
        /// </summary>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets whether item is selected by default
        /// </summary>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public Guid Parent { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UserHomeItem"/> class.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="userTask">The user task.</param>
        public UserHomeItem(Guid folder, IUserTask userTask)
        {
            Children = new SortableObservableCollection<IUserHomeItem>();
            Name = userTask.Name;
            Id = userTask.Guid;
            Parent = folder;
            // Task nodes are leaves but still get an empty Children collection, so the template
            // binding and the recursive sort never see null.
            HomeItemType = HomeItemType.Task;

            // When no descriptor exists for the type and subtype, Icon stays null and the row
            // shows no image.
            var descriptor = TaskProvider.GetTaskDescriptor(userTask.TaskType, userTask.TaskSubType);
            if (descriptor != null)
                Icon = descriptor.Thumbnail;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserHomeItem" /> class.
        /// </summary>
        public UserHomeItem(Guid folder, IFolderItem taskGroup) : this(taskGroup, new List<UserHomeItem>())
        {
            // The chained constructor sets no Parent, so it is assigned here after the base setup.
            Parent = folder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserHomeItem" /> class.
        /// </summary>
        public UserHomeItem(IFolderItem taskGroup, List<UserHomeItem> children)
        {
            Children = new SortableObservableCollection<IUserHomeItem>(children);
            // Every child is re-parented to this folder, overriding any Parent set when the child
            // was created.
            Children.ForEach(item => item.Parent = taskGroup.Guid);
            Name = taskGroup.Name;
            Id = taskGroup.Guid;
            HomeItemType = HomeItemType.Folder;
            Icon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.LargeImage71);
        }

        /// <summary>
        /// Creates the root item.
        /// </summary>
        public static UserHomeItem CreateRoot()
        {
            // The root carries Guid.Empty as its Id, the same value the callers use for "no item
            // to move" and "no match".
            return new UserHomeItem(TLanguage.GetString(4174), Guid.Empty, ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.LargeImage71));
        }

        /// <summary>
        /// Creates the public item.
        /// </summary>
        /// <returns></returns>
        public static UserHomeItem CreatePublic()
        {
            return new UserHomeItem(TLanguage.GetString(4905), PublicHomeItemSectionId, ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.LargeImage71));
        }

        /// <summary>
        /// Creates the private item.
        /// </summary>
        /// <returns></returns>
        public static UserHomeItem CreatePrivate()
        {
            return new UserHomeItem(TLanguage.GetString(4904), PrivateHomeItemSectionId, ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.LargeImage.LargeImage71));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserHomeItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="guid">The GUID.</param>
        /// <param name="icon">The icon.</param>
        private UserHomeItem(string name, Guid guid, ImageSource icon)
        {
            // Section nodes count as folders, so they can be chosen as destinations and are sorted
            // as folders.
            Children = new SortableObservableCollection<IUserHomeItem>();
            HomeItemType = HomeItemType.Folder;
            Name = name;
            Icon = icon;
            Id = guid;
        }

        #endregion Constructor
    }
}
