using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Criterias;
using System;
using System.Collections.ObjectModel;
using System.Windows;


namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Filters a component using typed fields content.
    /// </summary>
    public abstract class TypedFieldFilterBase : FilterBase
    {
        /// <summary>
        /// Dependency Property (String base).
        /// </summary>
        public static readonly DependencyProperty ToolTipContentProperty =
            DependencyProperty.Register("ToolTipContent", typeof(string), typeof(TypedFieldFilterBase),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// ToolTip content. This overrides the generic tooltip (if any) of the base class.
        /// When empty, the generic tooltip appears.
        /// </summary>
        public string ToolTipContent
        {
            get => (string)GetValue(ToolTipContentProperty);
            set => SetValue(ToolTipContentProperty, value);
        }

        /// <summary>
        /// Filter
        /// </summary>
        protected readonly TypedFieldFilter m_filter;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected TypedFieldFilterBase()
        {
            // The inner control is created here so that its bindings to Presenter are in place
            // before Initialize is called.
            m_filter = new TypedFieldFilter(this);
            Content = m_filter;
        }

        /// <summary>
        /// Gets the collection of typed fields.
        /// </summary>
        public Collection<TypedFieldItem> FilterView => m_lstFilterView;

        /// <summary>
        /// Filter view observable collection
        /// </summary>
        protected readonly ObservableCollection<TypedFieldItem> m_lstFilterView = new ObservableCollection<TypedFieldItem>();

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="workspace"></param>
        public override void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);

            // The base initialization runs first, so the inner control sees the workspace after
            // this filter is set up.
            m_filter.Initialize(workspace);
        }

        /// <summary>
        /// Checks is current is valid state.
        /// If at least one TypedFieldItem is invalid. Apply/Reset buttons are disable
        /// </summary>
        public void UpdateValidState()
        {
            // An empty FilterView counts as valid, so a filter with no rows can still be applied.
            var typedFieldItemValid = true;
            foreach (var filter in FilterView)
            {
                if (filter.IsValid == false)
                {
                    typedFieldItemValid = false;
                    break;
                }
            }

            // Filter the tasks only if all the filter entries are valid.
            IsStateValid = typedFieldItemValid;
            // Both this presenter and the inner control carry the flag because the buttons bind to
            // the control, not to the presenter.
            m_filter.IsStateValid = typedFieldItemValid;
        }

        /// <summary>
        /// Removes an item from the filter.
        /// </summary>
        /// <param name="typedFieldItem">The type field value to remove</param>
        public abstract void RemoveTypedFieldItem(TypedFieldItem typedFieldItem);

        /// <summary>
        /// Determines there is a license to use the filter
        /// </summary>
        /// <returns>True if the system has the feature</returns>
        public override bool VerifyLicense()
        {
            // Any missing proxy, configuration or licence yields false, so the filter is hidden
            // rather than failing.
            return Proxy?.EntityManager.SystemConfiguration?.License.SupportsCustomFields ?? false;
        }

        /// <summary>
        /// Checks if a filter for a type should be a text box for a range, or a dedicate component
        /// </summary>
        protected virtual bool IsSearchableType(CustomFieldType type, bool isEncrypted = false)
        {
            // Encrypted fields are never searchable by range or text, whatever their type.
            return !isEncrypted && (type == CustomFieldType.DateTime
                                || type == CustomFieldType.Double
                                || type == CustomFieldType.Duration
                                || type == CustomFieldType.Integer
                                || type == CustomFieldType.Text
                                || type == CustomFieldType.Time
                                || type == CustomFieldType.Password);
        }
    }
}
