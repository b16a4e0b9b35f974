/*
 * Builds the typed field items that edit or search a custom field. Each public method asks
 * CustomFieldHelper for the field's type descriptor and returns null when there is none. Otherwise
 * it picks an item from the descriptor's Type and IsDefault flag, then fills it from the custom
 * field through InitializeTypedFieldItem. When the descriptor's IsDefault is false, it also loads
 * the descriptor's values as a list. It always calls ResetToDefaultValue last, after DefaultValue
 * has been copied from the custom field.
 */
namespace Lantedor.Platform.Windows.Controls.CustomFields
{
    using System;
    using System.Linq;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Common.Core.CustomFields;
    using Lantedor.Platform.Windows.Controls.TypedFields;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Sentinel.Common.Interfaces.CustomFields;
    using Lantedor.Sentinel.Common.XmlBusinessObjects.SystemConfig;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.XmlBusinessObjects.SystemConfig;

    /// <summary>
    /// Cutom Field item helpers.
    /// </summary>
    public static class CustomFieldItemHelper
    {
        #region Public Methods and Operators

        /// <summary>
        /// Creates a custom field item corresponding
        /// to a custom field.
        /// </summary>
        /// <param name="workspace">The workspace to use to initialize the typed field.</param>
        /// <param name="defaultField">The custom field.</param>
        /// <param name="entityGuid">Entity guid.</param>
        /// <returns>The custom field item.</returns>
        public static TypedFieldItemValueBase CreateCustomFieldItem(
            IWorkspace workspace,
            ICustomField defaultField,
            Guid entityGuid = default(Guid))
        {
            TypedFieldItemValueBase result = null;
            CustomFieldTypeDescriptor descriptor = CustomFieldHelper.GetFieldTypeDescriptor(workspace.Proxy, defaultField);
            if (descriptor != null)
            {
                // The local isDefault is the negation of descriptor.IsDefault, so every branch
                // below that tests it runs only when the descriptor reports IsDefault as false.
                bool isDefault = !descriptor.IsDefault;
                Guid typeGuid = defaultField.Guid;
                CustomFieldType type = descriptor.Type;
                // A String field with IsDefault false gets an auto-suggestion item that is seeded
                // from SupportedValues and the field's DefaultValue. Every other combination goes
                // to the item lookup in the else branch.
                if (isDefault && descriptor.Type == CustomFieldType.String)
                {
                    TypedFieldItem typedFieldItem = TypedFieldItemHelper.CreateTypedFieldSearchItemAutoSuggestion(workspace, defaultField, defaultField.FieldName, descriptor.SupportedValues, defaultField.DefaultValue, false, false);
                    // The 'as' cast gives null if the created item is not a
                    // TypedFieldItemValueBase. InitializeTypedFieldItem then does nothing, and the
                    // reset below is skipped, so the method returns null.
                    result = typedFieldItem as TypedFieldItemValueBase;
                    InitializeTypedFieldItem(workspace, result, defaultField, entityGuid);
                }
                else
                {
                    // The item is chosen from the field's own Guid, the descriptor's Type and the
                    // isDefault flag. The lookup can return null, and the method then returns
                    // null.
                    result = TypedFieldItemHelper.GetTypedFieldItem(typeGuid, type, isDefault);
                    if (result != null)
                    {
                        InitializeTypedFieldItem(workspace, result, defaultField, entityGuid);
                        if (isDefault)
                        {
                            // The values are ordered by Index before their Value is taken. For
                            // example, entries (Index 2, "B") and (Index 0, "A") become the list
                            // ["A", "B"].
                            result.SetValueList(descriptor.Values.OrderBy(c => c.Index).Select(c => c.Value).ToList());
                        }
                    }
                }

                if (result != null)
                {
                    // This must run after InitializeTypedFieldItem has set DefaultValue, so the
                    // reset uses the custom field's default.
                    result.ResetToDefaultValue();
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a custom field item corresponding
        /// to a custom field.
        /// </summary>
        /// <param name="workspace">The workspace to use to initialize the typed field.</param>
        /// <param name="defaultField">The custom field.</param>
        /// <returns>The custom field item.</returns>
        public static TypedFieldItem CreateCustomFieldSearchItem(
            IWorkspace workspace,
            ICustomField defaultField)
        {
            TypedFieldItem result = null;
            CustomFieldTypeDescriptor descriptor = CustomFieldHelper.GetFieldTypeDescriptor(workspace.Proxy, defaultField);
            if (descriptor != null)
            {
                bool isDefault = !descriptor.IsDefault;
                Guid typeGuid = defaultField.Guid;
                CustomFieldType type = descriptor.Type;
                // Search items come from a separate lookup, but the same Guid, Type and isDefault
                // inputs decide them.
                result = TypedFieldItemHelper.GetSearchableTypedFieldItem(typeGuid, type, isDefault);
                if (result != null)
                {
                    // No entity Guid is passed here, so EntityGuid on search items stays
                    // Guid.Empty.
                    InitializeTypedFieldItem(workspace, result, defaultField);
                    if (isDefault)
                    {
                        result.SetValueList(descriptor.Values.OrderBy(c => c.Index).Select(c => c.Value).ToList());
                    }

                    result.ResetToDefaultValue();
                }
            }

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the typed field item
        /// based on the custom field information.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="item">The typed field item to initialize.</param>
        /// <param name="customField">The custom field.</param>
        /// <param name="entityGuid">Entity guid.</param>
        private static void InitializeTypedFieldItem(
            IWorkspace workspace,
            TypedFieldItem item,
            ICustomField customField,
            Guid entityGuid = default(Guid))
        {
            // A null item or field leaves the item untouched. The callers still go on to call
            // SetValueList and ResetToDefaultValue on a non-null item.
            if (item != null && customField != null)
            {
                // The item is initialized with the workspace before any of its properties are
                // assigned from the field.
                item.Initialize(workspace);
                item.Name = customField.FieldName;
                item.Owner = customField.Owner;
                item.GroupName = customField.GroupName;
                item.GroupPriority = customField.GroupPriority;
                item.IsMandatory = customField.Mandatory;
                item.IsInitialized = true;
                item.IsReadOnly = customField.IsReadOnly;
                item.DefaultValue = customField.DefaultValue;
                item.EntityGuid = entityGuid;
            }
        }

        #endregion
    }
}
