/*
 * Hosts at most two filters in two tabs, lets only the one in the selected tab be applied, and
 * mirrors that filter's validity, emptiness, warnings and summary as its own. AddFilter makes the
 * first filter current in the first tab. A second filter is accepted only if its property name is
 * among the first filter's exclusive names. Switching tabs turns off and resets every filter, then
 * applies and expands the selected one, and a ValueChanged from either filter copies its value
 * here. InitializeValue picks the filter whose property type matches the value's runtime type,
 * gives it the value and selects its tab, with filter subscriptions suspended meanwhile.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for XORFilterContainer.xaml
    /// </summary>
    public partial class XORFilterContainer
    {
        #region Fields

        public static DependencyProperty FirstTabHeaderProperty = DependencyProperty.Register(nameof(FirstTabHeader), typeof(string), typeof(XORFilterContainer), new PropertyMetadata(string.Empty));
        public static DependencyProperty SecondTabHeaderProperty = DependencyProperty.Register(nameof(SecondTabHeader), typeof(string), typeof(XORFilterContainer), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Keyed by the property each filter edits, and holds at most two entries.
        /// InitializeValueAndSetTab finds a value's filter through the key's PropertyType.
        /// </summary>
        private readonly Dictionary<System.Reflection.PropertyInfo, FilterBase> m_filters;
        /// <summary>
        /// True while InitializeValue runs, so that tab switches it causes do not Reset the
        /// filters.
        /// </summary>
        private bool m_initializing;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the current filter
        /// </summary>
        public FilterBase CurrentFilter { get; private set; }

        /// <summary>
        /// Gets the exclusive property names. If value is null, all the other filters are exclusive
        /// </summary>
        public List<string> ExclusivePropertyNames { get; }

        /// <summary>
        /// Gets or sets the header of first tab
        /// </summary>
        public string FirstTabHeader
        {
            get { return (string)GetValue(FirstTabHeaderProperty); }
            set { SetValue(FirstTabHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the header of second tab
        /// </summary>
        public string SecondTabHeader
        {
            get { return (string)GetValue(SecondTabHeaderProperty); }
            set { SetValue(SecondTabHeaderProperty, value); }
        }

        #endregion Properties

        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XORFilterContainer"/> class.
        /// </summary>
        public XORFilterContainer()
        {
            InitializeComponent();

            m_filters = new Dictionary<System.Reflection.PropertyInfo, FilterBase>();
            ExclusivePropertyNames = new List<string>();
        }

        #endregion Constructors/Destructors

        #region Methods

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; the child filters are unsubscribed and disposed
            // afterwards.
            base.Dispose(disposing);

            if (disposing)
            {
                m_filters.ForEach(x =>
                {
                    UnsubscribeFilter(x.Value);
                    x.Value.Dispose();
                });

                CurrentFilter = null;

                ExclusivePropertyNames.Clear();
                m_filters.Clear();
            }
        }

        /// <summary>
        /// Adds a filter.
        /// </summary>
        /// <param name="filter">The filter</param>
        /// <param name="headerResourceId">The header resource id</param>
        /// <param name="property">The object property</param>
        /// <param name="exclusiveWithPropertyStrings">The exclusive property names</param>
        public void AddFilter(FilterBase filter, int headerResourceId, System.Reflection.PropertyInfo property, params string[] exclusiveWithPropertyStrings)
        {
            // A third or later filter is silently ignored.
            if (m_filters.Count >= 2)
            {
                return;
            }

            // The first filter starts applied and expanded and becomes CurrentFilter; a second
            // filter starts off.
            if (!m_filters.Any())
            {
                filter.IsExpanded = true;
                filter.IsApplied = true;

                CurrentFilter = filter;

                // The first filter's own property name goes into the list too. For example, a
                // first filter on A with exclusive name B gives {A, B}: a second filter on B is
                // accepted, and one on C is dropped.
                ExclusivePropertyNames.Add(property.Name);
                ExclusivePropertyNames.AddRange(exclusiveWithPropertyStrings);

                m_firstTabContentPresenter.Content = filter;
                FirstTabHeader = Lantedor.Sentinel.Resources.TLanguage.GetString(headerResourceId);
            }
            else if (ExclusivePropertyNames.Contains(property.Name))
            {
                filter.IsApplied = false;
                filter.IsExpanded = false;

                m_secondTabContentPresenter.Content = filter;
                SecondTabHeader = Lantedor.Sentinel.Resources.TLanguage.GetString(headerResourceId);
            }
            else
            {
                // A filter that is not exclusive is neither stored nor subscribed.
                return;
            }

            // Dictionary.Add throws ArgumentException if the second filter uses the same
            // PropertyInfo as the first.
            m_filters.Add(property, filter);

            SubscribeFilter(filter);
        }

        /// <summary>
        /// Called when the instance is going through post workspace initialization.
        /// </summary>
        /// <param name="workspace">Associated workspace</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            m_filters.ForEach(x =>
            {
                // Only filters that report RequireInitialize for this workspace are initialized.
                if (x.Value.RequireInitialize(workspace))
                {
                    x.Value.Initialize(workspace);
                }
            });
        }

        /// <summary>
        /// Initializes the value.
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();

            m_initializing = true;

            // With the handlers detached, value changes made to the filters below do not reach
            // OnFilterValueChanged and cannot write back into Value.
            m_filters.Values.ForEach(UnsubscribeFilter);

            InitializeValueAndSetTab();

            m_filters.Values.ForEach(SubscribeFilter);

            m_initializing = false;
        }

        /// <summary>
        /// Handles the event when the expanded value is changed.
        /// </summary>
        protected override void OnIsExpandedChanged()
        {
            base.OnIsExpandedChanged();

            if (CurrentFilter != null)
            {
                // Expanding or collapsing the container is passed on only to the current filter.
                CurrentFilter.IsExpanded = IsExpanded;
            }
        }

        /// <summary>
        /// Handles the event when the applied value is changed.
        /// </summary>
        protected override void OnIsAppliedChanged()
        {
            // The current filter is updated before the base handler runs.
            if (CurrentFilter != null)
            {
                CurrentFilter.IsApplied = IsApplied;
            }

            base.OnIsAppliedChanged();
        }

        /// <summary>
        /// Refreshes the value.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();

            // With no current filter, only base.RefreshValue runs, so validity, emptiness,
            // warnings and summary keep their previous values.
            if (CurrentFilter != null)
            {
                ValidateState();
                RefreshIsEmpty();
                UpdateWarnings();
                UpdateSummary();
            }
        }

        /// <summary>
        /// Validates the state.
        /// </summary>
        protected override void ValidateState()
        {
            IsStateValid = CurrentFilter != null && CurrentFilter.IsStateValid;
        }

        /// <summary>
        /// Updates the summary.
        /// </summary>
        protected override void UpdateSummary()
        {
            // With no current filter, both summaries become empty strings.
            Summary = CurrentFilter != null ? CurrentFilter.Summary : string.Empty;
            ShortSummary = CurrentFilter != null ? CurrentFilter.ShortSummary : string.Empty;
        }

        /// <summary>
        /// Updates the warnings.
        /// </summary>
        protected override void UpdateWarnings()
        {
            // Rebuilt from scratch each time, so warnings from a previously current filter do not
            // linger.
            Warnings.Clear();

            if (CurrentFilter != null)
            {
                foreach (var warning in CurrentFilter.Warnings)
                {
                    Warnings.Add(warning);
                }
            }
        }

        /// <summary>
        /// Refreshes the is empty flag.
        /// </summary>
        protected override void RefreshIsEmpty()
        {
            // Having no current filter counts as empty.
            IsEmpty = CurrentFilter == null || CurrentFilter.IsEmpty;
        }

        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // Selection changes from controls inside the filters bubble up as the same routed
            // event; only those whose original source is a TabControl switch filters.
            if (args?.OriginalSource is TabControl)
            {
                if (m_filters.Count == 0)
                {
                    return;
                }

                m_filters.ForEach(x =>
                {
                    var filter = x.Value;

                    filter.IsApplied = false;
                    filter.IsExpanded = false;

                    if (!m_initializing)
                    {
                        // Outside initialization, every filter is reset, including the one about
                        // to become current. During InitializeValue the reset is skipped, so the
                        // value just handed to the filter survives.
                        filter.Reset();
                    }
                });

                if (m_tabControl.SelectedContent is ContentPresenter contentPresenter)
                {
                    // If the selected content is not a ContentPresenter, CurrentFilter keeps its
                    // previous filter.
                    CurrentFilter = contentPresenter.Content as FilterBase;
                }

                if (CurrentFilter != null)
                {
                    CurrentFilter.IsApplied = true;
                    CurrentFilter.IsExpanded = true;
                }

                // Recomputes the mirrored validity, emptiness, warnings and summary from the new
                // CurrentFilter.
                RefreshValue();
            }
        }

        private void SubscribeFilter(FilterBase filter)
        {
            if (filter != null)
            {
                filter.ValueChanged += OnFilterValueChanged;
            }
        }

        private void UnsubscribeFilter(FilterBase filter)
        {
            if (filter != null)
            {
                filter.ValueChanged -= OnFilterValueChanged;
            }
        }

        private void OnFilterValueChanged(object sender, EventArgs e)
        {
            if (sender is FilterBase filter)
            {
                // A change from either filter, current or not, is copied here. A notification
                // carrying the value already held does nothing.
                if (Value != filter.Value)
                {
                    Value = filter.Value;
                    RefreshValue();
                }
            }
        }

        private void InitializeValueAndSetTab()
        {
            if (Value == null)
            {
                return;
            }

            // Matches on exact type equality, so a value whose runtime type differs from every
            // PropertyType finds nothing. In that case the default pair has a null Value, and tabs
            // and filters are left unchanged.
            var pair = m_filters.FirstOrDefault(x => x.Key.PropertyType == Value.GetType());
            if (pair.Value != null)
            {
                var filter = pair.Value;

                // The value is handed over between BeginSetup and EndSetup.
                filter.BeginSetup();
                filter.Value = Value;
                filter.EndSetup();

                m_filters
                    .Where(x => x.Value != filter)
                    .ForEach(x =>
                    {
                        var f = x.Value;

                        // The other filter is cleared and switched off so that only the matched
                        // filter carries a value.
                        f.Value = null;
                        f.IsApplied = false;
                        f.IsExpanded = false;
                    });

                var first = m_firstTabContentPresenter.Content as FilterBase == filter;

                // Selecting the tab can raise OnTabControlSelectionChanged. Because m_initializing
                // is set, that handler does not reset the filters, and CurrentFilter is then set
                // explicitly.
                m_tabControl.SelectedIndex = first ? 0 : 1;
                CurrentFilter = filter;
                // Setting IsApplied here also applies CurrentFilter through OnIsAppliedChanged,
                // and setting IsExpanded likewise expands it through OnIsExpandedChanged.
                IsApplied = true;
                IsExpanded = true;
            }
        }

        #endregion Methods
    }
}
