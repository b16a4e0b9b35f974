using System;
using Lantedor.Sentinel.Resources;
using Lantedor.Platform.Interfaces.Home;
using System.Collections.Generic;
using Lantedor.Workspace;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// The workspace command home item for the control panel.
    /// </summary>
    public class WorkspaceCommandHomeItem : WorkspaceCommandItem, IHomeItem
    {
        #region Properties

        /// <summary>
        /// Correspond to a list header and description to be displayed in the Home Page.
        /// </summary>
        /// <value>The fields.</value>
        public List<string> Fields
        {
            get
            {
                // A new list is built on every read, so changes made to the returned list are not
                // kept; the header comes first and the description second.
                List<string> list = new List<string>();
                // A null header becomes an empty string so the list always holds two entries.
                list.Add(Header ?? string.Empty);
                // The description is not null-coalesced: it defaults to an empty string but can be
                // set to null through the setter.
                list.Add(HomeDescription);
                return list;
            }
        }

        /// <summary>
        /// Short description of the command home item.
        /// </summary>
        public string HomeDescription
        {
            get
            {
                return (string)GetValue(HomeDescriptionProperty);
            }
            set
            {
                SetValue(HomeDescriptionProperty, value);
            }
        }

        /// <summary>
        /// Last subset of hierarchical to which the command belongs (e.g. Monitoring from Video\Monitoring).
        /// </summary>
        public string HomeGroup { get; set; }

        /// <summary>
        /// Integer value used to give importance to a HomeItem.
        /// </summary>
        public int HomeGroupPriority { get; set; }

        /// <summary>
        /// Full grouping hierarchical path to which command belongs (e.g. Video\Monitoring).
        /// </summary>
        public string HomeHierarchy
        {
            get
            {
                return (string)GetValue(HomeHierarchyProperty);
            }
            set
            {
                SetValue(HomeHierarchyProperty, value);
            }
        }

        /// <summary>
        /// Large icon to be used by HomePage to represent the command visually.
        /// </summary>
        public ImageSource HomeIcon
        {
            get
            {
                // With no large icon set, the ordinary command icon is used, so this getter
                // returns null only when both are null.
                if (m_homeIcon == null)
                {
                    return Icon;
                }

                return m_homeIcon;
            }
            set
            {
                // Setting null restores the fallback to the command icon.
                m_homeIcon = value;
            }
        }

        /// <summary>
        /// Unique identifier that can be used to execute the command.
        /// </summary>
        public Guid HomeId
        {
            get
            {
                // The home identifier is the wrapped command id, so two home items built for the
                // same command share an id.
                return CommandId;
            }
        }

        /// <summary>
        /// Sub items of the home item.
        /// </summary>
        public List<IHomeSubItem> HomeSubItems
        {
            get
            {
                // Currently not supported by command home items.
                return new List<IHomeSubItem>();
            }
        }

        /// <summary>
        /// Technology associated with the command which can be used to filter and group commands.
        /// </summary>
        public TechnologyType HomeTechnology
        {
            get
            {
                return (TechnologyType)GetValue(HomeTechnologyProperty);
            }
            set
            {
                SetValue(HomeTechnologyProperty, value);
            }
        }

        /// <summary>
        /// State of the favorite flag.
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                return (bool)GetValue(IsFavoriteProperty);
            }
            set
            {
                SetValue(IsFavoriteProperty, value);
            }
        }

        /// <summary>
        /// True if the command is valid to be displayed in the HomePage.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Visibility on the home page follows the command's availability, not any
                // home-specific state.
                return IsAvailable;
            }
        }

        /// <summary>
        /// Command relevance to search criteria.
        /// </summary>
        public int SearchRelevance { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceCommandHomeItem"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="commandId">The command id.</param>
        public WorkspaceCommandHomeItem(IWorkspace workspace, Guid commandId)
        {
            // Workspace is assigned before the command id, and every other constructor chains here
            // before setting the description.
            Workspace = workspace;
            CommandId = commandId;
        }

        /// <summary>
        /// Creates wraper for the specified command id.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="commandId">The command id.</param>
        /// <param name="description">Command detail.</param>
        public WorkspaceCommandHomeItem(IWorkspace workspace, Guid commandId, string description)
        : this(workspace, commandId)
        {
            HomeDescription = description;
        }

        /// <summary>
        /// Creates wraper for the specified command id.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="commandId">The command id.</param>
        /// <param name="descriptionId">The command detail localized string ID.</param>
        public WorkspaceCommandHomeItem(IWorkspace workspace, Guid commandId, int descriptionId)
        : this(workspace, commandId)
        {
            // The description is looked up once at construction, so it does not follow a later
            // language change.
            HomeDescription = TLanguage.GetString(descriptionId);
        }

        /// <summary>
        /// Creates wraper for the specified command id.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="commandId">The command id.</param>
        /// <param name="descriptionId">The command detail localized string ID.</param>
        /// <param name="largeIcon">The large icon to be displayed in the Home Page.</param>
        public WorkspaceCommandHomeItem(IWorkspace workspace, Guid commandId, int descriptionId, ImageSource largeIcon)
            : this(workspace, commandId)
        {
            HomeDescription = TLanguage.GetString(descriptionId);
            // A null icon leaves the field unset so the getter falls back to the command icon.
            if (largeIcon != null)
            {
                m_homeIcon = largeIcon;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Executes the command.
        /// </summary>
        public bool Execute()
        {
            // The result of the base execution is not passed on; this method always returns false
            // whether or not the command ran.
            base.Execute();
            return false;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public bool Execute(IHomeSubItem subItem)
        {
            // Sub items are ignored because this item never has any, so every call runs the same
            // command.
            return Execute();
        }
        #endregion

        #region Members

        /// <summary>
        /// Mechanism to handle a description dependency property.
        /// </summary>
        public static readonly DependencyProperty HomeDescriptionProperty = DependencyProperty.Register("HomeDescription", typeof(string), typeof(WorkspaceCommandHomeItem), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Mechanism to handle a hierarchy description dependency property.
        /// </summary>
        public static readonly DependencyProperty HomeHierarchyProperty = DependencyProperty.Register("HomeHierarchy", typeof(string), typeof(WorkspaceCommandHomeItem), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Mechanism to handle a technology dependency property.
        /// </summary>
        public static readonly DependencyProperty HomeTechnologyProperty = DependencyProperty.Register("HomeTechnology", typeof(TechnologyType), typeof(WorkspaceCommandHomeItem), new PropertyMetadata(TechnologyType.Administration));

        /// <summary>
        /// Mechanism to handle a IsFavorite dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFavoriteProperty = DependencyProperty.Register("IsFavorite", typeof(bool), typeof(WorkspaceCommandHomeItem), new PropertyMetadata(false));

        /// <summary>
        /// Kept outside the dependency property system, so icon changes raise no property change
        /// notification.
        /// </summary>
        private ImageSource m_homeIcon;
        #endregion
    }
}
