namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System;
    using System.Windows;

    /// <summary>
    /// Provides breadcrumb headers with folder information used for navigation across nested folders
    /// </summary>
    public class FolderBreadcrumbItem : DependencyObject
    {
        /// <summary>
        /// Backing field for the FolderName property
        /// </summary>
        public static readonly DependencyProperty FolderNameProperty =
                DependencyProperty.Register("FolderName", typeof(string), typeof(FolderBreadcrumbItem), new PropertyMetadata(null));

        /// <summary>
        /// Backing field for the FolderId property
        /// </summary>
        public static readonly DependencyProperty FolderIdProperty =
                DependencyProperty.Register("FolderId", typeof(Guid), typeof(FolderBreadcrumbItem), new PropertyMetadata(default(Guid)));

        /// <summary>
        /// Backing field for the HasNext property
        /// </summary>
        public static readonly DependencyProperty HasNextProperty =
                DependencyProperty.Register("HasNext", typeof(bool), typeof(FolderBreadcrumbItem), new PropertyMetadata(false));

        #region Properties

        /// <summary>
        /// Has next folder
        /// </summary>
        public bool HasNext
        {
            // HasNext is true on every breadcrumb entry except the last one in the trail.
            get { return (bool)GetValue(HasNextProperty); }
            set { SetValue(HasNextProperty, value); }
        }

        /// <summary>
        /// Name of the folder
        /// </summary>
        public string FolderName
        {
            get { return (string)GetValue(FolderNameProperty); }
            set { SetValue(FolderNameProperty, value); }
        }

        /// <summary>
        /// Identifier of the folder
        /// </summary>
        public Guid FolderId
        {
            // Guid.Empty stands for the root of the public tasks.
            get { return (Guid)GetValue(FolderIdProperty); }
            set { SetValue(FolderIdProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the folder item
        /// <param name="id">The folder Id</param>
        /// <param name="name">The name of the folder</param>
        /// </summary>
        public FolderBreadcrumbItem(Guid id, string name)
        {
            // HasNext is left at its default of false; the caller sets it once the order of the
            // trail is known.
            FolderId = id;
            FolderName = name;
        }

        #endregion
    }
}
