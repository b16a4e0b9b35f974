using Lantedor.Platform.Interfaces.Home;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Synergis.Windows.Data.Extensions
{
    /// <summary>
    /// Represents an tool menu extension launcher
    /// </summary>
    public sealed class ToolsMenuExtensionItem : DependencyObject, IHomeItem, IWorkspaceExtension
    {
        #region Properties

        #region Public properties

        #region IHomeItem properties

        /// <summary>
        /// Gets a list of generic fields from this entity
        /// </summary>
        /// <returns></returns>
        public List<string> Fields { get { return new List<string>(new string[] { m_extension.Name }); } }

        /// <summary>
        /// Gets the home group.
        /// </summary>
        public string HomeGroup { get; set; }

        /// <summary>
        /// Gets the home hierarchy.
        /// </summary>
        public string HomeHierarchy { get { return System.String.Empty; } }

        /// <summary>
        /// Gets the icon source.
        /// </summary>
        public ImageSource HomeIcon { get { return m_extension.IconSource; } }

        /// <summary>
        /// Gets the home id.
        /// </summary>
        public Guid HomeId
        {
            get
            {
                if (m_guid == Guid.Empty)
                {
                    // The id is a hash of the raw FileName, not the adapted one, so it stays the
                    // same across sessions. Entries with the same FileName share an id, and a
                    // difference in letter case gives a different id.
                    if (m_extension != null && !String.IsNullOrEmpty(m_extension.FileName))
                    {
                        m_guid = FileNameToGuid(m_extension.FileName);
                    }
                    else
                    {
                        // Guid.Empty triggers the check above on every read, so an item without a
                        // file name recomputes each time and keeps returning Guid.Empty.
                        m_guid = Guid.Empty;
                    }
                }
                return m_guid;
            }
        }

        /// <summary>
        /// Gets the sub items.
        /// </summary>
        public List<IHomeSubItem> HomeSubItems { get { return new List<IHomeSubItem>(); } }

        /// <summary>
        /// Gets the home technology.
        /// </summary>
        public TechnologyType HomeTechnology { get { return TechnologyType.Unknown; } }

        /// <summary>
        /// Gets or sets whether this item is a favorite.
        /// </summary>
        public bool IsFavorite
        {
            get { return (bool)GetValue(IsFavoriteProperty); }
            set { SetValue(IsFavoriteProperty, value); }
        }

        /// <summary>
        /// Gets whether this item is valid
        /// </summary>
        public bool IsValid
        {
            get { return m_extension.IsValid; }
        }

        /// <summary>
        /// Gets or sets the relevance of this item in a search operation
        /// </summary>
        public int SearchRelevance { get; set; }

        /// <summary>
        /// Gets the workspace
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        #endregion

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="IsFavorite"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFavoriteProperty =
            DependencyProperty.Register("IsFavorite", typeof(bool), typeof(ToolsMenuExtensionItem), new PropertyMetadata(false));

        #endregion

        #endregion

        #region Fields
        private readonly ToolsMenuExtension m_extension;
        private Guid m_guid;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolsMenuExtensionItem"/> class.
        /// </summary>
        /// <param name="extension">The tools menu extension.</param>
        public ToolsMenuExtensionItem(ToolsMenuExtension extension)
        {
            m_extension = extension;
        }

        #endregion

        #region Methods

        #region Public methods

        #region IHomeItem members

        /// <summary>
        /// Only stores the workspace. The wrapped extension's own Initialize is not called here.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }

            Workspace = workspace;
        }

        /// <summary>
        /// Executes this item (launches the external application).
        /// </summary>
        public bool Execute()
        {
            // The launch outcome is not passed on, and callers always receive false.
            m_extension.Execute();
            return false;
        }

        /// <summary>
        /// Executes the specified item.
        /// </summary>
        public bool Execute(IHomeSubItem subItem)
        {
            return Execute();
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Changes filename into a guid
        /// </summary>
        private static Guid FileNameToGuid(string fileName)
        {
            // The UTF-8 bytes of the path feed SHA-1, which gives 20 bytes.
            byte[] data = Encoding.UTF8.GetBytes(fileName);
            byte[] hash = new SHA1CryptoServiceProvider().ComputeHash(data);
            // Keeps the first 16 bytes, the exact length the Guid constructor requires.
            Array.Resize(ref hash, 16);
            return new Guid(hash);
        }

        #endregion

        #endregion
    }
}
