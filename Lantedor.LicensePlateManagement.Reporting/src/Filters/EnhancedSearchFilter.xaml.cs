/*
 * Lets a user build one combined search out of the report's other filters and keeps it as an array
 * of EnhancedCriteria in the filter's Value. When the shared report filter raises FiltersBuilt,
 * GetAvailableFiltersType builds a catalogue of filter types from the report's filter controls.
 * The modal dialog uses that catalogue, and GenerateFilterValue uses it to create a live filter
 * object for each criterion. Criteria live in the EnhancedCriteriaList dependency property, are
 * copied into Value on refresh or when the dialog is confirmed, and are drawn as coloured text in
 * a rich text box. Copy and paste move the list through the clipboard as XML. Expanding the
 * control switches off the report filters it covers, and collapsing it switches them back on.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using HitType = Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitType;
    using HitUserAction = Lantedor.Synergis.Reporting.AutoVu.Enumerations.HitUserAction;
    #region Using directives.
    using Lantedor.LicensePlateManagement.Common;
    using Lantedor.LicensePlateManagement.Common.Enumerations;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Platform.Configuration;
    using Lantedor.Platform.Interfaces;
    using Lantedor.Platform.Maps.Filters;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Platform.Windows.Data;
    using Lantedor.Sentinel.Common.Interfaces.CustomFields;
    using Lantedor.Serialization;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Reporting.AutoVu.Dialogs;
    using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
    using Lantedor.Synergis.Windows.Data.Criterias;
    using Lantedor.Threading.Tasks;
    using Lantedor.Workspace;
    using Lantedor.Workspace.Monitors;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    using Resources = Lantedor.Sentinel.Resources;
    #endregion
    /// <summary>
    /// Filter to enable enhanced search with multiple filters to combined
    /// </summary>
    public partial class EnhancedSearchFilter
    {
        #region Fields.

        /// <summary>
        /// Report filter controls this control covers: all of them except mandatory, entity,
        /// recurrence-date and EnhancedSearchFilter instances. Set by GetAvailableFiltersType and
        /// toggled in OnIsExpandedChanged.
        /// </summary>
        private List<FilterBase> m_filteredFilterBases;

        /// <summary>
        /// Catalogue of filter types offered to the dialog. It is only appended to, by
        /// AddAvailableFilterType. Lookups by Name use First or FirstOrDefault, so the earliest
        /// matching entry wins.
        /// </summary>
        private readonly List<AvailableFilterType> m_availableFiltersNameType = new List<AvailableFilterType>();

        /// <summary>
        /// Static, so every instance shares it. The most recent SetParameters call replaces it, and
        /// GenerateFilterValue assigns it to each filter it creates.
        /// </summary>
        private static LprReportFilter s_reportFilter;

        #endregion

        #region Properties

        /// <summary>
        /// List of Enhanced Criterias that will be used as MainSearch criteria
        /// </summary>
        public List<EnhancedCriteria> EnhancedCriteriaList
        {
            get { return (List<EnhancedCriteria>)GetValue(EnhancedCriteriaListProperty); }
            set { SetValue(EnhancedCriteriaListProperty, value); }
        }

        #endregion

        #region Dependency Properties.

        /// <summary>
        /// The list passed as the metadata default is one object, shared by every instance that
        /// never assigns its own list. Reset and the paste and dialog paths assign new lists.
        /// </summary>
        public static readonly DependencyProperty EnhancedCriteriaListProperty =
            DependencyProperty.Register(nameof(EnhancedCriteriaList), typeof(List<EnhancedCriteria>), typeof(EnhancedSearchFilter), new PropertyMetadata(new List<EnhancedCriteria>()));
        #endregion

        /// <summary>
        /// Available filters that are available to the EnhancedSearch
        /// </summary>
        public static readonly Dictionary<string, string> AvailableFilterNames = new Dictionary<string, string>();
        #region Constructors.
        /// <summary>
        /// Default constructor
        /// </summary>
        public EnhancedSearchFilter()
        {
            InitializeComponent();

            // Handled once: OnDataContextChanged removes itself after its first run.
            DataContextChanged += OnDataContextChanged;
        }
        #endregion
        #region Methods.

        /// <summary>
        /// Disposed method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Null when SetParameters has not run, so there is nothing to detach.
            if (s_reportFilter != null)
            {
                s_reportFilter.FiltersBuilt -= OnReportFiltersBuilt;
            }

            // Removes the page-change subscription added in Initialize.
            Workspace.ActiveMonitor.ActivePageChanged -= OnActivePageChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Event trigger when the active page has changed
        /// Reset the region counter
        /// </summary>
        private void OnActivePageChanged(object sender, ActivePageChangedEventArgs e)
        {
            // Both a page change and an expand or collapse (OnIsExpandedChanged) reset this shared
            // counter to zero.
            GlobalRegionCounter.Count = 0;
        }

        /// <summary>
        /// Event when the edit button was clicked to create filters.
        /// </summary>
        /// <param name="sender">Object sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnButtonEditClicked(object sender, RoutedEventArgs e)
        {
            OpenEnhancedSearchModal();
        }

        /// <summary>
        /// Event when data context is changed
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Walks the top-level criteria plus their direct children, one level deep only. Each
            // criterion whose Name matches a catalogue entry gets a new FilterValue built for the
            // new data context, seeded with its stored Criteria. Criteria with no match keep their
            // previous FilterValue.
            foreach (var enhanceCriteria in EnhancedCriteriaList.Concat(EnhancedCriteriaList.SelectMany(x => x.Children)))
            {
                var availableFilter = m_availableFiltersNameType.FirstOrDefault(x => x.Name == enhanceCriteria.Name);
                if (availableFilter != null)
                {
                    enhanceCriteria.FilterValue = GenerateFilterValue(availableFilter, Workspace, DataContext, enhanceCriteria.Criteria);
                }
            }

            if (EnhancedCriteriaList != null)
            {
                // Redraws the summary text so it reflects the rebuilt filter values.
                SetSearchSelectionText(EnhancedCriteriaList);
            }

            // One-shot: later data context changes do not rebuild the filter values.
            DataContextChanged -= OnDataContextChanged;
        }

        /// <summary>
        /// Copy the content of the enhanced search text box.
        /// </summary>
        private void OnEnhancedSearchCopied(object sender, RoutedEventArgs e)
        {
            // Serializes the whole list, children included, so that OnEnhancedSearchPasted can
            // read it back with XmlHelpers.TryDeserialize.
            Clipboard.SetText(XmlHelpers.SerializeToCompactXml(EnhancedCriteriaList));
        }

        /// <summary>
        /// Paste the content of the enhanced search text box.
        /// </summary>
        private void OnEnhancedSearchPasted(object sender, RoutedEventArgs e)
        {
            // Kept so the list can be restored if the dialog is cancelled or anything in the paste
            // path throws.
            var previousFilterValue = EnhancedCriteriaList;
            try
            {
                // The pasted list only seeds the dialog. It stays in EnhancedCriteriaList only if
                // the user confirms, because OpenEnhancedSearchModal returns true only then.
                if (XmlHelpers.TryDeserialize(Clipboard.GetText(), out List<EnhancedCriteria> enhancedCriteria))
                {
                    EnhancedCriteriaList = enhancedCriteria;
                    var editSucceeded = OpenEnhancedSearchModal();
                    if (!editSucceeded)
                    {
                        // Cancelling puts back the list that was there before the paste and shows
                        // a warning.
                        EnhancedCriteriaList = previousFilterValue;
                        Lantedor.Windows.Controls.EmoMessageBox.Show(Sentinel.Resources.TLanguage.GetString(17280), string.Empty, Sentinel.Resources.TLanguage.GetString(25), string.Empty, Lantedor.Windows.Controls.EmoMessageBoxImage.Warning);
                    }
                }
                else
                {
                    // Clipboard text that does not deserialize into a criteria list leaves the
                    // current list untouched.
                    Lantedor.Windows.Controls.EmoMessageBox.Show(Sentinel.Resources.TLanguage.GetString(17281), string.Empty, Sentinel.Resources.TLanguage.GetString(25), string.Empty, Lantedor.Windows.Controls.EmoMessageBoxImage.Warning);
                }
            }
            catch
            {
                // Any exception, whether from deserializing or from the dialog, restores the
                // earlier list.
                EnhancedCriteriaList = previousFilterValue;
                Lantedor.Windows.Controls.EmoMessageBox.Show(Sentinel.Resources.TLanguage.GetString(17281), string.Empty, Sentinel.Resources.TLanguage.GetString(25), string.Empty, Lantedor.Windows.Controls.EmoMessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// when report filters were build
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private Task OnReportFiltersBuilt(object sender, EventArgs e)
        {
            // GetAvailableFiltersType is not async, so its body runs to completion right here,
            // before FireAndForget receives the already completed task. An exception from it is
            // thrown out of this handler.
            TaskEx.FireAndForget(GetAvailableFiltersType());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Checks clipboard to enable/disable paste button.
        /// </summary>
        private void OnRichTextBoxContextMenuOpened(object sender, RoutedEventArgs e)
        {
            // Copy is enabled only when at least one criterion exists. Paste is enabled whenever
            // the clipboard holds any text; whether that text is a valid criteria list is checked
            // only on paste.
            richTextBoxCopy.IsEnabled = EnhancedCriteriaList.Count > 0;
            richTextBoxPaste.IsEnabled = Clipboard.ContainsText();
        }

        /// <summary>
        /// Generate filter value that is in the available list
        /// </summary>
        /// <param name="filterNameType">Filter to generate</param>
        /// <param name="workspace">Current workspace</param>
        /// <param name="dataContext">Current data context</param>
        /// <param name="criteria">Criteria value</param>
        /// <returns></returns>
        public static FilterBase GenerateFilterValue(AvailableFilterType filterNameType, IWorkspace workspace, object dataContext, Criteria criteria = null)
        {
            // Returns null when no catalogue entry is given, or when the entry's type does not
            // create a FilterBase.
            if (filterNameType != null)
            {
                // The catalogue type must have a public parameterless constructor for
                // Activator.CreateInstance.
                if (Activator.CreateInstance(filterNameType.FilterType) is FilterBase filter)
                {
                    filter.Initialize(workspace);
                    try
                    {
                        // The setup calls are bracketed by BeginSetup and EndSetup. EndSetup sits
                        // in finally, so it runs even when a setter throws.
                        filter.BeginSetup();

                        filter.ReportFilter = s_reportFilter;
                        if (filterNameType.FilterParameters != null)
                        {
                            // Parameters are applied before Value and DataContext. An example is
                            // the enum type for enumeration filters or the region list set by
                            // OpenEnhancedSearchModal.
                            filter.SetParameters(filterNameType.FilterParameters);
                        }

                        // criteria defaults to null, which leaves the new filter without a value.
                        filter.Value = criteria;
                        filter.DataContext = dataContext;
                    }
                    finally
                    {
                        filter.EndSetup();
                    }

                    return filter;
                }
            }

            return null;
        }

        /// <summary>
        /// Init the filter from an workspace.
        /// </summary>
        /// <param name="workspace">Current workspace.</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            // Detached again in Dispose.
            Workspace.ActiveMonitor.ActivePageChanged += OnActivePageChanged;
        }

        /// <summary>
        /// Reset the filter control
        /// </summary>
        public override void Reset()
        {
            //reset the value to its initial value.
            EnhancedCriteriaList = new List<EnhancedCriteria>();
        }

        /// <summary>
        /// Set the parameters for this filter.
        /// </summary>
        /// <param name="objParams">A set of object with the parameters.</param>
        public override void SetParameters(params object[] objParams)
        {
            // Base stores the parameters first. The cast below throws InvalidCastException if
            // ReportFilter is not an LprReportFilter.
            base.SetParameters(objParams);

            // Detaches this instance's handler from whichever report filter the shared static
            // field currently holds, before replacing it.
            if (s_reportFilter != null)
            {
                s_reportFilter.FiltersBuilt -= OnReportFiltersBuilt;
            }

            s_reportFilter = (LprReportFilter)ReportFilter;
            s_reportFilter.FiltersBuilt += OnReportFiltersBuilt;

            // Both menu items start disabled. OnRichTextBoxContextMenuOpened re-evaluates them
            // each time the menu opens.
            richTextBoxCopy.IsEnabled = false;
            richTextBoxPaste.IsEnabled = false;
        }

        /// <summary>
        /// Initialize the filter value based on the value passed to it.
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();
            // Metadata names come from Proxy and are set before the stored criteria are loaded
            // below.
            EnhancedCriteria.SetMetadataNameList(Proxy);
            // When there's no value, the filter report xml is returning 'null' instead of an empty array of enhancedCriterias.
            if (Value is EnhancedCriteria[] values)
            {
                // Converts the stored array back into the list, the reverse of RefreshValue. When
                // Value is not an array, for example null, the list keeps its current contents.
                EnhancedCriteriaList = values.ToList();
            }

            ValidateState();
        }

        /// <summary>
        /// Called when <see cref="FilterBase.IsExpanded"/> changes
        /// </summary>
        protected override void OnIsExpandedChanged()
        {
            // Resets the shared region counter before map filters change expansion.
            GlobalRegionCounter.Count = 0;

            // Map filters used as criteria values, at top level or one level down, follow this
            // control's expanded state.
            foreach (var enhancedFilter in EnhancedCriteriaList.Concat(EnhancedCriteriaList.SelectMany(x => x.Children)))
            {
                if (enhancedFilter.FilterValue is BaseMapFilter mapFilter)
                {
                    mapFilter.IsExpanded = IsExpanded;
                }
            }

            // Expanding turns off each covered filter that is applied and disables it. Collapsing
            // applies and enables each covered filter that is currently disabled, whatever
            // disabled it.
            foreach (var filteredFilterBase in m_filteredFilterBases)
            {
                if (IsExpanded)
                {
                    if (filteredFilterBase.IsApplied)
                    {
                        filteredFilterBase.IsApplied = false;
                        filteredFilterBase.IsEnabled = false;
                    }
                }
                else
                {
                    if (!filteredFilterBase.IsEnabled)
                    {
                        filteredFilterBase.IsApplied = true;
                        filteredFilterBase.IsEnabled = true;
                    }
                }

                // A covered filter can be collapsed only while this control is collapsed.
                filteredFilterBase.IsCollapsable = !IsExpanded;
            }
        }

        /// <summary>
        /// Refresh the conditions with their names, type and filterValue to be parsed to the server
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Value receives an array copy, which InitializeValue turns back into a list.
            Value = EnhancedCriteriaList.ToArray();
        }

        /// <summary>
        /// Add available filter type
        /// </summary>
        /// <param name="filter"></param>
        private void AddAvailableFilterType(AvailableFilterType filter)
        {
            // The dictionary is static and written by indexer, so a repeated Name overwrites its
            // display text, while the list below gains another entry. The display text falls back
            // to Name when no readable name is given.
            AvailableFilterNames[filter.Name] = filter.UserReadableName ?? filter.Name;
            m_availableFiltersNameType.Add(filter);
        }

        /// <summary>
        /// Add the available FilterTypes, based on filters that are allowed
        /// </summary>
        private Task GetAvailableFiltersType()
        {
            // Snapshot of the report's filter controls. This needs s_reportFilter, which
            // SetParameters sets before FiltersBuilt can call here.
            m_filteredFilterBases = new List<FilterBase>(s_reportFilter.FilterControls);
            m_filteredFilterBases.RemoveAll(x => x.IsMandatory || x is EntityFilter || x.GetType() == GetType() || x.GetType() == typeof(RecurrenceDatesFilter));

            // A separate copy, so that removing metadata and location filters below does not alter
            // m_filteredFilterBases.
            List<FilterBase> otherFilters = new List<FilterBase>(m_filteredFilterBases);
            // Only the first metadata filter found supplies fields, but the RemoveAll below drops
            // every metadata filter.
            var metadataFilter = (MetadataFilter)m_filteredFilterBases.FirstOrDefault(x => x is MetadataFilter);
            if (metadataFilter != null)
            {
                // A HitMetadataFilter yields Hit fields; any other metadata filter yields
                // Auxiliary fields.
                var metadataType = metadataFilter is HitMetadataFilter ? MetadataType.Hit : MetadataType.Auxiliary;
                foreach (var typedField in metadataFilter.TypedFieldItems)
                {
                    // Maps each field's type to an editor kind. For example, a Number field gives
                    // Numeric, and any type other than Text, Number or DateTime stays Default.
                    var filterValue = FilterValueType.Default;
                    if (typedField.Type == CustomFieldType.Text)
                    {
                        filterValue = FilterValueType.Text;
                    }
                    else if (typedField.Type == CustomFieldType.Number)
                    {
                        filterValue = FilterValueType.Numeric;
                    }
                    else if (typedField.Type == CustomFieldType.DateTime)
                    {
                        filterValue = FilterValueType.DateTime;
                    }

                    // Each typed field becomes its own SingleMetadataFilter entry. The field name
                    // serves as the id, the display text and a parameter.
                    AddAvailableFilterType(new AvailableFilterType(typedField.Name, typedField.Name, typeof(SingleMetadataFilter), filterValue, typedField.Name, metadataType));
                }

                otherFilters.RemoveAll(x => x is MetadataFilter);
            }

            //Handle LocationFilter separately
            if (otherFilters.RemoveAll(x => x is LocationFilter) > 0)
            {
                AddAvailableFilterType(new AvailableFilterType("377BFB86-A958-45E2-8E75-7C71363AD30F", Sentinel.Resources.TLanguage.GetString(17116), typeof(LocationFilter), FilterValueType.Default, false, true));
                AddAvailableFilterType(new AvailableFilterType("511BD5BC-AD14-43EE-BD1B-EA9A50FD3FE9", Sentinel.Resources.TLanguage.GetString(4548), typeof(SingleRegionFieldFilter), FilterValueType.Default));
            }

            foreach (var filterBase in otherFilters)
            {
                var filterValueType = FilterValueType.Default;
                object[] filterParameters = null;
                // Enumeration-style filters use Enumerable values. Three specific FilterTypeIds
                // get parameters: the HitUserAction enum type, reject-reason checkboxes limited to
                // hotlist, overtime and permit hits, and the HitType enum type. Any other id gets
                // no parameters.
                if (filterBase is AcceptReasonFilter || filterBase is EnumerationFilter || filterBase is RejectReasonFilter)
                {
                    filterValueType = FilterValueType.Enumerable;

                    if (filterBase.FilterTypeId == "CB6F9F85-AAFD-49A7-A448-EFA6B590AD33")
                    {
                        filterParameters = new object[] { typeof(HitUserAction) };
                    }
                    else if (filterBase.FilterTypeId == "3D136789-4378-4ED8-9C09-3A4C6FBCF5BC")
                    {
                        filterParameters = new object[] { RejectReasonFilter.FilterDisplay.CheckBoxes, RejectReasonFilter.RejectLists.HotlistHit | RejectReasonFilter.RejectLists.OvertimeHit | RejectReasonFilter.RejectLists.PermitHit, };
                    }
                    else if (filterBase.FilterTypeId == "D8D19EA3-05BE-4403-8E4A-EBBD257056B1")
                    {
                        filterParameters = new object[] { typeof(HitType) };
                    }
                }

                if (filterBase is PlateFilter || filterBase is SingleCustomFieldFilter)
                {
                    // Plate and single custom field filters take free text.
                    filterValueType = FilterValueType.Text;
                }

                // Entries are keyed by FilterTypeId, or by Title when there is no id.
                AddAvailableFilterType(new AvailableFilterType(filterBase.FilterTypeId ?? filterBase.Title, filterBase.Title, filterBase.GetType(), filterValueType, filterParameters));
            }

            return Task.CompletedTask;
        }

        #region Enhanced Search TextBox
        /// <summary>
        /// Create RichTextBox text with forground color
        /// </summary>
        /// <param name="searchText"></param>
        /// <param name="brushColor"></param>
        /// <returns></returns>
        private Run GetRichTextBoxText(string searchText, Brush brushColor)
        {
            return new Run(searchText) { Foreground = brushColor };
        }

        /// <summary>
        /// Open Enhanced search modal and setup filter value based on modal output
        /// returns if the modal value are set into the filter's EnhancedCriteriaList
        /// </summary>
        private bool OpenEnhancedSearchModal()
        {
            // The current location filter's value, or null when there is no such filter or it has
            // no value. The cast throws if the value is not a LocationCriteria.
            var locationCriteria = (LocationCriteria)s_reportFilter.FilterControls.FirstOrDefault(x => x is LocationFilter)?.Value;
            //Setup region criteria default to use the RegionId of the SearchQueryProperty
            //if none are set into the filter.
            if (m_availableFiltersNameType.Any(x => x.FilterType == typeof(SingleRegionFieldFilter)))
            {
                // Refreshed on every open, so the region entry starts from the regions currently
                // picked in the location filter. The array holds a single null when there are
                // none.
                m_availableFiltersNameType.First(x => x.FilterType == typeof(SingleRegionFieldFilter)).FilterParameters = new object[] { locationCriteria?.Regions };
            }

            var setFilterValue = false;
            // The dialog works on new EnhancedCriteria objects built from each entry.
            // EnhancedCriteriaList is reassigned only on confirmation, so cancelling leaves it as
            // it was.
            using (var enhancedSearchModal = new EnhancedSearchDlg(EnhancedCriteriaList.Select(x => new EnhancedCriteria(x)).ToList(), m_availableFiltersNameType, this))
            {
                enhancedSearchModal.Owner = Workspace.ActiveMonitor.Window;
                enhancedSearchModal.Initialize(Workspace);
                var result = enhancedSearchModal.ShowDialog();
                // ShowDialog returns bool?, and only true counts. A false or null result leaves
                // the list and Value unchanged.
                if (result == true)
                {
                    // Converts the dialog's entries back, then immediately updates Value and the
                    // summary text.
                    EnhancedCriteriaList = enhancedSearchModal.EnhancedCriteriaList.Select(x => x.ConvertToEnhancedCriteria()).ToList();
                    Value = EnhancedCriteriaList.ToArray();
                    setFilterValue = true;
                    SetSearchSelectionText(EnhancedCriteriaList);
                }
            }

            return setFilterValue;
        }

        /// <summary>
        /// Rebuilds the summary as one paragraph. For each top-level criterion it writes: a
        /// connector (for all but the first), a "( " when there is more than one criterion, the
        /// name, the operator, the value, each child with its own connector, and a closing ")". Two
        /// criteria A and B render as "( A op v ) CONNECTOR ( B op v )".
        /// </summary>
        private void SetSearchSelectionText(List<EnhancedCriteria> enhancedCriterias)
        {
            var richTextBoxBlock = new Paragraph();
            var flowDocument = new FlowDocument();
            try
            {
                foreach (var enhancedCriteria in enhancedCriterias)
                {
                    // The connector is the upper-cased localized text of the expression type, left
                    // empty for the first criterion. IndexOf returns the first equal entry.
                    richTextBoxBlock.Inlines.Add(GetRichTextBoxText(enhancedCriterias.IndexOf(enhancedCriteria) > 0 ? Sentinel.Resources.TLanguage.GetString(enhancedCriteria.ExpressionType.GetEnumerationAttribute().ResourceId).ToUpper() + " " : "", Brushes.DodgerBlue));
                    richTextBoxBlock.Inlines.Add(GetRichTextBoxText(enhancedCriterias.Count() > 1 ? "( " : "", Brushes.Lime));
                    // First throws when a criterion's name is not in the catalogue. The catch
                    // below handles that.
                    richTextBoxBlock.Inlines.Add(GetRichTextBoxText(m_availableFiltersNameType.First(x => x.Name == enhancedCriteria.Name).UserReadableName + " ", Brushes.Gray));
                    richTextBoxBlock.Inlines.Add(GetRichTextBoxText(enhancedCriteria.GetEnhancedSearchOperatorType() + " ", Brushes.White));
                    // Uses the stored Criteria when present, otherwise the live filter's Summary.
                    // The text is also saved on the criterion as SearchCriteriaValue.
                    var value = (enhancedCriteria.Criteria != null) ? enhancedCriteria.GetFilterCriteriaValue() : enhancedCriteria.FilterValue.Summary;
                    enhancedCriteria.SearchCriteriaValue = value;
                    richTextBoxBlock.Inlines.Add(GetRichTextBoxText(value + " ", Brushes.White));

                    foreach (var childFilter in enhancedCriteria.Children)
                    {
                        richTextBoxBlock.Inlines.Add(GetRichTextBoxText(Sentinel.Resources.TLanguage.GetString(childFilter.ExpressionType.GetEnumerationAttribute().ResourceId).ToUpper() + " ", Brushes.DodgerBlue));
                        richTextBoxBlock.Inlines.Add(GetRichTextBoxText(m_availableFiltersNameType.First(x => x.Name == childFilter.Name).UserReadableName + " ", Brushes.Gray));
                        richTextBoxBlock.Inlines.Add(GetRichTextBoxText(childFilter.GetEnhancedSearchOperatorType() + " ", Brushes.White));
                        value = (childFilter.Criteria != null) ? childFilter.GetFilterCriteriaValue() : childFilter.FilterValue.Summary;
                        childFilter.SearchCriteriaValue = value;
                        richTextBoxBlock.Inlines.Add(GetRichTextBoxText(value + " ", Brushes.White));
                    }

                    richTextBoxBlock.Inlines.Add(GetRichTextBoxText(enhancedCriterias.Count() > 1 ? ") " : "", Brushes.Lime));
                }

                flowDocument.Blocks.Add(richTextBoxBlock);
                // A new FlowDocument replaces the previous one only after every criterion has
                // rendered without error.
                enhancedSearchText.Document = flowDocument;
            }
            catch
            {
                // On any failure, the new document is not assigned and the current selection's
                // text is cleared.
                enhancedSearchText.Selection.Text = string.Empty;
            }
        }
        #endregion
        #endregion

    }
}
