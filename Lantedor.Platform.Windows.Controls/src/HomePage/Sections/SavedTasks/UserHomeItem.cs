using Lantedor.Platform.Interfaces.Home;
using Lantedor.Sentinel.Common.Interfaces.Tasks;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks
{
    /// <summary>
    ///  Class that correspond to each home item directly mapped in the Account.Data setting files.
    /// </summary>
    public class UserHomeItem : DependencyObject, ITaskTemplateItem
    {
        #region Public Properties
        /// <summary>
        /// Home Service provider.
        /// </summary>
        public IWorkspace Workspace { get; set; }

        /// <summary>
        /// Task directory path.
        /// </summary>
        public virtual string HomeHierarchy { get { return m_hierarchy; } }

        /// <summary>
        /// Home item group visual header.
        /// </summary>
        public virtual string HomeGroup { get; set; }

        /// <summary>
        /// Guid of the underneath entity. For instance for a camera task, the camera guid. Not to be mistaken with HomeId that is the guid of the task itself.
        /// </summary>
        public virtual Guid EntityGuid { get; }

        /// <summary>
        /// Is task available.
        /// </summary>
        /// <remarks>Logic is source specific.</remarks>
        public virtual bool IsAvailable { get; set; }

        /// <summary>
        /// Is task favorite.
        /// </summary>
        /// <remarks>Logic is source specific.</remarks>
        public virtual bool IsFavorite { get; set; }

        /// <summary>
        /// Is the task GUID valid.
        /// </summary>
        public virtual bool IsValid => true;

        /// <summary>
        /// The task unique ID.
        /// </summary>
        public virtual Guid HomeId { get; }

        /// <summary>
        /// The task favorite icon used in home page.
        /// </summary>
        public virtual System.Windows.Media.ImageSource HomeIcon { get; }

        /// <summary>
        /// The type of the link entity. For instance for a camera, the entity type ID of Camera.
        /// </summary>
        public virtual Guid Type { get; }

        /// <summary>
        /// The task type unique ID.
        /// </summary>
        public virtual Guid TaskType { get; }

        /// <summary>
        /// The task sub type unique ID.
        /// </summary>
        public virtual Guid TaskSubType { get; }

        /// <summary>
        /// The list of sub items.
        /// </summary>
        public virtual List<IHomeSubItem> HomeSubItems { get; }

        /// <summary>
        /// The search relevance - value must be between 0 and 100.
        /// </summary>
        public virtual int SearchRelevance { get; set; }

        /// <inheritdoc cref="IHomeItem.HomeItemType"/>
        public HomeItemType HomeItemType { get; set; }

        /// <inheritdoc cref="IHomeItem.HomeTechnology"/>
        public virtual TechnologyType HomeTechnology => m_technology;

        /// <summary>
        /// List that stores the fields that will appear next to each date in the UI
        /// </summary>
        public List<string> Fields
        {
            // Fields is read-only as a dependency property; only this class and subclasses can set
            // it, through FieldsKey.
            get { return (List<string>)GetValue(FieldsKey.DependencyProperty); }
            set { SetValue(FieldsKey, value); }
        }

        /// <summary>
        /// Name of the task
        /// </summary>
        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        /// <summary>
        /// Dependency property used for the name of the Saved tasks launch bar
        /// </summary>
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(nameof(Name), typeof(string), typeof(UserHomeItem));

        /// <summary>
        /// Never assigned in this class, so HomeHierarchy is empty unless overridden.
        /// </summary>
        private string m_hierarchy = string.Empty;

        private static readonly DependencyPropertyKey FieldsKey = DependencyProperty.RegisterReadOnly(nameof(Fields), typeof(List<string>), typeof(UserHomeItem), new PropertyMetadata(null));

        /// <summary>
        /// Never assigned here, so HomeTechnology is the default enum value unless overridden.
        /// </summary>
        private TechnologyType m_technology;
        #endregion

        #region Constructors
        /// <summary>
        /// Standard constructor.
        /// </summary>
        public UserHomeItem() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Execute the default action associated with the favorite item.
        /// </summary>
        /// <returns>True when the UI should be updated.</returns>
        public virtual bool Execute()
        {
            // Base items do nothing; subclasses override the operations they support.
            return false;
        }

        /// <summary>
        /// Deletes the current task from the task favorites.
        /// </summary>
        /// <returns>True if deleted successfully.</returns>
        public virtual bool Delete()
        {
            return false;
        }

        /// <summary>
        /// Moves the current task to the destination.
        /// </summary>
        public virtual void Move(Guid destinationId, Guid currentTaskGroupLocation)
        {

        }


        /// <inheritdoc />
        public virtual bool Execute(IHomeSubItem subItem)
        {
            return false;
        }

        /// <summary>
        /// Rename the task.
        /// </summary>
        /// <returns>True if renamed successfully.</returns>
        public virtual bool Rename()
        {
            return false;
        }

        #endregion

    }
}
