/*
 * Metadata filter that keeps the editor's text in a StringCriteria and publishes it as Value.
 * SetParameters supplies the field name and type, and it must run before InitializeValue because
 * the base lookup reads them. InitializeValue restores an earlier StringCriteria's text into the
 * editor, then copies the editor's value back into the criteria. The filter is valid only while
 * that text is not blank.
 */
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Criterias;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Controls.Filters.SingleTypedFieldFilter;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    public class SingleMetadataFilter : SingleCustomFieldFilter
    {
        private readonly StringCriteria m_criteria = new StringCriteria();
        private string m_name;
        private MetadataType m_metadataType;

        public SingleMetadataFilter()
        {
            // The filter starts out invalid; RefreshValue re-evaluates this once text is
            // available.
            IsStateValid = false;
        }

        protected override Criteria Criteria
        {
            get { return m_criteria; }
        }

        protected override string CustomFieldName
        {
            get { return m_name; }
        }

        protected override MetadataType CustomFieldType
        {
            get { return m_metadataType; }
        }

        protected override void CustomFieldFilterValueChangedHandler(object sender, TypedFieldEventArgs e)
        {
            // Copies the editor value as text, then re-checks validity. The base handler assigns
            // Value afterwards.
            m_criteria.Value = CustomFieldFilter.Value.ToString();
            RefreshValue();
        }

        /// <summary>
        /// Set required parameters for this filter: field name and type
        /// </summary>
        /// <param name="objParams">string: field name; MetadataType: field type</param>
        public override void SetParameters(params object[] objParams)
        {
            if (objParams == null)
            {
                return;
            }

            var paramsNumber = objParams.Length;
            if (paramsNumber <= 0)
            {
                return;
            }

            // Arguments are matched by type, not by position, and any other types are ignored. A
            // later argument of the same type overwrites an earlier one: ("Color", someType,
            // "Make") leaves the name as "Make".
            for (var i = 0; i < paramsNumber; i++)
            {
                if (objParams[i] is string nameString)
                {
                    m_name = nameString;
                }
                else if (objParams[i] is MetadataType metadataType)
                {
                    m_metadataType = metadataType;
                }
            }
        }

        protected override void InitializeValue()
        {
            // When a saved criteria exists, its text becomes the editor's starting value.
            if (Value is StringCriteria criteria)
            {
                SavedValue = criteria.Value;
            }

            base.InitializeValue();
            // Keeps the criteria in step with the editor's initial value before publishing it.
            m_criteria.Value = CustomFieldFilter.Value.ToString();
            Value = Criteria;
        }

        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Whitespace counts as empty, so a value of "  " leaves the filter invalid.
            IsStateValid = !string.IsNullOrWhiteSpace(m_criteria.Value);
        }
    }
}
