namespace Lantedor.Synergis.Reporting.AutoVu.Dialogs
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
    using Lantedor.Synergis.Reporting.AutoVu.Filters;

    /// <summary>
    /// An enhanced search criterion as the enhanced search dialog edits it: a group row holds itself
    /// followed by its children, and each row offers the expression and operator choices that fit it.
    /// </summary>
    public class ObservableEnhancedCriteria : EnhancedCriteria, INotifyPropertyChanged
    {
        #region Operator and expression sets

        /// <summary>The expressions a row may use to join the previous one.</summary>
        public static readonly ExpressionType[] DefaultExpressionTypes = { ExpressionType.AND, ExpressionType.Or, ExpressionType.Xor };

        /// <summary>The expressions a row may use when an exclusive or is not allowed.</summary>
        public static readonly ExpressionType[] NoXorExpressionTypes = { ExpressionType.AND, ExpressionType.Or };

        /// <summary>The operators of a filter whose value is text.</summary>
        public static readonly FieldRangeType[] StringFieldRangeTypes = { FieldRangeType.Equals, FieldRangeType.Different, FieldRangeType.StartWith, FieldRangeType.Contains };

        /// <summary>The operators of a filter whose value is a number or a date.</summary>
        public static readonly FieldRangeType[] IntFieldRangeTypes = { FieldRangeType.Equals, FieldRangeType.Different, FieldRangeType.LessThan, FieldRangeType.GreaterThan, FieldRangeType.LessThanOrEqual, FieldRangeType.Between };

        /// <summary>The operators of a filter whose value is a list or a set of ids.</summary>
        public static readonly FieldRangeType[] ListOrIDsFieldRangeTypes = { FieldRangeType.Equals, FieldRangeType.Different };

        /// <summary>The operators of any other filter.</summary>
        public static readonly FieldRangeType[] DefaultFieldRangeTypes = { FieldRangeType.Equals };

        #endregion

        ExpressionType[] m_availableExpressionTypes = DefaultExpressionTypes;
        FieldRangeType[] m_availableOperatorTypes = DefaultFieldRangeTypes;
        string? m_userReadableName;
        bool m_isCriteriaValid = true;

        /// <summary>A new blank row, alone in its group.</summary>
        public ObservableEnhancedCriteria()
        {
            ObservableParentAndChildren = new ObservableCollection<ObservableEnhancedCriteria> { this };
        }

        /// <summary>A row copied from a criterion, followed in its group by copies of that criterion's children.</summary>
        public ObservableEnhancedCriteria(EnhancedCriteria enhancedCriteria)
            : base(enhancedCriteria)
        {
            ObservableParentAndChildren = new ObservableCollection<ObservableEnhancedCriteria> { this };
            foreach (EnhancedCriteria child in enhancedCriteria.Children ?? Enumerable.Empty<EnhancedCriteria>())
            {
                ObservableParentAndChildren.Add(new ObservableEnhancedCriteria(child));
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>This row followed by the rows of its group.</summary>
        public ObservableCollection<ObservableEnhancedCriteria> ObservableParentAndChildren { get; }

        /// <summary>The expressions offered to join this row to the previous one.</summary>
        public ExpressionType[] AvailableExpressionTypes
        {
            get => m_availableExpressionTypes;
            set { m_availableExpressionTypes = value; OnPropertyChanged(); }
        }

        /// <summary>The operators offered for this row's filter.</summary>
        public FieldRangeType[] AvailableOperatorTypes
        {
            get => m_availableOperatorTypes;
            set { m_availableOperatorTypes = value; OnPropertyChanged(); }
        }

        /// <summary>The name of this row's filter as the user reads it.</summary>
        public string? UserReadableName
        {
            get => m_userReadableName;
            set { m_userReadableName = value; OnPropertyChanged(); }
        }

        /// <summary>Whether the last validation found a filter chosen with a valid value.</summary>
        public bool IsCriteriaValid
        {
            get => m_isCriteriaValid;
            private set { m_isCriteriaValid = value; OnPropertyChanged(); }
        }

        /// <summary>Checks that a filter is chosen and that its value is valid.</summary>
        public void ValidateCriteria()
        {
            IsCriteriaValid = !string.IsNullOrEmpty(Name) && FilterValue != null && FilterValue.IsStateValid;
        }

        void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>This row as a plain criterion whose children are copies of the other rows of its group, in order.</summary>
        public EnhancedCriteria ConvertToEnhancedCriteria()
        {
            var criteria = new EnhancedCriteria(this);
            criteria.Children = ObservableParentAndChildren.Skip(1).Select(row => new EnhancedCriteria(row)).ToList();
            return criteria;
        }
    }
}
