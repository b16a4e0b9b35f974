using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Workspace;

namespace Lantedor.Platform.Maps.Panels
{
    using Geometry = System.Windows.Media.Geometry;
    /// <summary>
    ///     Abstract base class for top level panels for maps (such as <see cref="Viewer.Panels.OverviewPanel" />). In order
    ///     to be loaded by the MapViewer control, the panel must implement this class.
    /// </summary>
    public abstract class MapPanel : DependencyObject, ICustomMapPanel
    {
        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills propertyName with the calling setter's property name, so
            // setters call this with no argument.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private Dock m_dockPosition;

        /// <summary>
        /// Gets or sets the docking position of the panel.
        /// </summary>
        /// <value>
        /// The dock position.
        /// </value>
        public Dock DockPosition
        {
            get { return m_dockPosition; }
            set
            {
                // DockPosition, IsEnabled, IsFloating, IsOpen, Title and View notify only on a
                // real change. Icon, IconShape, Count, Color and MapHost notify on every
                // assignment, even of the same value.
                if (m_dockPosition != value)
                {
                    m_dockPosition = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The field starts false, but the constructor sets IsEnabled to true, so a new panel is
        /// enabled.
        /// </summary>
        private bool m_isEnabled;

        /// <summary>
        /// Gets whether the panel is active.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set
            {
                if (m_isEnabled != value)
                {
                    m_isEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool m_isFloating;

        /// <summary>
        /// Gets or sets whether the panel is floating.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is floating]; otherwise, <c>false</c>.
        /// </value>
        public bool IsFloating
        {
            get { return m_isFloating; }
            set
            {
                if (m_isFloating != value)
                {
                    m_isFloating = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool m_isOpen;

        /// <summary>
        /// Gets or sets whether the panel is open.
        /// </summary>
        /// <value>
        /// <c>true</c> if [is open]; otherwise, <c>false</c>.
        /// </value>
        public bool IsOpen
        {
            get { return m_isOpen; }
            set
            {
                if (m_isOpen != value)
                {
                    m_isOpen = value;
                    OnPropertyChanged();
                }
            }
        }

        private IMapHost m_mapHost;

        /// <summary>
        /// Gets or sets the associated map host.
        /// </summary>
        public IMapHost MapHost
        {
            get { return m_mapHost; }
            set
            {
                // PropertyChanged is raised before OnMapHostChanged, and both run even when the
                // same host is assigned again, so overrides must tolerate repeated calls.
                m_mapHost = value;
                OnPropertyChanged();
                OnMapHostChanged();
            }
        }

        private ImageSource m_icon;

        /// <summary>
        /// Gets the icon to which to associate with this panel.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public ImageSource Icon
        {
            get { return m_icon; }
            set
            {
                m_icon = value;
                OnPropertyChanged();
            }
        }

        private Geometry m_iconShape;

        /// <summary>
        /// Gets an icon shape to use to render the panel icon.
        /// </summary>
        /// <value>
        /// The icon shape.
        /// </value>
        public Geometry IconShape
        {
            get { return m_iconShape; }
            set
            {
                m_iconShape = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Any int is accepted, including zero and negatives.
        /// </summary>
        private int m_count;

        /// <summary>
        /// Gets a value indicating the count associated to this panel.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            get { return m_count; }
            set
            {
                m_count = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor sets this to LightGray, so it is non-null until a caller assigns
        /// otherwise.
        /// </summary>
        private Brush m_color;

        /// <summary>
        /// Gets the color to associate with this panel.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        public Brush Color
        {
            get { return m_color; }
            set
            {
                m_color = value;
                OnPropertyChanged();
            }
        }

        private string m_title;

        /// <summary>
        /// Gets the panel title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get { return m_title; }
            set
            {
                // String inequality is ordinal and handles null, so changing between null and a
                // title notifies.
                if (m_title != value)
                {
                    m_title = value;
                    OnPropertyChanged();
                }
            }
        }

        private UIElement m_view;

        /// <summary>
        /// Gets the panel view which contains the panel's UI.
        /// </summary>
        /// <value>
        /// The view.
        /// </value>
        public UIElement View
        {
            get { return m_view; }
            set
            {
                // UIElement inherits reference equality from DependencyObject, so a different
                // instance always notifies, even one with the same content.
                if (!Equals(m_view, value))
                {
                    m_view = value;
                    OnPropertyChanged();
                }
            }
        }

        #region Abstract Members
        /// <summary>
        /// Creates the icon.
        /// </summary>
        /// <returns></returns>
        protected abstract ImageSource CreateIcon();

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns></returns>
        protected abstract UIElement CreateView();
        #endregion

        #region Virtuals

        /// <summary>
        /// Gets a value indicating whether this instance is available for use.
        /// </summary>
        public virtual bool IsAvailable => true;

        /// <summary>
        /// Gets the maximum size of the docked.
        /// </summary>
        /// <value>
        /// The maximum size of the docked.
        /// </value>
        public virtual Size MaxDockedSize => new Size(1000, 1000);

        /// <summary>
        /// Gets the minimum size of the docked.
        /// </summary>
        /// <value>
        /// The minimum size of the docked.
        /// </value>
        public virtual Size MinDockedSize => new Size(500, 500);

        /// <summary>
        /// Gets the name of this component.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public virtual string Name => string.Empty;

        /// <summary>
        /// Gets a value indicating whether this <see cref="ICustomMapPanel"/> requires certificate for use.
        /// </summary>
        /// <value>
        ///   <c>true</c> if requires certificate; otherwise, <c>false</c>.
        /// </value>
        public bool RequiresCertificate => false;

        /// <summary>
        /// Gets the supported dock positions.
        /// </summary>
        /// <value>
        /// The supported dock positions.
        /// </value>
        public virtual IList<Dock> SupportedDockPositions => new List<Dock>() { Dock.Left, Dock.Top, Dock.Right, Dock.Bottom };

        /// <summary>
        /// Gets a value indicating whether [supports floating].
        /// </summary>
        /// <value>
        /// <c>true</c> if [supports floating]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SupportsFloating => true;

        /// <summary>
        /// Value that indicates whether the panel must be attached and run only 32bits only.
        /// </summary>
        public bool Supports32BitsOnly => false;

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public virtual Guid Type => Guid.Empty;

        /// <summary>
        /// Gets or sets a reference to a <see cref="IWorkspace"/> that allows you to interact with the host.
        /// </summary>
        public IWorkspace Workspace
        {
            // Initialize and this setter both just store the reference. No PropertyChanged is
            // raised for Workspace.
            get; set;
        }


        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public virtual Guid UniqueId => Guid.Empty;

        /// <summary>
        /// Should be used to clean-up references to resources that need to be freed.
        /// </summary>
        public virtual void Dispose()
        {
            // The fields are cleared directly, so no PropertyChanged is raised and
            // OnMapHostChanged is not called. Workspace, Icon and the other values are kept.
            m_mapHost = null;
            m_view = null;
        }
        #endregion

        #region Virtual methods
        /// <summary>
        /// Called when the panel is clicked.
        /// </summary>
        public virtual void OnPanelClicked()
        {

        }
        #endregion

        #region .ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="MapPanel"/> class.
        /// </summary>
        protected MapPanel()
        {
            // InitializeComponents runs inside the base constructor. The overrides of CreateIcon,
            // CreateIconShape and CreateView therefore execute before any derived constructor
            // body, and must not depend on fields set there.
            InitializeComponents();
            IsEnabled = true;
            Color = Brushes.LightGray;
        }
        #endregion

        #region Implementation of IComponent
        /// <summary>
        ///     Initializes a panel.
        /// </summary>
        /// <param name="workspace">The parent workspace.</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            // Overrides should call the base so that Workspace is set.
            Workspace = workspace;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Creates the icon shape.
        /// </summary>
        /// <returns></returns>
        protected virtual Geometry CreateIconShape()
        {
            // Null means the panel has no icon shape. This is the default for panels that only
            // supply an image icon.
            return null;
        }

        /// <summary>
        /// Called when the map host has changed.
        /// </summary>
        protected virtual void OnMapHostChanged()
        {

        }

        private void InitializeComponents()
        {
            // Runs Icon, then IconShape, then View. These assignments raise PropertyChanged while
            // no subscriber can be attached yet.
            Icon = CreateIcon();
            IconShape = CreateIconShape();
            View = CreateView();
        }
        #endregion
    }
}
