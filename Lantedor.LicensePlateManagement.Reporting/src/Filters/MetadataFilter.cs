/*
 * Builds a report filter whose criteria are name/value pairs over metadata fields defined in the
 * license plate management report settings. SetParameters picks the accepted MetadataType values,
 * and EnsureResourcesInitialized then turns the matching configured fields into input items and
 * fills the "add field" context menu. Choosing a menu entry adds its item to the filter view and
 * to m_criteria and subscribes to the item's events. Each later value edit rebuilds m_criteria
 * through RefreshValue. Value points at m_criteria while it has entries and is null otherwise;
 * because initialization runs only once, SetParameters must be called before it.
 */
using Lantedor.LicensePlateManagement.Common;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.TypedFields;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Reporting.AutoVu.LprAnnotationField;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.LicensePlateManagement.Common.FeatureFlags;
using Lantedor.Platform.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Directory.Proxy.Helpers;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using DateTimeRangeType = Lantedor.Platform.Windows.Controls.DateTimeRangeType;
    using LicensePlateManagementFeatureFlags = Lantedor.LicensePlateManagement.Common.FeatureFlags.LicensePlateManagementFeatureFlags;
    /// <summary>
    /// Filter class to search on metadata fields
    /// </summary>
    public class MetadataFilter : TypedFieldFilterBase
    {
        /// <summary>
        /// List of valid report types for this filter
        /// </summary>
        protected readonly IList<MetadataType> m_type = new List<MetadataType>();

        /// <summary>
        /// Set by the first EnsureResourcesInitialized call that finds a Proxy; nothing here clears
        /// it, so a later change to m_type does not rebuild the menu.
        /// </summary>
        private bool m_isResourcesInitialized;
        /// <summary>
        /// One MetadataItem per field shown in the filter view; Reset swaps in a fresh instance
        /// instead of clearing this one.
        /// </summary>
        private MetadataCriteria m_criteria = new MetadataCriteria();

        /// <summary>
        /// Returns the base Proxy under a second name, with no extra logic.
        /// </summary>
        public IDatastoreProxy EntitySelectorProxy
        {
            get { return Proxy; }
        }

        /// <summary>
        /// Candidate fields built by EnsureResourcesInitialized and sorted by name; stays null
        /// until that method runs with a Proxy.
        /// </summary>
        public List<Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems.TypedFieldItem> TypedFieldItems
        {
            get;
            private set;
        }

        /// <summary>
        /// Base disposal runs first; the handlers are then removed from each displayed item,
        /// because each subscription lets the item hold a reference back to this filter.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (m_lstFilterView == null)
                {
                    return;
                }

                foreach (TypedFieldItem field in m_lstFilterView)
                {
                    field.ValueChanged -= OnFieldItemChanged;
                    field.IsValidChanged -= OnFieldItemIsValidChanged;
                }

                m_lstFilterView.Clear();
            }
        }

        /// <summary>
        /// Any value edit rebuilds the whole criteria, not just the one entry.
        /// </summary>
        private void OnFieldItemChanged(object sender, TypedFieldEventArgs source)
        {
            RefreshValue();
        }

        /// <summary>
        /// A validity change only re-evaluates the valid state and leaves the criteria values as
        /// they are.
        /// </summary>
        private void OnFieldItemIsValidChanged(object sender, TypedFieldEventArgs source)
        {
            UpdateValidState();
        }

        private void OnMenuItemAddFieldClick(object sender, RoutedEventArgs e)
        {
            // Clicks whose source is not a TypedFieldMenuItem are ignored.
            TypedFieldMenuItem target = e.Source as TypedFieldMenuItem;

            if (target != null)
            {
                AddFieldItem(target.TypedField);
            }
        }

        /// <summary>
        /// Helper method that generates a TypedFieldItem (i.e the UI to input the value of the filter) from a
        /// metadata field.
        /// </summary>
        public static TypedFieldItem GetMetadataTypedFieldItem(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, string fieldName, Guid customFieldGuid, CustomFieldType valueType, object assignedValue = null, List<string> knownValues = null)
        {
            TypedFieldItem typedFieldItem = null;
            // With a custom field guid, the custom field is looked up and null is returned if it
            // is not found; otherwise known values give an auto-suggest box, and failing that a
            // plain item of valueType is built.
            if (customFieldGuid != Guid.Empty)
            {
                Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomField customFieldType = CustomFieldHelper.GetCustomField(workspace.Proxy, customFieldGuid);
                if (customFieldType != null)
                {
                    // Non-text custom fields get a standard item preset to the assigned value, or
                    // to the field's DefaultValue when none is given; text fields get an
                    // auto-suggest item over knownValues.
                    typedFieldItem = customFieldType.ValueType != CustomFieldType.Text ? TypedFieldItemHelper.CreateTypedFieldSearchItem(workspace, customFieldType, fieldName, assignedValue ?? customFieldType.DefaultValue) : TypedFieldItemHelper.CreateTypedFieldSearchItemAutoSuggestion(workspace, customFieldType, fieldName, knownValues, (string)assignedValue, true, true);
                }
            }
            else if (knownValues != null && knownValues.Any())
            {
                typedFieldItem = TypedFieldItemHelper.CreateTypedFieldSearchItemAutoSuggestion(workspace, fieldName, knownValues, (string)assignedValue, true, true);
            }
            else
            {
                // Signature is mapped to Text so that a plain text input is created;
                // IsSearchableType keeps Signature fields out of the menu.
                if (valueType == CustomFieldType.Signature)
                {
                    valueType = CustomFieldType.Text;
                }

                typedFieldItem = TypedFieldItemHelper.CreateTypedFieldSearchItem(workspace, valueType, fieldName, assignedValue);
            }

            // Applies to text items from any of the three branches above.
            if (typedFieldItem is TypedFieldItemText typedFieldItemText)
            {
                typedFieldItemText.MaxLength = 64; //MetadataItem Key is Limited to 64 characters
            }
            return typedFieldItem;
        }

        /// <inheritdoc />
        public override bool IsFilterValidforSystem()
        {
            // Building the resources may set CanAddFilter to false when no menu entries exist, so
            // the result reflects that build.
            EnsureResourcesInitialized();
            return m_filter.CanAddFilter;
        }

        /// <inheritdoc />
        public override void RemoveTypedFieldItem(TypedFieldItem typedFieldItem)
        {
            if (typedFieldItem != null)
            {
                typedFieldItem.ValueChanged -= OnFieldItemChanged;
                typedFieldItem.IsValidChanged -= OnFieldItemIsValidChanged;
                // Remove is given a new MetadataItem built from the item's name, current string
                // value and guid, so an entry is removed only when MetadataItem treats these as
                // equal.
                m_criteria.Values.Remove(new MetadataItem(typedFieldItem.Name, GetStringValue(typedFieldItem), typedFieldItem.GuidValue));
                m_lstFilterView.Remove(typedFieldItem);

                OnValueChanged();
            }
            // Runs even for a null item, so an empty criteria always leaves Value null.
            if (m_criteria.Values.Count <= 0) Value = null;

            UpdateValidState();
        }

        /// <inheritdoc />
        public override void Reset()
        {
            base.Reset();

            // The handlers are removed before clearing so that discarded items no longer trigger
            // RefreshValue.
            foreach (TypedFieldItem field in m_lstFilterView)
            {
                field.ValueChanged -= OnFieldItemChanged;
                field.IsValidChanged -= OnFieldItemIsValidChanged;
            }

            m_lstFilterView.Clear();
            // A new instance is used, so any object still holding the old criteria keeps its
            // entries.
            m_criteria = new MetadataCriteria();
            Value = null;
        }

        /// <inheritdoc />
        public override void SetParameters(params object[] objParams)
        {
            // A null array leaves m_type unchanged, but an empty array clears it, and then no
            // configured metadata matches.
            if (objParams == null)
            {
                return;
            }

            m_type.Clear();

            if (objParams.Length >= 1)
            {
                // Non-MetadataType parameters are skipped; for example, one MetadataType plus one
                // string leaves only that type in m_type.
                foreach (object obj in objParams)
                {
                    if (obj is MetadataType)
                    {
                        m_type.Add((MetadataType)obj);
                    }
                }
            }
        }

        /// <inheritdoc />
        protected override void InitializeValue()
        {
            // The tooltip is built from two localized strings joined by a newline.
            ToolTipContent = $"-{TLanguage.GetString(16742)}\n" +
                             $"{TLanguage.GetString(16743)}";

            base.InitializeValue();

            EnsureResourcesInitialized();

            // Each saved entry whose field still exists among the accepted metadata gets an input
            // item preset to its saved value; entries without matching metadata are dropped.
            if (Value is MetadataCriteria criteria && criteria.Values != null)
            {
                foreach (MetadataItem item in criteria.Values)
                {
                    Metadata testMetadata = GetMetadataForField(item.Key);
                    if (testMetadata == null)
                    {
                        continue;
                    }

                    TypedFieldItem typedFieldItem = GetMetadataTypedFieldItem(Workspace, item.Key, item.CustomFieldGuid, testMetadata.ValueType, item.Value, testMetadata.KnownValues);
                    if (typedFieldItem != null)
                    {
                        AddFieldItem(typedFieldItem);
                    }
                }
            }

            // Value is replaced by the rebuilt m_criteria, or null, so the restored criteria
            // object itself is not kept.
            Value = m_criteria.Values.Count > 0 ? m_criteria : null;
        }

        protected override bool IsSearchableType(CustomFieldType type, bool isEncrypted = false)
        {
            // Signature is never searchable; isEncrypted is ignored and the base check always
            // receives false.
            if (type == CustomFieldType.Signature)
            {
                return false;
            }

            return base.IsSearchableType(type, false);
        }

        /// <inheritdoc />
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Blank values are skipped. For example, with two fields holding "12" and "", only one
            // entry is added, and Value then refers to m_criteria.
            m_criteria.Values.Clear();

            foreach (TypedFieldItem field in m_lstFilterView)
            {
                string s = GetStringValue(field);
                if (!string.IsNullOrEmpty(s))
                {
                    var fieldName = field.Name;
                    m_criteria.Values.Add(new MetadataItem(fieldName, s, field.GuidValue));
                }
            }

            Value = m_criteria.Values.Count > 0 ? m_criteria : null;
            OnValueChanged();
        }

        /// <inheritdoc />
        protected override void UpdateSummary()
        {
            // No entries gives a null Summary, several give a localized count (3 entries fills the
            // format with 3), and one entry shows its own value. A non-null Value that is not a
            // MetadataCriteria leaves Summary unchanged.
            if (Value != null)
            {
                if (Value is MetadataCriteria criteria)
                {
                    if (criteria.Values.Count == 0)
                    {
                        Summary = null;
                    }
                    else if (criteria.Values.Count > 1)
                    {
                        Summary = string.Format(TLanguage.GetString(1811), criteria.Values.Count);
                    }
                    else
                    {
                        Summary = criteria.Values.ElementAt(0).Value;
                    }
                }
            }
            else
            {
                Summary = null;
            }

            // ShortSummary falls back to a localized default whenever Summary is empty.
            if (string.IsNullOrEmpty(Summary)) ShortSummary = TLanguage.GetString(5712);
        }

        private void AddFieldItem(TypedFieldItem fieldItem)
        {
            // A field already in the view with the same guid and name is not added twice. The new
            // entry stores the current string value even when it is empty, unlike RefreshValue,
            // which drops blanks.
            if (fieldItem != null && !FilterView.Where(filterView => filterView.GuidValue == fieldItem.GuidValue && filterView.Name == fieldItem.Name).Any())
            {
                m_lstFilterView.Add(fieldItem);
                m_criteria.Values.Add(new MetadataItem(fieldItem.Name, GetStringValue(fieldItem), fieldItem.GuidValue));

                fieldItem.ValueChanged += OnFieldItemChanged;
                fieldItem.IsValidChanged += OnFieldItemIsValidChanged;
                OnValueChanged();
            }

            // Value becomes the criteria whenever it was null, including when the item was null or
            // already present.
            if (Value == null) Value = m_criteria;
            UpdateValidState();
        }

        private void BuildAddFieldContextMenu(IEnumerable<TypedFieldItem> fieldItems)
        {
            // Only searchable field types get a menu entry, and each entry adds its field when
            // clicked.
            ContextMenu contextMenu = m_filter.GetContextMenu();
            if (contextMenu != null)
            {
                foreach (TypedFieldItem columnItem in fieldItems)
                {
                    if (IsSearchableType(columnItem.Type))
                    {
                        TypedFieldMenuItem menuItem = new TypedFieldMenuItem(columnItem);
                        menuItem.Click += OnMenuItemAddFieldClick;
                        contextMenu.Items.Add(menuItem);
                    }
                }
            }

            // With no menu or no entries, adding fields is switched off.
            if (contextMenu == null || contextMenu.Items == null || contextMenu.Items.Count == 0)
            {
                m_filter.CanAddFilter = false;
            }
        }

        private void EnsureResourcesInitialized()
        {
            // Without a Proxy this returns without setting the flag, so a later call can still
            // build the resources.
            if (Proxy == null || m_isResourcesInitialized)
            {
                return;
            }

            TypedFieldItems = new List<TypedFieldItem>();
            Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;
            if (systemConfiguration != null)
            {
                Synergis.Common.Interfaces.XmlBusinessObject.SystemConfigurationXml lessSettingSetting = LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfiguration);

                if (lessSettingSetting?.ReportSettings?.MetadataValues != null)
                {
                    foreach (Metadata metadata in lessSettingSetting.ReportSettings.MetadataValues)
                    {
                        if (m_type.Contains(metadata.Type))
                        {
                            // When this feature flag is on, fields already promoted to their own
                            // search filter are skipped.
                            if (LicensePlateManagementFeatureFlags.EnhancedSharpAnalyticsInReports.EnhancedSharpAnalyticsInReportsEnabled && HasAlreadyBeenPromotedAsASearchFilter(metadata.FieldName))
                                continue;

                            // Duplicate names are merged without regard to case, so "Color" and
                            // "COLOR" produce a single item and the first one wins.
                            if (!TypedFieldItems.Any(x => x.Name.EqualsIgnoreCase(metadata.FieldName)))
                            {
                                TypedFieldItem mdTypedFieldItem = GetMetadataTypedFieldItem(Workspace, metadata.FieldName, metadata.CustomFieldGuid, metadata.ValueType, knownValues: metadata.KnownValues);
                                if (mdTypedFieldItem != null) TypedFieldItems.Add(mdTypedFieldItem);
                            }
                        }
                    }

                    TypedFieldItems = TypedFieldItems.OrderBy(item => item.Name).ToList();
                    // The menu is built only when the settings hold metadata values; otherwise
                    // CanAddFilter is left untouched.
                    BuildAddFieldContextMenu(TypedFieldItems);
                }
            }

            // The flag is set even when the configuration or settings are missing, so the build is
            // not retried.
            m_isResourcesInitialized = true;
        }

        private Metadata GetMetadataForField(string fieldName)
        {
            if (Proxy != null)
            {
                Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOSystemConfiguration systemConfiguration = Proxy.EntityManager.SystemConfiguration;

                if (systemConfiguration != null)
                {
                    Synergis.Common.Interfaces.XmlBusinessObject.SystemConfigurationXml lessSettingSetting = LicensePlateManagementHelper.GetLicensePlateManagementSettings(systemConfiguration);
                    if (lessSettingSetting?.ReportSettings?.MetadataValues != null)
                    {
                        // The field name must match exactly, with case, unlike the
                        // case-insensitive merge in EnsureResourcesInitialized; the first match
                        // among the accepted types is returned.
                        return lessSettingSetting.ReportSettings.MetadataValues.FirstOrDefault(m => m_type.Contains(m.Type) && m.FieldName.Equals(fieldName));
                    }
                }
            }

            return null;
        }

        private string GetStringValue(TypedFieldItem fieldItem)
        {
            string result = string.Empty;

            // A date range gives "from,to" as two long date strings. A relative range, past or
            // future, gives "quanta,unit", so 3 of some unit gives "3," followed by the unit name.
            if (fieldItem is TypedFieldItemRangeDateTime trange)
            {
                if (trange.DateTimeRangeType == DateTimeRangeType.DateRange)
                {
                    TypedFieldItemRangeDateTime.AbsoluteDateSearch absDate = trange.AbsoluteDate;
                    result = absDate.TimeFrom.ToLongDateString() + "," + absDate.TimeTo.ToLongDateString();
                }
                else if (trange.DateTimeRangeType == DateTimeRangeType.RelativeDateAgo)
                {
                    TypedFieldItemRangeDateTime.RelativeDateSearch relDate = trange.RelativeDate;
                    result = relDate.Quanta.ToString() + "," + relDate.TimeUnit.ToString();
                }
                else
                {
                    // Any range type other than the two tested above reads the future relative
                    // date.
                    TypedFieldItemRangeDateTime.RelativeDateSearch relDate = trange.RelativeDateInFuture;
                    result = relDate.Quanta.ToString() + "," + relDate.TimeUnit.ToString();
                }
            }
            else if (fieldItem.Value != null)
            {
                // Other items use Value.ToString(), and a null value gives an empty string.
                result = fieldItem.Value.ToString();
            }

            return result;
        }

        private bool HasAlreadyBeenPromotedAsASearchFilter(string annotationName)
        {
            // Checks the annotation name against the shared list of annotation fields promoted to
            // search filters.
            return AnnotationFieldPromotedAsSearchFilter.IsAlreadyASearchFilter(annotationName);
        }

        public sealed class TypedFieldMenuItem : MenuItem
        {
            public TypedFieldItem TypedField { get; }

            static TypedFieldMenuItem()
            {
                // Registers, under this type's key, a style based on the application's
                // "PianoGlassMenuItem" resource, so these menu items pick it up implicitly. Any
                // exception is swallowed, for example when there is no current application or the
                // key already exists.
                try
                {
                    if (Application.Current.Resources["PianoGlassMenuItem"] is Style style)
                    {
                        Application.Current.Resources.Add(typeof(TypedFieldMenuItem), new Style(typeof(TypedFieldMenuItem), style));
                    }
                }
                catch
                {
                }
            }

            public TypedFieldMenuItem(TypedFieldItem typedField)
            {
                // A null field is rejected; the menu header shows the field's name.
                if (typedField == null)
                {
                    throw new ArgumentNullException();
                }

                TypedField = typedField;
                Header = typedField.Name;
            }
        }
    }
}
