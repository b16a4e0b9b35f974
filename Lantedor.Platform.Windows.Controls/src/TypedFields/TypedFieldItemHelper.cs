using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls.TypedFields
{
    /// <summary>
    /// Provider to helps to create default search TypedFieldItem base class.
    /// </summary>
    public static class TypedFieldItemHelper
    {
        /// <summary>
        /// Creates a new <see cref="TypedFieldItemValueBase"/> instance and initializes it.
        /// </summary>
        /// <param name="workspace">The reference to the workspace needed to get the current system time.</param>
        /// <returns>Null if the type is not supported.</returns>
        public static TypedFieldItemValueBase CreateTypedFieldItem(IWorkspace workspace, CustomFieldType type, string name, object defaultValue)
        {
            // The Guid is empty because no custom field backs this item, and false means no
            // default value list, so only the plain editor types come back.
            var typedFieldItem = GetTypedFieldItem(Guid.Empty, type, false);
            
            if (typedFieldItem != null)
            {
                InitializeTypedFieldItem(workspace, typedFieldItem, name, defaultValue);
                // Runs after initialization so the item reads the DefaultValue set just above;
                // reversing the two would reset to the previous default.
                typedFieldItem.ResetToDefaultValue();
            }

            return typedFieldItem;
        }

        private static TypedFieldItem CreateTypedFieldSearchItemInternal(IWorkspace workspace, Guid customFieldGuid, CustomFieldType type, string name, object defaultValue)
        {
            // This searchable factory turns a DateTime without a value list into a range item, so
            // a search covers a span and not one instant.
            var typedFieldItem = GetSearchableTypedFieldItem(customFieldGuid, type, false);

            if (typedFieldItem != null)
            {
                InitializeTypedFieldItem(workspace, typedFieldItem, name, defaultValue);
                typedFieldItem.ResetToDefaultValue();
            }

            return typedFieldItem;
        }
        
        /// <summary>
        /// Creates a new <see cref="TypedFieldItem"/> instance and initializes it.
        /// </summary>
        /// <param name="workspace">The reference to the workspace needed to get the current system time.</param>
        /// <returns>Null if the type is not searchable.</returns>
        public static TypedFieldItem CreateTypedFieldSearchItem(IWorkspace workspace, CustomFieldType type, string name, object defaultValue)
        {
            return CreateTypedFieldSearchItemInternal(workspace, Guid.Empty, type, name, defaultValue);
        }

        /// <summary>
        /// Creates a new <see cref="TypedFieldItem"/> instance and initializes it.
        /// </summary>
        /// <param name="workspace">The reference to the workspace needed to get the current system time.</param>
        /// <returns>Null if there are no known values and the type is not searchable.</returns>
        public static TypedFieldItem CreateTypedFieldSearchItem(IWorkspace workspace, CustomFieldType type, string name, List<string> knownValues, string defaultValue = null, bool supportMultiSelect = false, bool allowCustomValue = false)
        {
            // With no suggestions this falls back to the plain search item, which can be null for
            // unsearchable types.
            if (knownValues == null || knownValues.Count == 0)
            {
                return CreateTypedFieldSearchItem(workspace, type ,name, defaultValue);
            }
            // Known values always give a text suggestion item, whatever the requested type.
            var item = new TypedFieldItemTextAutoSuggestion(Guid.Empty, knownValues, defaultValue, supportMultiSelect, allowCustomValue);
            InitializeTypedFieldItem(workspace, item, name, defaultValue);
            // Unlike the other factories, this path never calls ResetToDefaultValue, so the item
            // keeps whatever value its constructor set.
            return item;
        }

        /// <summary>
        /// Creates a new <see cref="TypedFieldItem"/> instance and initializes it.
        /// </summary>
        /// <param name="workspace">The reference to the workspace needed to get the current system time.</param>
        /// <returns>Null if the custom field is null or its type is not searchable.</returns>
        public static TypedFieldItem CreateTypedFieldSearchItem(IWorkspace workspace, ICustomField customField, string name, object defaultValue)
        {
            if (customField == null)
            {
                return null;
            }
            return CreateTypedFieldSearchItemInternal(workspace, customField.Guid, customField.ValueType, name, defaultValue);
        }

        public static TypedFieldItem CreateTypedFieldSearchItemAutoSuggestion(IWorkspace workspace, ICustomField customField, string name, List<string> knownValues, string defaultValue = null, bool supportMultiSelect = false, bool allowCustomValue = false)
        {
            if (knownValues == null || knownValues.Count == 0)
            {
                // With no custom field to give a type, the search item defaults to text.
                if(customField == null)
                {
                    return CreateTypedFieldSearchItem(workspace, CustomFieldType.Text, name, defaultValue);
                }
                else
                {
                    return CreateTypedFieldSearchItem(workspace, customField, name, defaultValue);
                }
            }
            // An absent custom field gives an empty Guid, so the item is not tied to any field.
            var item = new TypedFieldItemTextAutoSuggestion(customField != null ? customField.Guid : Guid.Empty, knownValues, defaultValue, supportMultiSelect, allowCustomValue);
            InitializeTypedFieldItem(workspace, item, name, defaultValue);
            return item;
        }

        /// <summary>
        /// Creates a new <see cref="TypedFieldItem"/> instance and initializes it.
        /// </summary>
        /// <param name="workspace">The reference to the workspace needed to get the current system time.</param>
        /// <returns>A text item, with suggestions when known values are given.</returns>
        public static TypedFieldItem CreateTypedFieldSearchItemAutoSuggestion(IWorkspace workspace, string name, List<string> knownValues, string defaultValue = null, bool supportMultiSelect = false, bool allowCustomValue = false)
        {
            return CreateTypedFieldSearchItemAutoSuggestion(workspace, customField: null, name, knownValues, defaultValue, supportMultiSelect, allowCustomValue);
        }

        internal static TypedFieldItem GetSearchableTypedFieldItem(Guid customFieldGuid, CustomFieldType fieldType, bool hasDefaultValueList)
        {
            TypedFieldItem typedFieldItem = null;
            // Checked before the switch so DateTime search items become ranges; a DateTime with a
            // value list falls through to the list item.
            if (!hasDefaultValueList && fieldType == CustomFieldType.DateTime)
            {
                typedFieldItem = new TypedFieldItemRangeDateTime(customFieldGuid);
            }

            if (typedFieldItem == null)
            {
                // Image is left out of this switch, so image fields yield null and cannot be
                // searched.
                switch (fieldType)
                {
                    case CustomFieldType.Text:
                    case CustomFieldType.Numeric:
                    case CustomFieldType.Boolean:
                    case CustomFieldType.DateTime:
                    case CustomFieldType.Decimal:
                    case CustomFieldType.Date:
                    case CustomFieldType.Entity:
                        typedFieldItem = GetTypedFieldItem(customFieldGuid, fieldType, hasDefaultValueList);
                        break;
                }
            }

            return typedFieldItem;
        }

        internal static TypedFieldItemValueBase GetTypedFieldItem(Guid customFieldGuid, CustomFieldType fieldType, bool hasDefaultValueList)
        {
            TypedFieldItemValueBase typedFieldItem = null;
            // Only text, numeric, DateTime and decimal have list variants; other types fall
            // through to their plain item even when a list is requested.
            if (hasDefaultValueList)
            {
                switch (fieldType)
                {
                    case CustomFieldType.Text:
                        typedFieldItem = new TypedFieldItemTextList(customFieldGuid);
                        break;
                    case CustomFieldType.Numeric:
                        typedFieldItem = new TypedFieldItemNumericList(customFieldGuid);
                        break;
                    case CustomFieldType.DateTime:
                        typedFieldItem = new TypedFieldItemDateTimeList(customFieldGuid);
                        break;
                    case CustomFieldType.Decimal:
                        typedFieldItem = new TypedFieldItemDecimalList(customFieldGuid);
                        break;
                }
            }

            if (typedFieldItem == null)
            {
                // A type not named here leaves the result null, which the callers pass back as
                // unsupported.
                switch (fieldType)
                {
                    // Basic field types
                    case CustomFieldType.Text:
                        typedFieldItem = new TypedFieldItemText(customFieldGuid);
                        break;
                    case CustomFieldType.Numeric:
                        typedFieldItem = new TypedFieldItemNumeric(customFieldGuid);
                        break;
                    case CustomFieldType.Decimal:
                        typedFieldItem = new TypedFieldItemDecimal(customFieldGuid);
                        break;
                    case CustomFieldType.Date:
                        typedFieldItem = new TypedFieldItemDate(customFieldGuid);
                        break;
                    case CustomFieldType.DateTime:
                        typedFieldItem = new TypedFieldItemDateTime(customFieldGuid);
                        break;
                    case CustomFieldType.Entity:
                        typedFieldItem = new TypedFieldItemEntity(customFieldGuid);
                        break;
                    case CustomFieldType.Image:
                        typedFieldItem = new TypedFieldItemImage(customFieldGuid);
                        break;
                    case CustomFieldType.Boolean:
                        typedFieldItem = new TypedFieldItemBoolean(customFieldGuid);
                        break;
                }
            }
            return typedFieldItem;
        }

        private static void InitializeTypedFieldItem(IWorkspace workspace, TypedFieldItem item, string name, object defaultValue)
        {
            if (item != null)
            {
                // The workspace is handed over before the name and default are set, and
                // IsInitialized is raised last, after every other property is in place.
                item.Initialize(workspace);
                item.Name = name;
                item.DefaultValue = defaultValue;
                item.IsInitialized = true;
            }
        }
    }
}
