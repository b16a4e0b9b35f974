namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.Reporting;
    using Lantedor.Synergis.Windows.Data.Criterias;

    /// <summary>
    /// Interaction logic for PlateFilter.xaml
    /// </summary>
    public partial class PlateFilter
    {
        #region Private Fields
        /// <summary>
        /// Starts non-null so the change handlers can write to it before InitializeValue runs;
        /// InitializeValue swaps in the criteria held by Value, so later edits mutate that same
        /// object.
        /// </summary>
        private PlateCriteria m_criteria = new PlateCriteria();
        /// <summary>
        /// Config type handed to StringFilter during setup; SetParameters can replace it, which
        /// only takes effect if it is called before InitializeValue.
        /// </summary>
        private Type m_stringFilterConfigType = typeof(PlateFilterConfig);
        #endregion
        #region Public Properties
        #region IsPartial

        /// <summary>The ispartial property</summary>
        public static readonly DependencyProperty IsPartialProperty = DependencyProperty.Register("IsPartial", typeof(bool), typeof(PlateFilter), new PropertyMetadata(false, OnPropertyIsPartialChanged));

        /// <summary>
        /// Gets or sets a value indicating whether this instance is partial.
        /// </summary>
        /// <value>
        ///     <c>True</c> if this instance is partial; otherwise, <c>false</c>.
        /// </value>
        public bool IsPartial
        {
            get { return (bool)GetValue(IsPartialProperty); }
            set { SetValue(IsPartialProperty, value); }
        }
        #endregion IsPartial

        #region IsPartialVisibleVisible

        /// <summary>
        /// The ispartial visible property
        /// </summary>
        public static readonly DependencyProperty IsPartialVisibleProperty = DependencyProperty.Register("IsPartialVisible", typeof(bool), typeof(PlateFilter), new PropertyMetadata(false));

        /// <summary>Determines whether [is partial visible].</summary>
        /// <value><c>true</c> if [is partial visible]; otherwise, <c>false</c>.</value>
        public bool IsPartialVisible
        {
            get { return (bool)GetValue(IsPartialVisibleProperty); }
            set { SetValue(IsPartialVisibleProperty, value); }
        }

        #endregion IsPartial

        #region StringFilterProperty

        /// <summary>The filter property</summary>
        public static readonly DependencyProperty StringFilterProperty = DependencyProperty.Register("StringFilter", typeof(StringFilter), typeof(PlateFilter));

        /// <summary>
        /// Gets or sets the string filter used to enter the plate.
        /// </summary>
        /// <value>
        ///     The string filter.
        /// </value>
        public StringFilter StringFilter
        {
            get { return (StringFilter)this.GetValue(StringFilterProperty); }
            set { this.SetValue(StringFilterProperty, value); }
        }

        #endregion

        #region ApproximateStringMatchingCount

        /// <summary>The ApproximateStringMatchingCount property</summary>
        public static readonly DependencyProperty ApproximateStringMatchingCountProperty = DependencyProperty.Register("ApproximateStringMatchingCount", typeof(int), typeof(PlateFilter), new PropertyMetadata(0, OnPropertyApproximateStringMatchingCountChanged));

        /// <summary>Gets or sets the approximate string matching count.</summary>
        /// <value>The approximate string matching count.</value>
        public int ApproximateStringMatchingCount
        {
            get { return (int)GetValue(ApproximateStringMatchingCountProperty); }
            set { SetValue(ApproximateStringMatchingCountProperty, value); }
        }

        /// <summary>
        /// The ApproximateStringMatchingCount visible property
        /// </summary>
        public static readonly DependencyProperty ApproximateStringMatchingCountVisibleProperty = DependencyProperty.Register("ApproximateStringMatchingCountVisible", typeof(bool), typeof(PlateFilter), new PropertyMetadata(false));

        /// <summary>Determines whether [ApproximateStringMatchingCount visible].</summary>
        /// <value><c>true</c> if [ApproximateStringMatchingCount visible]; otherwise, <c>false</c>.</value>
        public bool ApproximateStringMatchingCountVisible
        {
            get { return (bool)GetValue(ApproximateStringMatchingCountVisibleProperty); }
            set { SetValue(ApproximateStringMatchingCountVisibleProperty, value); }
        }

        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// StringFilter is created here rather than in XAML so its text callback can be wired to
        /// OnTextChanged before any value is loaded.
        /// </summary>
        public PlateFilter()
        {
            InitializeComponent();
            StringFilter = new StringFilter();
            StringFilter.TextSearchChanged = OnTextChanged;
        }
        #endregion

        #region Public Methods

        /// <summary>Resets this instance.</summary>
        public override void Reset()
        {
            StringFilter.Reset();
            // Setting IsPartial fires OnIsPartialChanged, which writes it into the criteria and
            // raises OnValueChanged; if it is already true no callback fires.
            IsPartial = true;
        }

        /// <summary>
        /// Sets any parameters required for initialization.
        /// </summary>
        /// <param name="objParams"></param>
        public override void SetParameters(params object[] objParams)
        {
            // Parameters are positional: [0] shows the partial option, [1] is the string filter
            // config type, [2] shows the approximate count. Entries of the wrong type are ignored,
            // and a shorter array leaves the later settings unchanged.
            if (objParams.Length != 0)
            {
                if (objParams[0] is bool showIsPartialOption)
                {
                    IsPartialVisible = showIsPartialOption;
                }
            }
            if (objParams.Length > 1)
            {
                if(objParams[1] is Type configType)
                {
                    m_stringFilterConfigType = configType;
                }
            }
            if (objParams.Length > 2)
            {
                if (objParams[2] is bool showApproximateStringMatchingCount)
                {
                    ApproximateStringMatchingCountVisible = showApproximateStringMatchingCount;
                }
            }
        }

        /// <summary>
        /// Initializes the values.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "SS FxCop Rules suppression")]
        protected override void InitializeValue()
        {
            base.InitializeValue();

            StringFilter.Initialize(Workspace);
            try
            {
                // BeginSetup/EndSetup bracket the loading of the stored plate; EndSetup runs in
                // finally so a failure while loading cannot leave StringFilter stuck in setup
                // mode.
                StringFilter.BeginSetup();
                StringFilter.SetParameters(m_stringFilterConfigType);
                if (Value is PlateCriteria criteria)
                {
                    // Adopted before the properties are assigned, because their change callbacks
                    // write into m_criteria and would otherwise change the discarded default
                    // instance.
                    m_criteria = criteria;
                    IsPartial = criteria.IsPartial;
                    ApproximateStringMatchingCount = criteria.ApproximateStringMatchingCount;
                    StringFilter.Value = new StringCriteria(criteria.Plate);
                }
            }
            finally
            {
                StringFilter.EndSetup();
            }

            // Runs after setup, so the state reflects the loaded criteria. When Value is not a
            // PlateCriteria the state is invalid.
            ValidateState();
        }

        /// <summary>
        /// Sets the value
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();

            // Publishes the same criteria instance that the change handlers edit in place.
            Value = m_criteria;
        }

        /// <summary>
        /// Updates the summary.
        /// </summary>
        protected override void UpdateSummary()
        {
            // Follows the text box rather than the criteria: with no text the fixed resource
            // string is shown even when criteria fields are set.
            if (string.IsNullOrEmpty(StringFilter.TextSearch))
            {
                Summary = TLanguage.GetString(13115);
            }
            else
            {
                var summary = m_criteria?.GetSummary(Proxy);
                if (summary != null)
                {
                    // Only the first summary entry is shown; a non-null summary with no entries
                    // throws here.
                    Summary = summary.Values.First();
                }
            }
        }

        /// <summary>
        /// Updates the warnings.
        /// </summary>
        protected override void UpdateWarnings()
        {
            Warnings.Clear();
            // Warnings are raised only for an applied filter; an unapplied one ends up with an
            // empty list.
            if (IsApplied == false)
                return;

            // An empty plate counts as invalid, matching ValidateState, so an applied filter with
            // no plate always warns.
            if (m_criteria == null || string.IsNullOrEmpty(m_criteria.Plate) ||
                PlateValidator.IsValid(m_criteria.Plate) == false)
            {
                Warnings.Add(new Warning(Title, TLanguage.GetString(7578)));
            }
        }

        /// <summary>
        /// Validates the state of the filter depending on the value.
        /// </summary>
        protected override void ValidateState()
        {
            var criteria = Value as PlateCriteria;
            // Valid only for a non-empty plate that PlateValidator accepts; this reads Value,
            // while UpdateWarnings reads m_criteria.
            IsStateValid = criteria != null && string.IsNullOrEmpty(criteria.Plate) == false && PlateValidator.IsValid(criteria.Plate);
        }
        #endregion
        #region Private Methods
        #region OnPropertyApproximateStringMatchingCountChanged

        /// <summary>
        /// Called when the approximate string matching count property changed.
        /// </summary>
        /// <param name="d">The dependency object containing the changed property.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyApproximateStringMatchingCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlateFilter filter = d as PlateFilter;
            if (filter != null)
                filter.OnApproximateStringMatchingCountChanged();
        }
        #endregion OnPropertyApproximateStringMatchingCountChanged

        #region IsPartialChanged

        /// <summary>
        /// Called when the IsPartial property changed.
        /// </summary>
        /// <param name="d">The dependency object containing the changed property.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsPartialChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlateFilter filter = d as PlateFilter;
            if (filter != null)
                filter.OnIsPartialChanged();
        }

        /// <summary>
        /// Handles the change of the ApproximateStringMatchingCount property.
        /// </summary>
        private void OnApproximateStringMatchingCountChanged()
        {
            // Edits the shared criteria in place; OnValueChanged then tells the host the value
            // changed.
            m_criteria.ApproximateStringMatchingCount = ApproximateStringMatchingCount;
            OnValueChanged();
        }

        /// <summary>
        /// Handles the change of the IsPartial property.
        /// </summary>
        private void OnIsPartialChanged()
        {
            m_criteria.IsPartial = IsPartial;
            OnValueChanged();
        }
        #endregion IsPartialChanged

        /// <summary>
        /// Handles the changes of the search text.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="textChanged"></param>
        private void OnTextChanged(StringFilter filter, string textChanged)
        {
            // Every keystroke reported by StringFilter updates the plate and raises a value
            // change.
            m_criteria.Plate = textChanged;
            OnValueChanged();
        }
        #endregion
    }
}
