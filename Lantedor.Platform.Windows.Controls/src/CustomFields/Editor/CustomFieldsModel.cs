namespace Lantedor.Platform.Windows.Controls.CustomFields.Editor
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media.Imaging;

    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common.Core.CustomFields;
    using Lantedor.Platform.Common.Enumerations;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
    using Lantedor.Sentinel.Common.XmlBusinessObjects.ExternalSystem.ActiveDirectory;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>
    /// This class represents a model containing all the elements of the custom fields,
    /// it allows properties changes of the different custom fields
    /// </summary>
    [Localizable(false)]
    public class CustomFieldsModel : DependencyObject
    {
        #region DependencyProperties

        /// <summary>
        /// Identifies the AreCustomFieldsSet property
        /// </summary>
        public static readonly DependencyProperty AreCustomFieldsSetProperty =
            DependencyProperty.Register(
            "AreCustomFieldsSet",
            typeof(bool),
            typeof(CustomFieldsModel),
            new UIPropertyMetadata(true, OnPropertyAreCustomFieldsSetChanged));

        /// <summary>
        /// Identifies the CustomFieldItems property
        /// </summary>
        public static readonly DependencyProperty CustomFieldItemsProperty =
            DependencyProperty.Register(
            "CustomFieldItems",
            typeof(ObservableCollection<TypedFieldItemValueBase>),
            typeof(CustomFieldsModel),
            new PropertyMetadata());

        #endregion
        #region Events

        /// <summary>
        /// Event raised when the custom field values change
        /// </summary>
        public event EventHandler<TypedFields.TypedFieldItems.TypedFieldEventArgs> CustomFieldItemValueChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the flag for custom fields
        /// </summary>
        public bool AreCustomFieldsSet
        {
            get { return (bool)GetValue(AreCustomFieldsSetProperty); }
            set { SetValue(AreCustomFieldsSetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the list of user custom field items
        /// </summary>
        public ObservableCollection<TypedFieldItemValueBase> CustomFieldItems
        {
            get { return (ObservableCollection<TypedFieldItemValueBase>)GetValue(CustomFieldItemsProperty); }
            set { SetValue(CustomFieldItemsProperty, value); }
        }

        /// <summary>
        /// Gets the entity guid
        /// will be empty if the model is on a creator
        /// </summary>
        public Guid EntityGuid { get; private set; }

        /// <summary>
        /// Gets the entity type 
        /// </summary>
        public EntityTypeData EntityType { get; private set; }

        /// <summary>
        /// Gets the datastore proxy
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets the workspace
        /// </summary>
        private IWorkspace Workspace { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldsModel"/> class.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="entityGuid">Entity guid.  Must equals Guid.Empty for creator entities</param>
        /// <param name="entityType">Entity type</param>
        /// <exception cref="ArgumentNullException">Thrown if a required parameter is null</exception>
        public CustomFieldsModel(
            IWorkspace workspace,
            Guid entityGuid,
            EntityTypeData entityType)
        {
            // Only the workspace is checked; a workspace whose Proxy is null passes here but
            // LoadCustomFieldList below calls Proxy.GetRelatedCustomFields.
            Guard.ArgumentNotNull(workspace, "workspace");

            Workspace = workspace;
            Proxy = workspace.Proxy;
            EntityGuid = entityGuid;
            EntityType = entityType;
            // The collection must exist before LoadCustomFieldList, which clears and then fills
            // it; the constructor therefore already queries the proxy and reads the entity.
            CustomFieldItems = new ObservableCollection<TypedFieldItemValueBase>();
            LoadCustomFieldList();
        }

        /// <summary>
        /// When a custom field value changes
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnPropertyAreCustomFieldsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomFieldsModel customModel = d as CustomFieldsModel;

            if (customModel != null)
            {
                customModel.OnAreCustomFieldsSetChanged((bool)e.OldValue, (bool)e.NewValue);
            }
        }

        /// <summary>
        /// Raises the CustomFieldValue Changed event when the custom fields become set
        /// </summary>
        /// <param name="oldValue">Old value</param>
        /// <param name="newValue">New value</param>
        private void OnAreCustomFieldsSetChanged(bool oldValue, bool newValue)
        {
            bool oldIsSet = oldValue;
            bool newIsSet = newValue;
            // Only the false to true transition raises the event, so a newly filled entity is
            // reported once; going from set to unset stays silent.
            if (!oldIsSet && newIsSet)
            {
                OnCustomFieldItemValueChanged(this, TypedFields.TypedFieldItems.TypedFieldEventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the Custom Field Item Value Changed event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="source">The <see cref="TypedFields.TypedFieldItems.TypedFieldEventArgs"/> instance containing the event data.</param>
        private void OnCustomFieldItemValueChanged(object sender, TypedFields.TypedFieldItems.TypedFieldEventArgs source)
        {
            if (CustomFieldItemValueChanged != null)
            {
                CustomFieldItemValueChanged(sender, source);
            }
        }

        /// <summary>
        /// Get the custom field image
        /// </summary>
        /// <param name="customField">Custom field to get</param>
        /// <returns>Custom field image</returns>
        public BitmapSource GetCustomFieldImage(Guid customField)
        {
            foreach (var itemValue in CustomFieldItems)
            {
                // The first item with the guid wins, but a match that is not an image item does
                // not stop the search; a later item with the same guid may still supply the image.
                if (itemValue.GuidValue == customField)
                {
                    var itemValueImage = itemValue as TypedFieldItemImage;

                    if (itemValueImage != null)
                    {
                        return itemValueImage.ImageData;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Get the value of a given custom field
        /// </summary>
        /// <param name="customField">Custom field to get</param>
        /// <returns>Custom field value</returns>
        public object GetCustomFieldValue(Guid customField)
        {
            foreach (var itemValue in CustomFieldItems)
            {
                if (itemValue.GuidValue == customField)
                {
                    // The value is taken from the same column pair used when saving, so reading
                    // and saving agree on its form.
                    return itemValue.ToColumnKeyPair().Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Set the value of a given custom field
        /// </summary>
        /// <param name="customFieldGuid">Custom field to set</param>
        /// <param name="value">value</param>
        public void SetCustomFieldValue(Guid customFieldGuid, object value)
        {
            // An unknown guid is ignored without error, and only the first matching item is
            // changed.
            var changedItem = CustomFieldItems.Where(c => c.GuidValue == customFieldGuid).FirstOrDefault();

            if (changedItem != null)
            {
                changedItem.SetValue(value);
            }
        }

        /// <summary>
        /// Indicates if the custom fields are valid
        /// </summary>
        /// <returns><c>True</c> if the custom fields are valid</returns>
        public bool IsValid()
        {
            // When the entity has no custom field values, nothing is checked and the model counts
            // as valid; with an empty list All also returns true.
            if (AreCustomFieldsSet)
            {
                return CustomFieldItems.All(item => item.IsValueValid());
            }

            return true;
        }

        /// <summary>
        /// Loads the user custom fields list from LogicalProxy
        /// </summary>
        public void LoadCustomFieldList()
        {
            // Clearing first detaches and disposes the old items, so a reload never leaves doubled
            // handlers or stale items.
            ClearCustomFieldList();

            // The whole list is rebuilt each time, so any edits not yet saved are replaced by the
            // proxy's current values.
            IList<ICustomField> customFieldList = Proxy.GetRelatedCustomFields(EntityType, true);
            foreach (ICustomField customField in customFieldList)
            {
                AddCustomFieldItem(customField);
            }
        }

        /// <summary>
        /// Saves the user custom fields list to the proxy
        /// </summary>
        /// <param name="entity">Entity being modified</param>
        public void SaveCustomFieldList(IBOEntity entity)
        {
            // A null entity makes the save do nothing at all.
            if (entity != null)
            {
                foreach (var customFieldItem in CustomFieldItems)
                {
                    var customFieldsCachedDataProvider = customFieldItem as ICustomFieldCachedData;
                    if (customFieldsCachedDataProvider != null)
                    {
                        // Items with no entity provider yet get the entity handed to them; items
                        // that already have one save their own extra data.
                        if (customFieldsCachedDataProvider.EntityProvider == null)
                        {
                            customFieldsCachedDataProvider.UpdateExtraData(entity);
                        }
                        else
                        {
                            customFieldsCachedDataProvider.SaveExtraData();
                        }
                    }

                    XmlCustomField.ColumnKeyPair pair = customFieldItem.ToColumnKeyPair();
                    // The column value is written after the extra data is handled, for every item,
                    // including read-only ones.
                    CustomFieldHelper.SetCustomFieldValue(pair.CustomFieldGuid, pair.CustomFieldType, entity, pair.Value);
                }
            }
        }

        /// <summary>
        /// Decides per field whether it may be edited; a field is read-only when the entity is
        /// imported from Active Directory and the field is linked in that directory role, or when
        /// the entity is not running and the field has an owner.
        /// </summary>
        private bool IsCustomFieldReadOnly(ICustomField customField)
        {
            // On a creator EntityGuid is Guid.Empty; if no entity is returned, every field stays
            // editable.
            var item = Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid);

            if (item != null)
            {
                // On an AD entity, the same custom field cannot be editable with 
                // the workspace in Synergis and read-only in ACM at the same time.
                // validate if current entity is imported from Global Directory on AD
                bool isAdSynchronizedEntity = item.Synchronised &&
                                              item.Owners.MasterRoleType == ExternalSystemType.MicrosoftActiveDirectory;

                if (isAdSynchronizedEntity)
                {
                    var externalSystemRole = Proxy.EntityManager.GetEntity<IBORole>(item.Owners.MasterRole);
                    if (externalSystemRole != null)
                    {
                        // read-only if the custom field is filled from AD
                        var adXml = XmlActiveDirectory.Deserialize(externalSystemRole.SpecificXml);
                        // Any link whose guid matches makes the field read-only, whatever its
                        // other settings.
                        foreach (var adCustomField in adXml.UserCustomFieldLinks)
                        {
                            if (adCustomField.CustomFieldGuid == customField.Guid)
                            {
                                return true;
                            }
                        }
                    }
                }

                // read-only when the entity is not running and the custom field has an owner
                if (!item.Running && customField.Owner != Guid.Empty)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a custom field item
        /// </summary>
        /// <param name="customField">Custom field</param>
        private void AddCustomFieldItem(ICustomField customField)
        {
            if (Proxy != null)
            {
                // The read-only flag is set on the field before the item is built, so the item
                // picks it up when it is created.
                customField.IsReadOnly = IsCustomFieldReadOnly(customField);

                TypedFieldItemValueBase valueItem = CustomFieldItemHelper.CreateCustomFieldItem(Workspace, customField, EntityGuid);

                if (valueItem != null)
                {
                    // A creator has no stored values, so its items keep the defaults from their
                    // constructors and AreCustomFieldsSet is not changed.
                    if (EntityGuid != Guid.Empty)
                    {
                        ICustomFieldEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(EntityGuid);
                        if (entity != null)
                        {
                            // This is set again for every field, with the same entity each time;
                            // the first change to true raises CustomFieldItemValueChanged.
                            AreCustomFieldsSet = entity.AreCustomFieldValuesPresent();

                            if (AreCustomFieldsSet)
                            {
                                bool isLightCustomField;
                                object value = CustomFieldHelper.GetCustomFieldValue(Proxy, customField, entity, out isLightCustomField);

                                // Light fields get no value and no extra data here, so they keep
                                // their defaults.
                                if (!isLightCustomField)
                                {
                                    // For fields that are not light versions, a missing value keeps
                                    // the default that the item sets in its constructor
                                    if (value != null)
                                    {
                                        valueItem.SetValue(value);
                                    }

                                    if (valueItem is ICustomFieldCachedData)
                                    {
                                        ICustomFieldCachedData customFieldsCachedData = valueItem as ICustomFieldCachedData;
                                        customFieldsCachedData.InitializeExtraData(entity);
                                    }
                                }
                            }
                        }
                    }

                    // The handler is attached before the item is added, and ClearCustomFieldList
                    // removes it again.
                    valueItem.ValueChanged += OnCustomFieldItemValueChanged;
                    CustomFieldItems.Add(valueItem);
                }
            }
        }

        /// <summary>
        /// Clears the custom fields list
        /// </summary>
        private void ClearCustomFieldList()
        {
            foreach (var item in CustomFieldItems)
            {
                item.ValueChanged -= OnCustomFieldItemValueChanged;
                item.Dispose();
            }

            CustomFieldItems.Clear();
        }

        #endregion
    }
}
