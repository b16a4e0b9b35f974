using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Lantedor.Extensions;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Synergis.Windows.Data.Tasks;

namespace Lantedor.Synergis.Windows.Data.Layouts
{
    /// <summary>
    /// Class to handle serialization of a page layout with fields.
    /// </summary>
    public abstract class FieldLayout : PageLayoutBase
    {
        private IList<double> m_columnWidths;
        private List<string> m_visibleFields;
        private SortDescriptionCollection m_sortDescriptions;

        private List<string> m_visibleSecondaryFields;
        private IList<double> m_columnSecondaryWidths;
        private SortDescriptionCollection m_sortSecondaryDescriptions;

        private List<FieldPreference> m_fieldPreferences;
        private List<FieldPreference> m_fieldSecondaryPreferences;

        private bool m_isInitialized;
        private bool m_isSecondaryInitialized;

        #region Properties
        /// <summary>
        /// Checks if the layout has fields saved.
        /// </summary>
        public bool HasFields { get; protected set; }

        /// <summary>
        /// Checks if the layout has secondary layout saved.
        /// </summary>
        public bool HasSecondaryFields { get; private set; }

        /// <summary>
        /// Checks if the secondary layout is initialized and thus can be saved.
        /// </summary>
        public bool IsSecondaryInitialized
        {
            get
            {
                return m_isSecondaryInitialized;
            }
        }

        /// <summary>
        /// Gets the visible fields.
        /// </summary>
        public IReadOnlyCollection<string> VisibleFields
        {
            get { return m_visibleFields; }
        }

        /// <summary>
        /// Gets the visible secondary fields.
        /// </summary>
        public IReadOnlyCollection<string> VisibleSecondaryFields
        {
            get { return m_visibleSecondaryFields; }
        }

        /// <summary>
        /// Gets the sort descriptions.
        /// </summary>
        public virtual SortDescriptionCollection SortDescriptions
        {
            get { return m_sortDescriptions; }
        }

        /// <summary>
        /// Gets the sort descriptions for secondary fields.
        /// </summary>
        public SortDescriptionCollection SortSecondaryDescriptions
        {
            get { return m_sortSecondaryDescriptions; }
        }

