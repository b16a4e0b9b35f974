/*
 * Lets the user edit a two-level list of search criteria: top-level groups, each holding a row
 * list in ObservableParentAndChildren. The constructor stores the caller's criteria and filter
 * catalogue, and Initialize must run afterwards to wrap them in observable copies, resolve display
 * names, pick operator lists and restore filter values. The add, remove and selection handlers
 * find the affected row through GetParentAndChildIndex, which searches the groups for the sender's
 * DataContext. Apply validates every row and closes with a true DialogResult only when all pass.
 * Cancel writes each stored Criteria back into its filter and reverts it before closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Data;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Maps.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu.Dialogs
{
    /// <summary>
    /// Generic data based search dialog
    /// </summary>
    public partial class EnhancedSearchDlg : WorkspaceWindow
    {
        /// <summary>
        /// The caller's criteria as passed in; Initialize builds the editable observable copies
        /// from it, and Cancel walks it to put filter values back.
        /// </summary>
        readonly List<EnhancedCriteria> m_enhancedCriteriaList;

        /// <summary>
        /// Identifies our AvailableFiltersNameType property.
        /// </summary>
        public static readonly DependencyProperty AvailableFiltersNameTypeProperty =
            DependencyProperty.Register(nameof(AvailableFiltersNameType), typeof(List<AvailableFilterType>), typeof(EnhancedSearchDlg),
                                        new UIPropertyMetadata(new List<AvailableFilterType>()));

        /// <summary>
        /// Identifies our EnhancedCriteriaList property.
        /// </summary>
        public static readonly DependencyProperty EnhancedCriteriaListProperty =
            DependencyProperty.Register(nameof(EnhancedCriteriaList), typeof(ObservableCollection<ObservableEnhancedCriteria>), typeof(EnhancedSearchDlg),
                                        new UIPropertyMetadata(new ObservableCollection<ObservableEnhancedCriteria>()));

        /// <summary>
        /// Identifies our IsValid property.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register(nameof(IsValid), typeof(bool), typeof(EnhancedSearchDlg), new UIPropertyMetadata(true));

        /// <summary>
        /// Gets and sets our available filters list based on Names
        /// </summary>
        public List<AvailableFilterType> AvailableFiltersNameType
        {
            get { return (List<AvailableFilterType>)GetValue(AvailableFiltersNameTypeProperty); }
            set { SetValue(AvailableFiltersNameTypeProperty, value); }
        }

        /// <summary>
        /// Gets our available filters list based on user readable Names
        /// </summary>
        public List<string> AvailableFiltersUserReadableName
        {
            get
            {
                // Each read builds a new sorted list, so changes made to the returned list do not
                // reach AvailableFiltersNameType; a null source gives an empty list.
                return AvailableFiltersNameType == null ? new List<string>() : SortAvailableFiltersUserReadableName();
            }
        }

        /// <summary>
        /// Gets and sets our enhanced criteria list.
        /// </summary>
        public ObservableCollection<ObservableEnhancedCriteria> EnhancedCriteriaList
        {
            get { return (ObservableCollection<ObservableEnhancedCriteria>)GetValue(EnhancedCriteriaListProperty); }
            set { SetValue(EnhancedCriteriaListProperty, value); }
        }

        /// <summary>
        /// Gets and sets our is valid flag.
        /// </summary>
        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Generic data based search dialog ctor
        /// </summary>
        public EnhancedSearchDlg(List<EnhancedCriteria> enhancedCriteriaList, List<AvailableFilterType> availableFiltersNameType, object dataContext)
        {
            // The default collections from the property metadata are single instances reused by
            // every dialog that has not replaced them, so clearing them drops entries left from an
            // earlier dialog.
            EnhancedCriteriaList.Clear();
            AvailableFiltersNameType.Clear();

            m_enhancedCriteriaList = enhancedCriteriaList;
            AvailableFiltersNameType = availableFiltersNameType;

            DataContext = dataContext;

            FlowDirection = TLanguage.CultureFlowDirection;
        }

        /// <summary>
        /// Occurs when the apply button is clicked.
        /// </summary>
        protected void OnApplyClicked(object sender, RoutedEventArgs e)
        {
            // Starts from true so the AND below reflects only this click; ValidateCriteria still
            // runs on every row after a failure, so each row gets its own IsCriteriaValid state
            // and the dialog stays open if any row fails.
            IsValid = true;

            foreach (ObservableEnhancedCriteria observableEnhancedCriteria in EnhancedCriteriaList)
            {
                foreach (ObservableEnhancedCriteria enhancedCriteria in observableEnhancedCriteria.ObservableParentAndChildren)
                {
                    enhancedCriteria.ValidateCriteria();
                    IsValid &= enhancedCriteria.IsCriteriaValid;
                }
            }

            if (IsValid)
            {
                DialogResult = true;
                Close();
            }
        }

        void OnButtonAddFilterClick(object sender, RoutedEventArgs e)
        {
            // The button's DataContext must be a row in EnhancedCriteriaList; otherwise the
            // indexes come back as -1 and the indexing below throws.
            var button = (Button)sender;

            (int rootIndex, int groupIndex) = GetParentAndChildIndex(button);

            // The new empty row goes right after the clicked one, e.g. clicking on row 1 inserts
            // at position 2.
            EnhancedCriteriaList[rootIndex].ObservableParentAndChildren.Insert(groupIndex + 1, new ObservableEnhancedCriteria());
        }

        void OnButtonAddGroupClick(object sender, RoutedEventArgs e)
        {
            // A new group is appended at the end with one new default criterion.
            EnhancedCriteriaList.Add(new ObservableEnhancedCriteria());
        }

        void OnButtonRemoveFilterClick(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;

            (int rootIndex, int groupIndex) = GetParentAndChildIndex(button);

            // Reset the filter value to null before removing it. 
            if (EnhancedCriteriaList[rootIndex].ObservableParentAndChildren[groupIndex].FilterValue != null)
            {
                EnhancedCriteriaList[rootIndex].ObservableParentAndChildren[groupIndex].FilterValue.Value = null;
                EnhancedCriteriaList[rootIndex].ObservableParentAndChildren[groupIndex].FilterValue.Revert();
            }

            // Removing the last row of a group removes the whole group; otherwise only that row
            // goes.
            if (EnhancedCriteriaList[rootIndex].ObservableParentAndChildren.Count == 1)
            {
                EnhancedCriteriaList.RemoveAt(rootIndex);

                // Takes the first item of the outer ListBox, i.e. the group now at the top, and
                // hides its TopExpressionType box when a group is left.
                ListBoxItem lbi = DependencyObjectHelper.FindFirstVisualChildOfType<ListBox>(this).FindFirstVisualChildOfType<ListBoxItem>();

                if (EnhancedCriteriaList.Count > 0)
                {
                    lbi.FindVisualChildren<ComboBox>().First(x => (string)x.Tag == "TopExpressionType").Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // After RemoveAt, groupIndex points at the row that moved up into the freed slot,
                // or past the end when the last row was removed.
                EnhancedCriteriaList[rootIndex].ObservableParentAndChildren.RemoveAt(groupIndex);

                // Refresh expression type if the actual filter is not the first child of a top column filter.
                if (groupIndex != 0)
                {
                    // Lets the row now at groupIndex set the options of the row before it; when
                    // the removed row was last, the index is out of range, Or is used, and the
                    // previous row gets the default expression list back. Example: with 3 rows,
                    // removing row 2 checks index 2 against count 2.
                    RefreshExpressionType(rootIndex, groupIndex);
                }
                else
                {
                    ((ListBoxItem)DependencyObjectHelper.FindFirstVisualChildOfType<ListBox>(this)
                                  .FindVisualChildren<ListBox>().ElementAt(rootIndex)
                                  .FindFirstVisualChildOfType<ListBoxItem>()).FindVisualChildren<ComboBox>().First(x => (string)x.Tag == "ExpressionType").
                                                                              Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Occurs when the cancel button is clicked.
        /// </summary>
        protected void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            // Each original criterion and its children get their stored Criteria put back into the
            // filter value and reverted.
            foreach (EnhancedCriteria enhancedCriteria in m_enhancedCriteriaList)
            {
                if (enhancedCriteria.FilterValue != null)
                {
                    enhancedCriteria.FilterValue.Value = enhancedCriteria.Criteria;
                    enhancedCriteria.FilterValue.Revert();
                }

                foreach (EnhancedCriteria child in enhancedCriteria.Children)
                {
                    if (child.FilterValue != null)
                    {
                        child.FilterValue.Value = child.Criteria;
                        child.FilterValue.Revert();
                    }
                }
            }

            // The same restore runs on the observable copies, rows added during this session
            // included.
            foreach (var child in EnhancedCriteriaList.SelectMany(x => x.ObservableParentAndChildren))
            {
                if (child.FilterValue != null)
                {
                    child.FilterValue.Value = child.Criteria;
                    child.FilterValue.Revert();
                }
            }

            // Closes without setting DialogResult.
            Close();
        }

        void OnExpressionTypeSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Collapsed boxes are ignored, so a selection change on a hidden ExpressionType box
            // does not alter the preceding row's options.
            if (((ComboBox)sender).IsVisible)
            {
                (int groupIndex, int subGroupIndex) = GetParentAndChildIndex((FrameworkElement)sender);

                RefreshExpressionType(groupIndex, subGroupIndex);
            }
        }

        void OnFilterNameSelectionChanged(object sender, RoutedEventArgs e)
        {
            var emptyTagComboBox = (ComboBox)sender;
            // The item is a user readable name, matched below against AvailableFiltersNameType.
            var selectedFilterName = (string)emptyTagComboBox.SelectedItem;
            (int rootIndex, int groupIndex) = GetParentAndChildIndex(emptyTagComboBox);
            var observableEnhancedCriteria = EnhancedCriteriaList[rootIndex].ObservableParentAndChildren[groupIndex];

            // Return if we didn't change the name of the filter.
            if (observableEnhancedCriteria.UserReadableName == selectedFilterName)
            {
                return;
            }

            // First throws if no available filter has this readable name; null is passed where
            // InitializeFilterValue passes the stored Criteria.
            FilterBase selectedFilter = EnhancedSearchFilter.GenerateFilterValue(AvailableFiltersNameType
                                                                                 .First(x => x.UserReadableName == selectedFilterName),
                                                                                 Workspace, ((EnhancedSearchFilter)DataContext).DataContext, null);

            // When no filter can be generated, the row keeps its previous filter, name and
            // operators.
            if (selectedFilter != null)
            {
                // The old filter is disposed before being replaced.
                observableEnhancedCriteria.FilterValue?.Dispose();
                observableEnhancedCriteria.FilterValue = selectedFilter;
                observableEnhancedCriteria.UserReadableName = selectedFilterName;

                // Get the name of the filter that has the same user readable name
                observableEnhancedCriteria.Name = AvailableFiltersNameType
                                                  .First(x => x.UserReadableName == selectedFilterName)
                                                  .Name;

                // The operator list is chosen for the new filter type; the current operator is
                // kept only if still allowed.
                RefreshOperatorAvailableTypes(observableEnhancedCriteria);
            }
        }

        /// <summary>
        /// Initialize the <see cref="EnhancedSearchDlg"/>.
        /// </summary>
        public override void Initialize(IWorkspace workspace)
        {
            // base.Initialize comes first because GenerateFilterValue later uses Workspace.
            base.Initialize(workspace);
            InitializeComponent();

            GlobalRegionCounter.Count = 0;

            EnhancedCriteriaList.AddRange(m_enhancedCriteriaList.Select(x => new ObservableEnhancedCriteria(x)));

            // Visits every row of every group, parents and children alike.
            foreach (ObservableEnhancedCriteria observableEnhancedCriteria in EnhancedCriteriaList.SelectMany(x => x.ObservableParentAndChildren).ToList())
            {
                // Left null when the stored Name is not in the available filters.
                observableEnhancedCriteria.UserReadableName = AvailableFiltersNameType
                                                              .FirstOrDefault(x => x.Name == observableEnhancedCriteria.Name)
                                                              ?.UserReadableName;
                RefreshOperatorAvailableTypes(observableEnhancedCriteria);
                InitializeFilterValue(observableEnhancedCriteria);
            }

            // With no stored criteria, one empty group is added so the dialog has a row to edit.
            if (!EnhancedCriteriaList.Any())
            {
                EnhancedCriteriaList.Add(new ObservableEnhancedCriteria());
            }
        }

        /// <summary>
        /// Keeps the current operator if the list allows it, else takes the first entry; an empty
        /// list throws at index 0.
        /// </summary>
        FieldRangeType GetOperatorType(ObservableEnhancedCriteria observableEnhancedCriteria)
        {
            return observableEnhancedCriteria.AvailableOperatorTypes.Contains(observableEnhancedCriteria.OperatorType)
                ? observableEnhancedCriteria.OperatorType
                : observableEnhancedCriteria.AvailableOperatorTypes[0];
        }

        (int groupIndex, int subGroupIndex) GetParentAndChildIndex(FrameworkElement fe)
        {
            // Both stay -1 when the DataContext is not a criterion or no group holds it; the
            // search stops at the first group that does.
            int childIndex = -1;
            int rootIndex = -1;
            var targetEnhancedCriteria = fe.DataContext as ObservableEnhancedCriteria;

            if (targetEnhancedCriteria != null)
            {
                // Get filter position in upper level list
                for (int i = 0; i < EnhancedCriteriaList.Count; i++)
                {
                    var indexElem = EnhancedCriteriaList[i].ObservableParentAndChildren.IndexOf(targetEnhancedCriteria);

                    if (indexElem != -1)
                    {
                        childIndex = indexElem;
                        rootIndex = i;

                        break;
                    }
                }
            }

            return (rootIndex, childIndex);
        }

        /// <summary>
        /// A filter whose Revert reports success is kept; otherwise a new one is generated from the
        /// stored Criteria, but only when Name is set and found in AvailableFiltersNameType, else
        /// FilterValue is left unchanged.
        /// </summary>
        void InitializeFilterValue(EnhancedCriteria enhancedCriteria)
        {
            bool isFilterCorrectlyReverted = false;

            if (enhancedCriteria.FilterValue != null)
            {
                isFilterCorrectlyReverted = enhancedCriteria.FilterValue.Revert();
            }

            if (enhancedCriteria.Name != null && !isFilterCorrectlyReverted &&
                AvailableFiltersNameType.Any(x => x.Name == enhancedCriteria.Name))
            {
                enhancedCriteria.FilterValue = EnhancedSearchFilter.GenerateFilterValue(AvailableFiltersNameType
                                                                                        .First(x => x.Name == enhancedCriteria.Name),
                                                                                        Workspace, ((EnhancedSearchFilter)DataContext).DataContext, enhancedCriteria.Criteria);
            }
        }

        /// <summary>
        /// The row at (groupIndex, subGroupIndex) decides the expression options of the row before
        /// it: the previous row in the same group, or for subGroupIndex 0 the previous group's
        /// entry. Example: (0, 2) updates row 1 of group 0; (2, 0) updates EnhancedCriteriaList[1].
        /// </summary>
        void RefreshExpressionType(int groupIndex, int subGroupIndex)
        {
            // The very first row has no predecessor, so there is nothing to update.
            if (subGroupIndex <= 0 && groupIndex <= 0)
            {
                return;
            }

            ExpressionType expressionType = ExpressionType.Or; // Default value

            if (EnhancedCriteriaList.Count > groupIndex &&
                EnhancedCriteriaList[groupIndex].ObservableParentAndChildren.Count > subGroupIndex)
            {
                expressionType = EnhancedCriteriaList[groupIndex].ObservableParentAndChildren[subGroupIndex].ExpressionType;
            }

            ObservableEnhancedCriteria observableEnhancedCriteria = subGroupIndex == 0
                ? EnhancedCriteriaList[groupIndex - 1]
                : EnhancedCriteriaList[groupIndex].ObservableParentAndChildren[subGroupIndex - 1];

            // A Xor row removes Xor from the previous row's choices, and a previous Xor selection
            // becomes Or.
            if (expressionType == ExpressionType.Xor)
            {
                observableEnhancedCriteria.AvailableExpressionTypes = ObservableEnhancedCriteria.NoXorExpressionTypes;
                observableEnhancedCriteria.ExpressionType = observableEnhancedCriteria.ExpressionType == ExpressionType.Xor ? ExpressionType.Or : observableEnhancedCriteria.ExpressionType;

                return;
            }

            // A two-entry list, such as the one set in the Xor branch, is replaced by the default
            // list once the following row is no longer Xor.
            if (observableEnhancedCriteria.AvailableExpressionTypes.Length == 2)
            {
                observableEnhancedCriteria.AvailableExpressionTypes = ObservableEnhancedCriteria.DefaultExpressionTypes;
            }
        }

        void RefreshOperatorAvailableTypes(ObservableEnhancedCriteria observableEnhancedCriteria)
        {
            // Null when the row's Name is not in the available filters; the row's operators are
            // then left as they are.
            FilterValueType? filterValueType = AvailableFiltersNameType.FirstOrDefault(x => x.Name == observableEnhancedCriteria.Name)?.FilterValueType;

            if (filterValueType != null)
            {
                switch (filterValueType)
                {
                    case FilterValueType.Text:
                        observableEnhancedCriteria.AvailableOperatorTypes = ObservableEnhancedCriteria.StringFieldRangeTypes;
                        break;

                    case FilterValueType.Numeric:
                    // Numeric and DateTime filters share the same operator set.
                    case FilterValueType.DateTime:
                        observableEnhancedCriteria.AvailableOperatorTypes = ObservableEnhancedCriteria.IntFieldRangeTypes;
                        break;

                    case FilterValueType.Enumerable:
                        observableEnhancedCriteria.AvailableOperatorTypes = ObservableEnhancedCriteria.ListOrIDsFieldRangeTypes;
                        break;

                    default:
                        observableEnhancedCriteria.AvailableOperatorTypes = ObservableEnhancedCriteria.DefaultFieldRangeTypes;
                        break;
                }

                // Runs after AvailableOperatorTypes is set, because GetOperatorType checks against
                // the new list.
                observableEnhancedCriteria.OperatorType = GetOperatorType(observableEnhancedCriteria);
            }
        }

        List<string> SortAvailableFiltersUserReadableName()
        {
            List<string> tempSortedList = AvailableFiltersNameType.Select(x => x.UserReadableName).ToList();
            // Sort uses the default string comparer, which orders by the current culture.
            tempSortedList.Sort();

            return tempSortedList;
        }
    }
}
