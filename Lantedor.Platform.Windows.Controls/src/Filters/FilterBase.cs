using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// The base of the report filters: a control that edits one <see cref="Criteria"/> (<see cref="Value"/>), knows
    /// whether it is applied, valid or empty, and describes itself by a summary and warnings.
    /// </summary>
    public class FilterBase : UserControl, IDisposable
    {
        #region Dependency properties

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(FilterBase), new PropertyMetadata(null, OnValuePropertyChanged));

        public static readonly DependencyProperty IsAppliedProperty =
            DependencyProperty.Register(nameof(IsApplied), typeof(bool), typeof(FilterBase), new PropertyMetadata(false, OnIsAppliedPropertyChanged));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(FilterBase), new PropertyMetadata(false, OnIsExpandedPropertyChanged));

        public static readonly DependencyProperty IsStateValidProperty =
            DependencyProperty.Register(nameof(IsStateValid), typeof(bool), typeof(FilterBase), new PropertyMetadata(true));

        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register(nameof(IsEmpty), typeof(bool), typeof(FilterBase), new PropertyMetadata(true));

        public static readonly DependencyProperty SummaryProperty =
            DependencyProperty.Register(nameof(Summary), typeof(string), typeof(FilterBase), new PropertyMetadata(null));

        public static readonly DependencyProperty ShortSummaryProperty =
            DependencyProperty.Register(nameof(ShortSummary), typeof(string), typeof(FilterBase), new PropertyMetadata(null));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(FilterBase), new PropertyMetadata(null));

        #endregion

        private readonly ObservableCollection<Warning> m_warnings = new ObservableCollection<Warning>();
        private bool m_isDisposed;
        private int m_setupCount;

        /// <summary>
        /// Raised when <see cref="Value"/> changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raised when the user asks, from the filter, to run the report with the current criteria.
        /// </summary>
        public event EventHandler LaunchReport;

        #region Properties

        /// <summary>
        /// The criteria the filter edits (a filter may keep another value, as the entity-type filter keeps its type set).
        /// </summary>
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Whether the filter takes part in the query.
        /// </summary>
        public bool IsApplied
        {
            get { return (bool)GetValue(IsAppliedProperty); }
            set { SetValue(IsAppliedProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public bool IsStateValid
        {
            get { return (bool)GetValue(IsStateValidProperty); }
            set { SetValue(IsStateValidProperty, value); }
        }

        /// <summary>
        /// True when the criteria selects nothing in particular.
        /// </summary>
        public bool IsEmpty
        {
            get { return (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }

        public string Summary
        {
            get { return (string)GetValue(SummaryProperty); }
            set { SetValue(SummaryProperty, value); }
        }

        public string ShortSummary
        {
            get { return (string)GetValue(ShortSummaryProperty); }
            set { SetValue(ShortSummaryProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// The name of the query field the filter fills.
        /// </summary>
        public string FilterName { get; set; }

        /// <summary>
        /// True while the host applies the filter's parameters, so the changes are set up rather than made by the user.
        /// </summary>
        public bool SettingParameters { get; set; }

        /// <summary>
        /// The filter of the report this filter belongs to; setting it attaches this filter to it (<see cref="OnAttached"/>).
        /// </summary>
        public object ReportFilter
        {
            get => m_reportFilter;
            set
            {
                m_reportFilter = value;
                OnAttached();
            }
        }

        private object m_reportFilter;

        /// <summary>
        /// Called once the filter is attached to the filter of its report, so that it can listen to it.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        public ObservableCollection<Warning> Warnings => m_warnings;

        /// <summary>
        /// Whether the filter must be applied (it cannot be removed from its container).
        /// </summary>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Whether the container may show the filter collapsed.
        /// </summary>
        public bool IsCollapsable { get; set; }

        /// <summary>
        /// The id of the kind of filter its declaration gives (empty when it has none).
        /// </summary>
        public string FilterTypeId { get; set; }

        public IWorkspace Workspace { get; private set; }

        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Whether the filter takes the remaining width of its container.
        /// </summary>
        public virtual bool IsStretchable => false;

        protected bool IsDisposed => m_isDisposed;

        /// <summary>
        /// True between <see cref="BeginSetup"/> and <see cref="EndSetup"/>.
        /// </summary>
        protected bool IsInSetup => m_setupCount > 0;

        #endregion

        #region Public methods

        /// <summary>
        /// Gives the filter its workspace, then shows the current value.
        /// </summary>
        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace?.Proxy;
            if (!IsInSetup)
            {
                InitializeValue();
                OnValueChanged();
            }
        }

        /// <summary>
        /// Starts a configuration of the filter (parameters, value...): the changes are not taken as user edits
        /// until <see cref="EndSetup"/>.
        /// </summary>
        public void BeginSetup()
        {
            m_setupCount++;
        }

        /// <summary>
        /// Ends the configuration: the filter shows its value and brings its state up to date once.
        /// </summary>
        public void EndSetup()
        {
            if (m_setupCount == 0)
            {
                return;
            }

            if (--m_setupCount == 0 && !m_isDisposed)
            {
                InitializeValue();
                OnValueChanged();
            }
        }

        /// <summary>
        /// True when the filter was not initialized with this workspace yet.
        /// </summary>
        public bool RequireInitialize(IWorkspace workspace)
        {
            return !ReferenceEquals(Workspace, workspace);
        }

        /// <summary>
        /// Puts the filter back to its default criteria.
        /// </summary>
        public virtual void Reset()
        {
            Value = null;
        }

        /// <summary>
        /// Receives the parameters of the filter's declaration (entity types, flags, warning mode...).
        /// </summary>
        public virtual void SetParameters(params object[] objParams)
        {
            if (objParams == null)
            {
                throw new ArgumentNullException(nameof(objParams));
            }
        }

        /// <summary>
        /// Puts the filter back in the state it was saved in; false when it cannot (the base filter keeps no saved
        /// state), and the caller then builds it again from its criteria.
        /// </summary>
        public virtual bool Revert()
        {
            return false;
        }

        /// <summary>
        /// Whether the licence allows the filter.
        /// </summary>
        public virtual bool VerifyLicense()
        {
            return true;
        }

        /// <summary>
        /// Whether the filter has anything to offer on the connected system.
        /// </summary>
        public virtual bool IsFilterValidforSystem()
        {
            return true;
        }

        /// <summary>
        /// Removes a typed field of the filter (filters of custom fields).
        /// </summary>
        public virtual void RemoveTypedFieldItem(TypedFieldItem typedFieldItem)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Protected methods

        protected virtual void Dispose(bool disposing)
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            if (disposing)
            {
                ValueChanged = null;
                m_warnings.Clear();
            }
        }

        /// <summary>
        /// Shows <see cref="Value"/> in the controls of the filter.
        /// </summary>
        protected virtual void InitializeValue()
        {
        }

        /// <summary>
        /// Builds <see cref="Value"/> from the controls of the filter.
        /// </summary>
        protected virtual void RefreshValue()
        {
        }

        protected virtual void ValidateState()
        {
            IsStateValid = true;
        }

        protected virtual void RefreshIsEmpty()
        {
            IsEmpty = Value == null;
        }

        protected virtual void UpdateSummary()
        {
            if (Value == null || !IsApplied || Proxy == null)
            {
                Summary = null;
                ShortSummary = null;
                return;
            }

            var summary = (Value as Criteria)?.GetSummary(Proxy);
            Summary = summary?.ToString();
            ShortSummary = summary != null && summary.Values.Count > 0 ? summary.Values[0] : Summary;
        }

        protected virtual void UpdateWarnings()
        {
            m_warnings.Clear();
        }

        /// <summary>
        /// Brings state, emptiness, warnings and summary up to date and tells the listeners.
        /// </summary>
        /// <summary>
        /// Raises <see cref="LaunchReport"/>.
        /// </summary>
        protected void OnLaunchReport()
        {
            LaunchReport?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnValueChanged()
        {
            ValidateState();
            RefreshIsEmpty();
            UpdateWarnings();
            UpdateSummary();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnIsAppliedChanged()
        {
            UpdateWarnings();
            UpdateSummary();
        }

        protected virtual void OnIsExpandedChanged()
        {
        }

        #endregion

        #region Private

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FilterBase filter && !filter.m_isDisposed && !filter.IsInSetup)
            {
                filter.OnValueChanged();
            }
        }

        private static void OnIsAppliedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FilterBase filter && !filter.m_isDisposed)
            {
                filter.OnIsAppliedChanged();
            }
        }

        private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FilterBase filter)
            {
                filter.OnIsExpandedChanged();
            }
        }

        #endregion
    }
}