        /// <summary>
        /// Gets the current page task type.
        /// </summary>
        protected Guid TaskTypeId
        {
            get
            {
                // Only pages that implement IUserTaskPage can store per-user preferences; the
                // others get Guid.Empty, which turns off loading and saving.
                IUserTaskPage page = this as IUserTaskPage;

                if (page == null || page.TaskType == null)
                {
                    Debug.WriteLine("The page does not inherit from IUserTaskPage. The data set will not be saved in the user properties.");
                    return Guid.Empty;
                }

                return TaskProvider.GetTaskGuid(page.TaskType);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        protected FieldLayout()
        {
            m_visibleFields = new List<string>();
            m_columnWidths = new List<double>();
            m_sortDescriptions = new SortDescriptionCollection();

            m_visibleSecondaryFields = new List<string>();
            m_columnSecondaryWidths = new List<double>();
            m_sortSecondaryDescriptions = new SortDescriptionCollection();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The callback on the UpdateDS once completed.
        /// </summary>
        /// <param name="asyncResult">The result.</param>
        private void OnUpdateDSCompleted(IAsyncResult asyncResult)
        {
            Workspace.Proxy.EntityManager.EndUpdateDS(asyncResult);
        }

        /// <summary>
        /// Gets the fields ordered
        /// </summary>
        /// <param name="fields">Current fields.</param>
        /// <returns></returns>
        public virtual IEnumerable<IField> GetFields(IEnumerable<IField> fields)
        {
            ChangeFieldsVisibility(fields, m_visibleFields);
            // Widths are matched to the ordered fields by position: widths [120, 80] with order
            // [B, A] give B 120 and A 80; fields past the end of the list keep their width.
            IEnumerable<IField> orderedField = GetFieldsOrder(fields, m_visibleFields);
            if (orderedField != null)
            {
                int index = 0;

                foreach (IField field in orderedField)
                {
                    if (index < m_columnWidths.Count)
                    {
                        field.Width = m_columnWidths[index];
                    }                    

                    index++;
                }
            }
            return orderedField;
        }

        /// <summary>
        /// Gets the fields ordered
        /// </summary>
        /// <param name="fields">Current fields.</param>
        /// <returns></returns>
        public virtual IEnumerable<IField> GetSecondaryFields(IEnumerable<IField> fields)
        {
            ChangeFieldsVisibility(fields, m_visibleSecondaryFields);
            IEnumerable<IField> orderedField = GetFieldsOrder(fields, m_visibleSecondaryFields);

            if (orderedField != null)
            {
                int index = 0;

                foreach (IField field in orderedField)
                {
                    if (index < m_columnSecondaryWidths.Count)
                    {
                        field.Width = m_columnSecondaryWidths[index];
                    }

                    index++;
                }
            }
            return orderedField;
        }

        /// <summary>
        /// Loads the last used field category based on a layout and a list of properties.
        /// </summary>
        /// <param name="fields">The fields to be initialized.</param>
        public virtual void InitializeFields(IEnumerable<IField> fields)
        {
            SortDescriptionCollection sortDescriptions = null;

            LoadFieldPreferences(fields, ref m_fieldPreferences, ref sortDescriptions, false);

            // A layout saved with the page wins over the user's stored preferences: these only
            // fill visible fields and sorting when ApplySerializationData supplied none.
            if (!HasFields)
            {
                if (sortDescriptions != null)
                {
                    m_sortDescriptions = sortDescriptions;
                }

                UpdateVisibleFields(m_fieldPreferences, m_visibleFields);
            }

            // Update calls are ignored until this flag is set, so changes made by the grid before
            // initialization are never saved.
            m_isInitialized = true;
        }

        /// <summary>
        /// Loads the last used field category based on a layout and a list of properties.
        /// </summary>
        /// <param name="fields">The fields to be initialized.</param>
        public virtual void InitializeSecondaryFields(IEnumerable<IField> fields)
        {
            SortDescriptionCollection sortDescriptions = null;

            LoadFieldPreferences(fields, ref m_fieldSecondaryPreferences, ref sortDescriptions, true);

            if (!HasSecondaryFields)
            {
                if (sortDescriptions != null)
                {
                    m_sortSecondaryDescriptions = sortDescriptions;
                }

                UpdateVisibleFields(m_fieldSecondaryPreferences, m_visibleSecondaryFields);
            }

            m_isSecondaryInitialized = true;
        }

        /// <summary>
        /// Updates the layout with the fields
        /// </summary>
        /// <param name="fields">The fields to save.</param>
        /// <param name="sortDescriptions">The columns sorting.</param>
        public virtual void UpdateFields(IEnumerable<IField> fields, IEnumerable<SortDescription> sortDescriptions)
        {
            if (!m_isInitialized)
            {
                return;
            }

            UpdateVisibleFields(fields, ref m_visibleFields);
            UpdateColumnWidths(fields, ref m_columnWidths);
            UpdateSortDescriptions(sortDescriptions, ref m_sortDescriptions);
            // IsDirty is set before the preference update, and it is set even when nothing
            // changed.
            IsDirty = true;
            UpdateFieldPreferences(ref m_fieldPreferences, m_visibleFields, false);
        }

        /// <summary>
        /// Updates the layout with the secondary fields
        /// </summary>
        /// <param name="secondaryFields">The secondary fields to save.</param>
        /// <param name="sortDescriptions">The columns sorting.</param>
        public virtual void UpdateSecondaryFields(IEnumerable<IField> secondaryFields, IEnumerable<SortDescription> sortDescriptions)
        {
            if (!m_isSecondaryInitialized)
            {
                return;
            }

            UpdateVisibleFields(secondaryFields, ref m_visibleSecondaryFields);
            UpdateColumnWidths(secondaryFields, ref m_columnSecondaryWidths);
            UpdateSortDescriptions(sortDescriptions, ref m_sortSecondaryDescriptions, true);
            IsDirty = true;
            UpdateFieldPreferences(ref m_fieldSecondaryPreferences, m_visibleSecondaryFields, true);
        }

        /// <summary>
        /// Updates the layout with the fields
        /// </summary>
        /// <param name="fields">The fields to save.</param>
        /// <param name="sortDescriptions">The columns sorting.</param>
        public virtual void UpdateFields(IEnumerable<string> fields, IEnumerable<SortDescription> sortDescriptions)
        {
            if (!m_isInitialized)
            {
                return;
            }
            // The string overloads change no widths, so widths stay from the last update that had
            // IField values.
            UpdateVisibleFields(fields.ToList(), ref m_visibleFields);
            UpdateSortDescriptions(sortDescriptions, ref m_sortDescriptions);
            IsDirty = true;
            UpdateFieldPreferences(ref m_fieldPreferences, m_visibleFields, false);
        }

        /// <summary>
        /// Updates the layout with the secondary fields
        /// </summary>
        /// <param name="fields">The secondary fields to save.</param>
        /// <param name="sortDescriptions">The columns sorting.</param>
        public virtual void UpdateSecondaryFields(IEnumerable<string> fields, IEnumerable<SortDescription> sortDescriptions)
        {
            if (!m_isSecondaryInitialized)
            {
                return;
            }
            UpdateVisibleFields(fields.ToList(), ref m_visibleSecondaryFields);
            UpdateSortDescriptions(sortDescriptions, ref m_sortSecondaryDescriptions, true);
            IsDirty = true;
            UpdateFieldPreferences(ref m_fieldSecondaryPreferences, m_visibleSecondaryFields, true);
        }

        /// <summary>
        /// Applies given serialization data.
        /// </summary>
        /// <param name="data">The deserialized data.</param>
        protected override void ApplySerializationData(PageLayoutBaseSerializationData data)
        {
            base.ApplySerializationData(data);
            var tileData = data as FieldLayoutSerializationData;

            if (tileData != null)
            {
                if (tileData.VisibleFields != null)
                {
                    // Null names are dropped so that every entry matches a field by name. Widths
                    // are kept as they are, because they line up with the visible columns by
                    // position.
                    foreach (string visibleField in tileData.VisibleFields)
                    {
                        if (visibleField != null)
                        {
                            m_visibleFields.Add(visibleField);
                        }
                    }
                }

                if (tileData.VisibleSecondaryFields != null)
                {
                    foreach (string visibleField in tileData.VisibleSecondaryFields)
                    {
                        if (visibleField != null)
                        {
                            m_visibleSecondaryFields.Add(visibleField);
                        }
                    }
                }

                // Loaded values are added to the lists built in the constructor, so a second call
                // would add them twice.
                if (tileData.ColumnWidths != null)
                {
                    foreach (double columnWidth in tileData.ColumnWidths)
                    {
                        m_columnWidths.Add(columnWidth);
                    }
                }

                if (tileData.SecondaryColumnWidths != null)
                {
                    foreach (double columnWidth in tileData.SecondaryColumnWidths)
                    {
                        m_columnSecondaryWidths.Add(columnWidth);
                    }
                }

                if (tileData.SortDescriptions != null)
                {
                    foreach (SortDescription sortDescription in tileData.SortDescriptions)
                    {
                        m_sortDescriptions.Add(sortDescription);
                    }
                }

                if (tileData.SortSecondaryDescriptions != null)
                {
                    foreach (SortDescription sortDescription in tileData.SortSecondaryDescriptions)
                    {
                        m_sortSecondaryDescriptions.Add(sortDescription);
                    }
                }

                // Both flags are set whenever the data is of this type, even if its lists are null
                // or empty.
                HasFields = true;
                HasSecondaryFields = true;
            }
        }

        /// <summary>
        /// CreateTaskFieldsPreference
        /// </summary>
        /// <returns>The task fields preference</returns>
        protected virtual TaskFieldsPreference CreateTaskFieldsPreference()
        {
            return new TaskFieldsPreference();
        }

        ///<inheritdoc />
        protected override void FillSerializationData(PageLayoutBaseSerializationData data)
        {
            base.FillSerializationData(data);
            var tileData = data as FieldLayoutSerializationData;

            if (tileData != null)
            {
                // Alarm pages write the secondary list's fields and widths into the primary slots
                // as well, so the primary entries of an alarm page hold a copy of the secondary
                // layout.
                if (IsAlarmPage(tileData.GetType()))
                {
                    tileData.VisibleFields = new VisibleFieldCollection(m_visibleSecondaryFields);
                    tileData.ColumnWidths = new ColumnWidthsCollection(m_columnSecondaryWidths);
                }
                else
                {
                    tileData.VisibleFields = new VisibleFieldCollection(m_visibleFields);
                    tileData.ColumnWidths = new ColumnWidthsCollection(m_columnWidths);
                }

                tileData.VisibleSecondaryFields = new VisibleFieldCollection(m_visibleSecondaryFields);
                tileData.SecondaryColumnWidths = new ColumnWidthsCollection(m_columnSecondaryWidths);
                tileData.SortDescriptions = new SortDescriptionCollection();

                foreach (SortDescription sortDescription in m_sortDescriptions)
                {
                    tileData.SortDescriptions.Add(sortDescription);
                }

                tileData.SortSecondaryDescriptions = new SortDescriptionCollection();

                foreach (SortDescription sortDescription in m_sortSecondaryDescriptions)
                {
                    tileData.SortSecondaryDescriptions.Add(sortDescription);
                }
            }
        }

        /// <summary>
        /// This methods is used to initialize the preferences for a certain task
        /// </summary>
        /// <param name="taskFieldsPreference">The task fields preference.</param>
        /// <param name="fieldPreferences">The field preferences.</param>
        /// <param name="sortDescriptions">The sort descriptions.</param>
        /// <param name="isSecondary">Indicates if we are loading the primary or secondary preferences.</param>
        protected virtual void LoadTaskFieldPreferences(TaskFieldsPreference taskFieldsPreference, List<FieldPreference> fieldPreferences, SortDescriptionCollection sortDescriptions, bool isSecondary)
        {
            if (isSecondary)
            {
                fieldPreferences.AddRange(taskFieldsPreference.SecondaryFieldsPreference);
                taskFieldsPreference.SecondaryFieldsSorting.ForEach(x => sortDescriptions.Add(x));
            }
            else
            {
                fieldPreferences.AddRange(taskFieldsPreference.FieldsPreference);
                taskFieldsPreference.FieldsSorting.ForEach(x => sortDescriptions.Add(x));
            }
        }

        /// <summary>
        /// Saves the task fields preference
        /// </summary>
        /// <param name="taskFieldPreferenceManipulationFunc">The function that updates the task fields preference.</param>
        protected void SaveTaskFieldPreferences(Func<TaskFieldsPreference, TaskFieldsPreference> taskFieldPreferenceManipulationFunc)
        {
            Guid taskType = TaskTypeId;
            // Pages that are not IUserTaskPage, or have no task type, never save preferences.
            if (taskType.IsEmpty())
            {
                Debug.WriteLine("FieldLayout SaveTaskFieldPreferences: No task type.");
                return;
            }

            IBOUser currentUser = Workspace.Proxy.EntityManager.CurrentUser;
            if (currentUser == null)
            {
                return;
            }

            // The user record is read again from its XML on every save, so each save starts from
            // the last stored state and not from a copy held by this layout.
            XmlUser userData = XmlUser.Deserialize(currentUser.XmlData);
            // This is a copy of the list; the preference object found below is shared by both
            // lists, so IndexOf finds it by reference.
            var taskFieldsPreferences = new List<TaskFieldsPreference>(userData.TasksFieldsPreference);

            TaskFieldsPreference taskFieldsPreference = GetTaskFieldsPreference(userData, taskType);
            if (taskFieldsPreference == null)
            {
                taskFieldsPreference = CreateTaskFieldsPreference();
                taskFieldsPreference.Task = taskType;
                taskFieldsPreferences.Add(taskFieldsPreference);
            }

            // The delegate may change the object and return it, or return a new one; either way it
            // replaces the old entry at the same position.
            var updatedTaskFieldsPreferences = taskFieldPreferenceManipulationFunc(taskFieldsPreference);
            var taskFieldsPreferenceIndex = taskFieldsPreferences.IndexOf(taskFieldsPreference);
            // A new preference was appended above, so it is always found; the index only keeps the
            // entry in its place when it is replaced.
            if (taskFieldsPreferenceIndex > -1)
            {
                taskFieldsPreferences.Remove(taskFieldsPreference);
                taskFieldsPreferences.Insert(taskFieldsPreferenceIndex, updatedTaskFieldsPreferences);
            }

            userData.TasksFieldsPreference = taskFieldsPreferences;

            currentUser.XmlData = userData.Serialize();
            // The update runs asynchronously and its result is only ended in OnUpdateDSCompleted,
            // so the caller does not wait for the save.
            Workspace.Proxy.EntityManager.BeginUpdateDS(OnUpdateDSCompleted, null);
        }

        /// <summary>
        /// Update columns visible
        /// </summary>
        /// <param name="fields">Current fields.</param>
        /// <param name="visibleFields">List of fields.</param>
        private void ChangeFieldsVisibility(IEnumerable<IField> fields, IList<string> visibleFields)
        {
            if (fields == null)
            {
                return;
            }

            // An empty list means no layout has been set, so the fields keep their own visibility.
            if (visibleFields.Count > 0)
            {
                foreach (IField f in fields)
                {
                    f.IsVisible = visibleFields.Contains(f.Name);
                }
            }
        }

        /// <summary>
        /// Finds new added fields and adds them to the end of the preferences list so their preference can be saved
        /// </summary>
        /// <param name="fields">The current fields</param>
        /// <param name="fieldPreferences">The existing field preferences</param>
        private void FindNewFields(IEnumerable<IField> fields, IList<FieldPreference> fieldPreferences)
        {
            var fieldsToAdd = new List<IField>();
            foreach (IField field in fields)
            {
                bool isNewField = true;
                foreach (FieldPreference fieldPreference in fieldPreferences)
                {
                    if (field.Name == fieldPreference.FieldName)
                    {
                        isNewField = false;
                        break;
                    }
                }
                if (isNewField)
                {
                    fieldsToAdd.Add(field);
                }
            }
            foreach (IField field in fieldsToAdd)
            {
                fieldPreferences.Add(new FieldPreference { FieldName = field.Name, IsVisible = field.IsVisible });
            }
        }

        /// <summary>
        /// Get the ordered fields.
        /// </summary>
        /// <param name="fieldsToOrder">Fields to be ordered.</param>
        /// <param name="visibleFields">Fields visible.</param>
        /// <returns></returns>
        private IEnumerable<IField> GetFieldsOrder(IEnumerable<IField> fieldsToOrder, IList<string> visibleFields)
        {
            List<IField> orderedField;

            if (visibleFields.Count > 0)
            {
                orderedField = new List<IField>();

                // Visible names that no current field matches are skipped, and fields that are not
                // named do not appear in the result.
                foreach (string columnName in visibleFields)
                {
                    foreach (IField field in fieldsToOrder)
                    {
                        if (field.Name == columnName)
                        {
                            orderedField.Add(field);
                        }
                    }
                }
            }
            else
            {
                // With no visible names, every field is returned in its current order.
                orderedField = new List<IField>(fieldsToOrder);
            }

            return orderedField;
        }

        /// <summary>
        /// Tries to get the task preference for the task type
        /// </summary>
        /// <param name="userData">The user data</param>
        /// <param name="taskType">The task type property</param>
        /// <returns></returns>
        private TaskFieldsPreference GetTaskFieldsPreference(XmlUser userData, Guid taskType)
        {
            if (taskType.IsEmpty())
            {
                return null;
            }

            var tasksFieldsPreferences = new List<TaskFieldsPreference>(userData.TasksFieldsPreference);
            foreach (TaskFieldsPreference taskFieldsPreference in tasksFieldsPreferences)
            {
                if (taskFieldsPreference.Task == taskType)
                {
                    return taskFieldsPreference;
                }
            }
            return null;
        }

        /// <summary>
        /// Loads the field preferences
        /// </summary>
        /// <param name="fields">The fields</param>
        /// <param name="fieldPreferences">The fieldPreferences</param>
        /// <param name="sortDescriptions">The sortDescriptions</param>
        /// <param name="isSecondary">Indicates if we are refering to the primary fields or secondary fields.</param>
        private void LoadFieldPreferences(IEnumerable<IField> fields, ref List<FieldPreference> fieldPreferences, ref SortDescriptionCollection sortDescriptions, bool isSecondary)
        {
            try
            {
                Guid taskType = TaskTypeId;

                // Without a task type, a user or a stored preference for the task, the preferences
                // come from the current fields below.
                if (!taskType.IsEmpty() && !IsDisposed)
                {
                    IBOUser currentUser = Workspace.Proxy.EntityManager.CurrentUser;
                    if (currentUser != null)
                    {
                        XmlUser userData = XmlUser.Deserialize(currentUser.XmlData);
                        TaskFieldsPreference taskFieldsPreference = GetTaskFieldsPreference(userData, taskType);

                        if (taskFieldsPreference != null)
                        {
                            // New instances are handed back through the ref parameters, so the
                            // caller only takes them when a stored preference for this task
                            // exists.
                            fieldPreferences = new List<FieldPreference>();
                            sortDescriptions = new SortDescriptionCollection();
                            LoadTaskFieldPreferences(taskFieldsPreference, fieldPreferences, sortDescriptions, isSecondary);
                            // Fields added since the preference was saved are appended with their
                            // current visibility, so they get a slot that can be saved.
                            FindNewFields(fields, fieldPreferences);
                        }
                    }
                }

                if (fieldPreferences == null)
                {
                    fieldPreferences = new List<FieldPreference>();
                    foreach (IField field in fields)
                    {
                        // With no stored preference, shared fields start hidden whatever their own
                        // visibility.
                        fieldPreferences.Add(new FieldPreference { FieldName = field.Name, IsVisible = field.IsVisible && !(field is SharedField) });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceError(ex);
                if (fieldPreferences == null)
                {
                    fieldPreferences = new List<FieldPreference>();
                }
            }
        }

        /// <summary>
        /// Saves the preferences
        /// </summary>
        /// <param name="fieldPreferences">The fields property.</param>
        /// <param name="isSecondary">Indicates if we are saving the primary fields or secondary fields.</param>
        private void SaveFieldPreferences(IList<FieldPreference> fieldPreferences, bool isSecondary)
        {
            SaveTaskFieldPreferences(taskFieldsPreference =>
            {
                if (isSecondary)
                {
                    taskFieldsPreference.SecondaryFieldsPreference = fieldPreferences.ToList();
                }
                else
                {
                    taskFieldsPreference.FieldsPreference = fieldPreferences.ToList();
                }
                return taskFieldsPreference;
            });
        }

        /// <summary>
        /// Save the fields
        /// </summary>
        /// <param name="sortDescriptions">The fields property.</param>
        /// <param name="isSecondary">Indicates if we are saving the primary sort descriptions or secondary sort descriptions.</param>
        private void SaveSortDescriptionsPreferences(SortDescriptionCollection sortDescriptions, bool isSecondary = false)
        {
            SaveTaskFieldPreferences(taskFieldsPreference =>
            {
                var collectionToSave = new SortDescriptionCollection();
                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    collectionToSave.Add(sortDescription);
                }

                if (isSecondary)
                {
                    taskFieldsPreference.SecondaryFieldsSorting = collectionToSave;
                }
                else
                {
                    taskFieldsPreference.FieldsSorting = collectionToSave;
                }
                return taskFieldsPreference;
            });
        }

        /// <summary>
        /// Update columns width.
        /// </summary>
        /// <param name="fields">Current fields.</param>
        /// <param name="columnsWidth">List of columns width.</param>
        private void UpdateColumnWidths(IEnumerable<IField> fields, ref IList<double> columnsWidth)
        {
            columnsWidth.Clear();
            // The cast to Field throws if an IField of another type is passed in. Only visible
            // columns get a width, so the widths stay in step with the visible field list.
            foreach (Field f in fields)
            {
                if (f.IsVisible)
                {
                    columnsWidth.Add(f.Width);
                }
            }
        }

        /// <summary>
        /// Updates the field preferences list and update the SerializationData property.
        /// </summary>
        /// <param name="fieldPreferences">The current fields categories.</param>
        /// <param name="visibleFields">The visible fields</param>
        /// <param name="isSecondary">Indicates if we are updating the primary fields or secondary fields.</param>
        private void UpdateFieldPreferences(ref List<FieldPreference> fieldPreferences, IList<string> visibleFields, bool isSecondary)
        {
            bool isDirty = false;

            // A null list counts as dirty, but the rebuild below then walks fieldPreferences, so
            // this path expects InitializeFields to have filled the list first.
            if (fieldPreferences == null)
            {
                isDirty = true;
            }
            else
            {
                // Preferences are in sync only when the first N entries match the visible fields
                // by name and order and are all visible, and every later entry is hidden. For
                // example, visible [A, B] with preferences [A+, B+, C-] is clean, while [B+, A+,
                // C-] or [A+, B+, C+] is dirty.
                for (var i = 0; i < fieldPreferences.Count; i++)
                {
                    if (i < visibleFields.Count)
                    {
                        if (fieldPreferences[i].FieldName != visibleFields[i] || !fieldPreferences[i].IsVisible)
                        {
                            isDirty = true;
                            break;
                        }
                    }
                    else if (fieldPreferences[i].IsVisible)
                    {
                        isDirty = true;
                        break;
                    }
                }
            }

            if (isDirty)
            {
                // we redo the whole list 
                var newFieldPreferences = new List<FieldPreference>();

                // adding visible field object to the list
                foreach (string visibleField in visibleFields)
                {
                    // A preference is picked up once for every visible name that matches it, so a
                    // name listed twice in visibleFields adds the same object twice.
                    foreach (var fieldPreference in fieldPreferences)
                    {
                        if (fieldPreference.FieldName == visibleField)
                        {
                            // These are the stored preference objects themselves, so their
                            // IsVisible flags change in place before the list is rebuilt.
                            fieldPreference.IsVisible = true;
                            newFieldPreferences.Add(fieldPreference);
                        }
                    }
                }

                // adding invisible field object to the list
                foreach (var fieldPreference in fieldPreferences)
                {
                    // This membership check compares references, so only the objects taken in the
                    // loop above are left out here; hidden fields keep their stored order after
                    // the visible ones.
                    if (!newFieldPreferences.Contains(fieldPreference))
                    {
                        fieldPreference.IsVisible = false;
                        newFieldPreferences.Add(fieldPreference);
                    }
                }

                // The caller's field is swapped for the rebuilt list through the ref parameter,
                // and that same list is what gets saved.
                fieldPreferences = new List<FieldPreference>(newFieldPreferences);
                SaveFieldPreferences(fieldPreferences, isSecondary);
            }
        }

        /// <summary>
        /// Update sort descriptions.
        /// </summary>
        /// <param name="sortDescriptions">The sort descriptions.</param>
        /// <param name="sortDescriptionCollection">The sort description collection</param>
        /// <param name="isSecondary">Indicates if we are updating the primary sort descriptions or secondary sort descriptions.</param>
        private void UpdateSortDescriptions(IEnumerable<SortDescription> sortDescriptions, ref SortDescriptionCollection sortDescriptionCollection, bool isSecondary = false)
        {
            // An unchanged sort order returns here before anything is cleared or saved, so
            // re-applying the same sorting costs no write to the user's stored preferences.
            if (sortDescriptions.SequenceEqual(sortDescriptionCollection))
            {
                return;
            }

            sortDescriptionCollection.Clear();
            foreach (SortDescription sortDescription in sortDescriptions)
            {
                sortDescriptionCollection.Add(sortDescription);
            }

            // Each changed sort order starts its own save of the user record, separate from the
            // save of field preferences.
            SaveSortDescriptionsPreferences(sortDescriptionCollection, isSecondary);
        }

        /// <summary>
        /// Update columns visible
        /// </summary>
        private void UpdateVisibleFields(IEnumerable<FieldPreference> fieldPreferences, List<string> visibleFields)
        {
            visibleFields.Clear();

            foreach (FieldPreference fieldPreference in fieldPreferences)
            {
                if (fieldPreference.IsVisible)
                {
                    visibleFields.Add(fieldPreference.FieldName);
                }
            }
        }

        /// <summary>
        /// Update columns visible
        /// </summary>
        /// <param name="fields">Current fields.</param>
        /// <param name="visibleFields">List of fields.</param>
        private void UpdateVisibleFields(IEnumerable<IField> fields, ref List<string> visibleFields)
        {
            visibleFields.Clear();
            foreach (IField field in fields)
            {
                if (field.IsVisible)
                {
                    visibleFields.Add(field.Name);
                }
            }
        }

        /// <summary>
        /// Update columns visible
        /// </summary>
        /// <param name="fields">Current fields.</param>
        /// <param name="visibleFields">List of fields.</param>
        private void UpdateVisibleFields(IEnumerable<string> fields, ref List<string> visibleFields)
        {
            visibleFields.Clear();
            visibleFields.AddRange(fields);
        }

        /// <summary>
        /// Checks if a page is an alarm page
        /// </summary>
        /// <param name="memberInfo">The current type</param>
        /// <returns></returns>
        private static bool IsAlarmPage(Type memberInfo)
        {
            // The surrogate attribute names the page type that the data stands for; an alarm page
            // is one whose type implements IAlarmPage.
            var typeAttributes = (Lantedor.Epsilon.Common.Interfaces.Serialization.SerializationServiceSurrogateAttribute)Attribute.GetCustomAttribute(memberInfo, typeof(Lantedor.Epsilon.Common.Interfaces.Serialization.SerializationServiceSurrogateAttribute));

            if (typeAttributes == null)
            {
                return false;
            }
            else
            {
                return typeAttributes.Type.GetInterfaces().Contains(typeof(IAlarmPage));
            }
        }
        #endregion

        #region FieldLayoutSerializationData
        /// <summary>
        /// Class to serialize/deserialize PageLayoutBase data.
        /// </summary>
        [DataContract(Name = "FieldsLayout", Namespace = "Lantedor.Synergis.Tiles.Layouts")]
        protected class FieldLayoutSerializationData : PageLayoutBaseSerializationData
        {
            /// <summary>
            /// Gets or sets the size of the columns.
            /// </summary>
            /// <value>
            /// The size of the columns.
            /// </value>
            [DataMember(Name = "ColumnWidths")]
            public ColumnWidthsCollection ColumnWidths { get; set; }

            /// <summary>
            /// Gets or sets the size of the secondary columns.
            /// </summary>
            [DataMember(Name = "SecondaryColumnWidths")]
            public ColumnWidthsCollection SecondaryColumnWidths { get; set; }

            /// <summary>
            /// Gets or sets the sort descriptions.
            /// </summary>
            /// <value>
            /// The sort descriptions.
            /// </value>
            [DataMember(Name = "SortDescriptions")]
            public SortDescriptionCollection SortDescriptions { get; set; }

            /// <summary>
            /// Gets or sets the secondary sort descriptions.
            /// </summary>
            [DataMember(Name = "SortSecondaryDescriptions")]
            public SortDescriptionCollection SortSecondaryDescriptions { get; set; }

            /// <summary>
            /// Gets or sets the visible fields.
            /// </summary>
            /// <value>
            /// The visible fields.
            /// </value>
            [DataMember(Name = "VisibleFields")]
            public VisibleFieldCollection VisibleFields { get; set; }

            /// <summary>
            /// Gets or sets the secondary visible fields.
            /// </summary>
            [DataMember(Name = "VisibleSecondaryFields")]
            public VisibleFieldCollection VisibleSecondaryFields { get; set; }
        }
        #endregion

        #region ColumnsWidthCollection
        /// <summary>
        /// Specific class to have an array of Column width in the xml serializer (to distinct it from a VisibleField array)
        /// </summary>
        [CollectionDataContract(ItemName = "ColumnWidths")]
        protected class ColumnWidthsCollection : List<double>
        {
            /// <summary>
            /// The constructor
            /// </summary>
            public ColumnWidthsCollection()
            { }

            /// <summary>
            /// The constructor.
            /// </summary>
            public ColumnWidthsCollection(IEnumerable<double> columnWidths)
                : base(columnWidths)
            { }
        }
        #endregion

        #region VisibleFieldCollection
        /// <summary>
        /// Specific class to have an array of VisibleFields in the xml serializer
        /// </summary>
        [CollectionDataContract(ItemName = "VisibleField")]
        protected class VisibleFieldCollection : List<string>
        {
            /// <summary>
            /// The constructor
            /// </summary>
            public VisibleFieldCollection()
            { }

            /// <summary>
            /// The constructor.
            /// </summary>
            public VisibleFieldCollection(IEnumerable<string> visibleFields)
                : base(visibleFields)
            { }
        }
        #endregion
    }
}
