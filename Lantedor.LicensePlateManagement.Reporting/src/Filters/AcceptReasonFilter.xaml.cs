using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.LicensePlateManagement.Common.Xml;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data.Events;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// AcceptReasonFilter.xaml
    /// </summary>
    public partial class AcceptReasonFilter : FilterBase
    {
        /// <summary>
        /// The tree shows these nodes directly, so clearing and refilling this collection updates
        /// the view in place.
        /// </summary>
        readonly ObservableCollection<AcceptReasonNode> m_nodes = new ObservableCollection<AcceptReasonNode>();

        /// <summary>
        /// AcceptReasonFilter filter UI constructor for use in report UI
        /// </summary>
        public AcceptReasonFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Update the filter ui inforamtion when the value changed
        /// </summary>
        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            UpdateSummary();
        }

        private void OnCheckBoxClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // A click rebuilds the whole criteria from the check states, not just the clicked
            // node.
            RefreshValue();
        }

        /// <summary>
        /// Initialize the filter.
        /// </summary>
        /// <param name="workspace"><see cref="Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace"/>.</param>
        public override void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);

            // Nodes are cleared first so calling Initialize again does not duplicate the groups.
            m_nodes.Clear();

            var sysConfig = Proxy.EntityManager.SystemConfiguration;
            if(sysConfig != null)
            {
                var systemConfigXml = LicensePlateManagementHelper.GetLicensePlateManagementSettings(sysConfig);
                if(systemConfigXml == null)
                {
                    // Without settings, ItemsSource stays unset and the tree shows nothing.
                    return;
                }

                foreach (AcceptReasonsGroupXml reason in systemConfigXml.AcceptReasonsSettings.AcceptReasonsGroups)
                {
                    // Group nodes hold the attribute key and their children hold attribute values;
                    // GetSelectedItems depends on this split.
                    var groupNode = new AcceptReasonNode(reason.GroupName, reason.AttributeKey, reason.Index);
                    foreach (AcceptReasonXml subReason in reason.AcceptReasons)
                    {
                        var node = new AcceptReasonNode(groupNode, subReason.Label, subReason.AttributeValue, subReason.Index);
                        groupNode.Add(node);
                    }
                    m_nodes.Add(groupNode);
                }
            }

            // With no system configuration the tree is bound to an empty collection.
            m_treeView.ItemsSource = m_nodes;
        }

        /// <summary>
        /// Resets the filter.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            // Check boxes are cleared before Value is set to null, so the tree and the value agree
            // afterwards.
            SetSelectedItems(null);
            Value = null;
        }

        /// <summary>
        /// Creates the filter class based on the model.
        /// </summary>
        protected override void InitializeValue()
        {
            // Check states are restored first because UpdateSummary reads the tree, not Value.
            SetSelectedItems(Value as AcceptReasonCriteria);
            UpdateSummary();
            ValidateState();
        }

        /// <summary>
        /// Refreshes the model.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Each refresh builds a new criteria object rather than changing the previous one.
            Value = GetSelectedItems();
        }

        /// <summary>
        /// Creates an AcceptReasonCriteria with selected reasons
        /// </summary>
        /// <returns>New AcceptReasonCriteria</returns>
        AcceptReasonCriteria GetSelectedItems()
        {
            var value = new AcceptReasonCriteria();

            foreach (AcceptReasonNode node in m_nodes)
            {
                // Only selected groups are written, and a selected group with no selected children
                // gives a filter with no values, which means the whole group.
                if (!node.IsSelected)
                {
                    continue;
                }

                var filter = new MetaFieldFilter { KeyName = node.Value };

                foreach (AcceptReasonNode subNode in node.Children)
                {
                    if (!subNode.IsSelected)
                    {
                        continue;
                    }

                    filter.Values.Add(subNode.Value);
                }

                value.AcceptReasons.Add(filter);
            }

            return value;
        }


        /// <summary>
        /// Set the selected accept reasons that was selected by the user from the filter UI
        /// </summary>
        /// <param name="criteria"> selected accept reasons that was selected by the user from the filter UI</param>
        void SetSelectedItems(AcceptReasonCriteria criteria)
        {
            ClearItems();

            if (criteria != null)
            {
                foreach (AcceptReasonNode acceptReason in m_nodes)
                {
                    // Groups are matched by key name; if keys repeat, only the first match is
                    // used.
                    var filter = criteria.AcceptReasons.FirstOrDefault(reasonFilter => reasonFilter.KeyName == acceptReason.Value);

                    bool isExpanded = false;

                    if (filter != null)
                    {
                        foreach (AcceptReasonNode acceptReasonValue in acceptReason.Children)
                        {
                            // Only child check states are restored here; group state follows
                            // through the child-to-parent update.
                            bool isSelected = filter.Values.Contains(acceptReasonValue.Value);

                            acceptReasonValue.IsSelected = isSelected;

                            if (isSelected)
                            {
                                isExpanded = true;
                            }
                        }
                    }

                    // A group is opened only when at least one of its children was restored as
                    // selected.
                    acceptReason.IsExpanded = isExpanded;
                }
            }
        }

        /// <summary>
        /// Clears the selected items.
        /// </summary>
        void ClearItems()
        {
            // Only top-level nodes are reset here; children are left as they are.
            foreach (AcceptReasonNode node in m_nodes)
            {
                node.IsSelected = false;
                node.IsExpanded = false;
            }
        }

        /// <summary>
        /// Updates the summary.
        /// </summary>
        protected override void UpdateSummary()
        {
            // The summary is built from the live tree, so it can differ from Value until the next
            // refresh.
            var criteria = GetSelectedItems();

            // The short summary is set only when nothing is selected; the other branches leave it
            // as it was.
            if (criteria == null || criteria.AcceptReasons.Count == 0)
            {
                Summary = null;
                ShortSummary = TLanguage.GetString(5712);
            }
            else if (criteria.AcceptReasons.Count == 1)
            {
                // With one group, the key name is shown, not the display text.
                Summary = criteria.AcceptReasons[0].KeyName;
            }
            else
            {
                // The format text takes the group count as its first argument.
                Summary = string.Format(TLanguage.GetString(1811), criteria.AcceptReasons.Count);
            }
        }

        /// <summary>
        /// Validate available warnings
        /// </summary>
        protected override void UpdateWarnings()
        {
            Warnings.Clear();

            // A warning appears only for an applied filter that has a criteria with no reasons; a
            // null Value gives no warning.
            if (IsApplied)
            {
                var criteria = Value as AcceptReasonCriteria;
                if (criteria != null)
                {
                    if (criteria.AcceptReasons.Count == 0)
                    {
                        Warnings.Add(new Warning(Title, TLanguage.GetString(4221)));
                    }
                }
            }
        }

        /// <summary>
        /// Validate the state of the filter.
        /// </summary>
        protected override void ValidateState()
        {
            var criteria = Value as AcceptReasonCriteria;
            // At least one group must be selected; a null or empty criteria is invalid.
            IsStateValid = criteria != null && criteria.AcceptReasons.Count > 0;
        }
    }

    /// <summary>
    /// Represents a selectable node in the treeview
    /// </summary>
    sealed class AcceptReasonNode : ItemTreeNode
    {
        /// <summary>
        /// Child accept reason
        /// </summary>
        public System.Collections.Generic.IEnumerable<AcceptReasonNode> Children => EnumerableExtras.Cast<AcceptReasonNode>(m_items);

        /// <summary>
        /// Value of the AcceptReason
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Initializes an instance of the <see cref="AcceptReasonNode"/> class.
        /// </summary>
        /// <param name="text">The text displayed.</param>
        /// <param name="value">The value.</param>
        /// <param name="priority">The priority.</param>
        public AcceptReasonNode(string text, string value, int priority)
        {
            Value = value;
            Text = text;
            Priority = priority;
        }

        /// <summary>
        /// Initializes an instance of the <see cref="AcceptReasonNode"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="text">The text displayed.</param>
        /// <param name="value">The value.</param>
        /// <param name="priority">The priority.</param>
        public AcceptReasonNode(AcceptReasonNode parent, string text, string value, int priority)
            : this(text, value, priority)
        {
            Parent = parent;
        }

        /// <summary>
        /// If parent is selected the sub item should also 
        /// </summary>
        protected override void OnIsSelectedChanged()
        {
            base.OnIsSelectedChanged();
            // Changing a child asks its parent to recompute its check state; top-level nodes have
            // no parent and skip this.
            Parent?.UpdateCheckState();
        }
    }
}
