/*
 * Abstract base for filters that edit one custom field, located by name in the license plate
 * management report settings, through a single typed-field editor. InitializeValue builds the
 * editor by running InitializeField, which first calls TryGetCustomFieldMetadata. The editor
 * starts from SavedValue and, once built, becomes the filter's Content. Each editor change calls
 * the subclass handler first, then assigns the subclass's Criteria to Value. Subclasses supply the
 * criteria object, the field name and the preferred field type.
 */
using System.Linq;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Platform.Windows.Controls.Filters.SingleTypedFieldFilter;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    public abstract class SingleCustomFieldFilter : FilterBase
    {
        /// <summary>
        /// Stays null until InitializeField finds matching metadata. Without a match, no editor is
        /// created and no handler is attached.
        /// </summary>
        protected TypedFieldItem CustomFieldFilter;

        protected abstract Criteria Criteria { get; }
        protected abstract string CustomFieldName { get; }
        protected abstract MetadataType CustomFieldType { get; }
        /// <summary>
        /// Text the editor shows when it is created. A subclass must set it before base
        /// InitializeValue runs for it to take effect.
        /// </summary>
        protected string SavedValue { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (CustomFieldFilter != null)
                {
                    // Detaching the handler stops a still-live editor from calling into this
                    // disposed filter.
                    CustomFieldFilter.ValueChanged -= OnCustomFieldFilterValueChanged;
                }

                base.Dispose(true);
            }
        }

        protected abstract void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e);

        private void OnCustomFieldFilterValueChanged(object sender, TypedFieldEventArgs e)
        {
            // The subclass updates its criteria before Value is assigned, so Value receives the
            // already-updated object.
            CustomFieldFilterValueChangedHandler(sender, e);
            Value = Criteria;
        }

        protected override void InitializeValue()
        {
            InitializeField();
        }

        private void InitializeField()
        {
            if (!TryGetCustomFieldMetadata(out var customFieldMetadata))
            {
                return;
            }

            // Sorts the known values in place so the editor lists them in order. A null list is
            // skipped.
            customFieldMetadata.KnownValues?.Sort();

            CustomFieldFilter = MetadataFilter.GetMetadataTypedFieldItem(Workspace, customFieldMetadata.FieldName, customFieldMetadata.CustomFieldGuid, customFieldMetadata.ValueType, SavedValue, customFieldMetadata.KnownValues);
            if (CustomFieldFilter is TypedFieldItemText itemText)
            {
                // Text editors are limited to 64 characters. Other editor kinds keep their own
                // limits.
                itemText.MaxLength = 64;
            }
            CustomFieldFilter.ValueChanged += OnCustomFieldFilterValueChanged;
            Content = new SingleTypedFieldFilter(CustomFieldFilter);
        }
       
        private bool TryGetCustomFieldMetadata(out Metadata customFieldMetadata)
        {
            customFieldMetadata = null;
            var configuration = Proxy?.EntityManager.SystemConfiguration;
            var systemConfiguration = configuration?.GetLicensePlateManagementSettings();
            if (systemConfiguration?.ReportSettings?.MetadataValues == null)
            {
                return false;
            }

            // The name comparison uses string.Equals, so it is ordinal and case-sensitive.
            var metadataArray = systemConfiguration.ReportSettings.MetadataValues.Where(m => m.FieldName.Equals(CustomFieldName));
            // If several entries share the name, the first one of CustomFieldType wins. For
            // example, [Text "Color", Numeric "Color"] with type Numeric picks the second. A
            // single match is taken whatever its type, and if none of several has the type, the
            // first is taken.
            if (metadataArray.Count() > 1 && metadataArray.Any(x => x.Type == CustomFieldType))
            {
                customFieldMetadata = metadataArray.FirstOrDefault(x => x.Type == CustomFieldType);
            }
            else
            {
                customFieldMetadata = metadataArray.FirstOrDefault();
            }

            return customFieldMetadata != null;
        }
    }
}
