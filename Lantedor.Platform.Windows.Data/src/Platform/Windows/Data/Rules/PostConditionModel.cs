using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Windows;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Correlation.Helpers;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// This is the ViewModel class for the <see cref="IRulePostCondition"/> interface.
    /// It has the same data, but adds useful methods for user-feedback non-throwing scenarios.
    /// </summary>
    public class PostConditionModel : DependencyObject, IParentCondition
    {
        #region Private members

        /// <summary>
        /// Used only when Registration is null; otherwise RegistrationDataType reads the
        /// registration's own DataType.
        /// </summary>
        private readonly Guid _registrationDataType;
        private readonly ObservableCollection<ConditionModel> _conditions = new ObservableCollection<ConditionModel>();
        private readonly ObservableCollection<IFieldDescriptor> _fields = new ObservableCollection<IFieldDescriptor>();
        private readonly ObservableCollection<ITokenItem> _tokens = new ObservableCollection<ITokenItem>();

        #endregion
        #region Dependency properties

        /// <summary>
        /// Defaults are AND, &gt;= and 1, so a new model with no conditions generates a count that
        /// ends in ") &gt;= 1". Every change to these three properties raises Modified.
        /// </summary>
        public static readonly DependencyProperty BindingOperatorProperty = DependencyProperty.Register(
            nameof(BindingOperator),
            typeof(LogicalOperatorType),
            typeof(PostConditionModel),
            new PropertyMetadata(LogicalOperatorType.AND, OnPropertyBindingOperatorChanged));

        public static readonly DependencyProperty ComparisonProperty = DependencyProperty.Register(
            nameof(Comparison),
            typeof(OperatorType),
            typeof(PostConditionModel),
            new PropertyMetadata(OperatorType.GreaterOrEqual, OnPropertyComparisonChanged));

        public static readonly DependencyProperty CountProperty = DependencyProperty.Register(
            nameof(Count),
            typeof(int),
            typeof(PostConditionModel),
            new PropertyMetadata(1, OnPropertyCountChanged));

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PostConditionModel"/> class.
        /// </summary>
        /// <param name="registration">The registration. Can be NULL if we didn't locate the type locally.</param>
        /// <param name="registrationDataType">Type of the registration data.</param>
        private PostConditionModel(IDataSourceRegistration registration, Guid registrationDataType)
        {
            Registration = registration;
            _registrationDataType = registrationDataType;
            // Subscribed before any condition is added, so conditions added by From get their
            // Parent and Modified hooks through the same handler as later edits.
            _conditions.CollectionChanged += OnConditionsCollectionChanged;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the binding operator.
        /// </summary>
        /// <value>
        /// The binding operator.
        /// </value>
        public LogicalOperatorType BindingOperator
        {
            get { return (LogicalOperatorType)GetValue(BindingOperatorProperty); }
            set { SetValue(BindingOperatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the comparison.
        /// </summary>
        /// <value>
        /// The comparison.
        /// </value>
        public OperatorType Comparison
        {
            get { return (OperatorType)GetValue(ComparisonProperty); }
            set { SetValue(ComparisonProperty, value); }
        }

        /// <summary>
        /// Gets the conditions.
        /// </summary>
        /// <value>
        /// The conditions.
        /// </value>
        public IList<ConditionModel> Conditions
        {
            get { return _conditions; }
        }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            get { return (int)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        /// <summary>
        /// Gets the fields.
        /// </summary>
        /// <value>
        /// The fields.
        /// </value>
        public IList<IFieldDescriptor> Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets the registration.
        /// </summary>
        /// <value>
        /// The registration.
        /// </value>
        public IDataSourceRegistration Registration { get; }

        /// <summary>
        /// Gets the type of the registration data.
        /// </summary>
        /// <value>
        /// The type of the registration data.
        /// </value>
        public Guid RegistrationDataType
        {
            // The registration's DataType takes precedence; the constructor argument is the
            // fallback for a type not located locally.
            get { return Registration?.DataType ?? _registrationDataType; }
        }

        /// <summary>
        /// Gets the tokens.
        /// </summary>
        /// <value>
        /// The tokens.
        /// </value>
        public IEnumerable<ITokenItem> Tokens
        {
            get { return _tokens; }
        }

        #endregion

        #region Public events

        /// <summary>
        /// Occurs when the model has been modified.
        /// </summary>
        public event EventHandler Modified;

        #endregion

        #region Public methods

        /// <summary>
        /// Creates a PostConditionModel using solely the trigger of the rule (new rule).
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="registration">The data source registration.</param>
        /// <param name="registrationDataType">Type of the registration data.</param>
        /// <param name="triggerItem">The trigger item.</param>
        /// <returns></returns>
        public static PostConditionModel From(
            IWorkspace workspace,
            IDataSourceRegistration registration,
            Guid registrationDataType,
            ITriggerItem triggerItem)
        {
            // With a null workspace or trigger the model has no fields and no tokens, only the
            // registration and its data type.
            var item = new PostConditionModel(registration, registrationDataType);

            // Add all of the trigger's tokens
            if (triggerItem != null && workspace != null)
            {
                var requiredFilterFields = RulesHelper.ExtractFilters(workspace, triggerItem);

                if (requiredFilterFields != null)
                {
                    foreach (var filterField in requiredFilterFields)
                    {
                        item._fields.Add(filterField);
                        var token = filterField as ISupportTokens;

                        if (token != null)
                        {
                            // For each possible value, add its TokenItem to show in the UI.
                            foreach (TokenItem tokenItem in token.Tokens)
                            {
                                item._tokens.Add(tokenItem);
                            }
                        }
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Creates a PostConditionModel from the specified IRulePostCondition.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="source">The source.</param>
        /// <param name="triggerItem">The selected trigger item</param>
        /// <returns></returns>
        public static PostConditionModel From(IWorkspace workspace, IRulePostCondition source, ITriggerItem triggerItem)
        {
            PostConditionModel model;
            // Workspace and source must be non-null here; the registration is matched on the
            // post-condition's record type.
            var registration = workspace.Proxy.CorrelationManager.Registrations.FirstOrDefault(x => x.DataType == source.RecordType);

            // Without a registration no conditions are rebuilt: only Count, Comparison and
            // BindingOperator are carried over from the source.
            if (registration == null)
            {
                // Create a model without a registration.
                model = From(workspace, null, source.RecordType, triggerItem);
            }
            else
            {
                model = From(workspace, registration, registration.DataType, triggerItem);

                // Keyed by FieldName; the first registration field with a given name wins and
                // later duplicates are skipped.
                var entries = new Dictionary<string, IFieldDescriptor>();
                var fields = RulesHelper.RetrieveFields(registration, true, false, false);

                if (fields != null)
                {
                    foreach (var descriptor in fields)
                    {
                        var name = descriptor.FieldName;

                        if (!entries.ContainsKey(name))
                        {
                            model._fields.Add(descriptor);
                            entries.Add(name, descriptor);
                        }
                    }
                }

                var filters = RulesHelper.ExtractFilters(workspace, triggerItem);

                foreach (var condition in source.Conditions)
                {
                    IFieldDescriptor fieldDescriptor;

                    // A condition whose field is not among the registration's fields is dropped
                    // from the model.
                    if (entries.TryGetValue(condition.FieldName, out fieldDescriptor))
                    {
                        var fieldDisplayName = fieldDescriptor.DisplayName;

                        // Use the localized display name when one exists, otherwise the original value
                        if (LocalizationHelper.TryLocalizeSecurityCenter(fieldDisplayName, out var fieldDisplayNameLocalized))
                        {
                            fieldDisplayName = fieldDisplayNameLocalized;
                        }

                        var conditionModel = ConditionModelBuilder.Build(workspace, fieldDescriptor, fieldDisplayName);

                        if (conditionModel != null)
                        {
                            // OnConditionsCollectionChanged sets Parent again when the item is
                            // added below.
                            conditionModel.Parent = model;
                            conditionModel.Operator = condition.Operator;

                            if (!string.IsNullOrEmpty(condition.Variable))
                            {
                                // field descriptor to field descriptor condition
                                conditionModel.Variable = filters?.FirstOrDefault(f => f.FieldName == condition.Variable);
                            }
                            else
                            {
                                string userInputValue;
                                // The "userInput" attribute takes precedence over the parsed
                                // value, so the editor shows what was typed rather than the value
                                // stored in the rule.
                                if(condition.Attributes.TryGetValue("userInput", out userInputValue))
                                {
                                    conditionModel.Value = userInputValue;
                                }
                                else
                                {
                                    conditionModel.Value = condition.Value;
                                }
                            }

                            model.Conditions.Add(conditionModel);
                        }
                    }
                }
            }

            model.Count = source.Count;
            model.Comparison = source.Operator;


            // We need to update 'BindingOperator' to match the intention of the user if the post-condition is extracted
            var extractedPostCondition = source as ExtractedPostCondition;
            // For any other IRulePostCondition, BindingOperator keeps its default of AND.
            if (extractedPostCondition != null)
            {
                model.BindingOperator = extractedPostCondition.BindingOperator;
            }

            var bindingOperator = TLanguage.GetString(341);
            var rowIntroduction = TLanguage.GetString(16195);

            // The first row gets the introduction text and every later row gets the
            // binding-operator text; with three conditions, row 0 shows the introduction and rows
            // 1 and 2 show the operator.
            for (int row = 0; row < model.Conditions.Count; row++)
            {
                var cond = model.Conditions[row];
                cond.RowIntroduction = (row == 0) ? rowIntroduction : bindingOperator;
            }

            return model;
        }

        #endregion

        #region Public methods (generation)

        /// <summary>
        /// Gets the condition.
        /// </summary>
        /// <returns></returns>
        public string GetCondition()
        {
            // Example with two non-empty conditions c1 and c2 and Count 2 with >=: "count({guid}
            // where ", then "c1 and ", then "c2", each on its own line, then ") >= 2". With no
            // conditions, "count({guid}" is followed by a newline and ") >= 1".
            var rule = new StringBuilder();

            // The "B" format writes the GUID in braces with hyphens.
            rule.Append(string.Format("count({0:B}", RegistrationDataType));

            // Make sure it has at least one (non-empty) condition to appear in the rule
            if (_conditions.Any())
            {
                // We want at least one row to be added, even if it's empty
                rule.AppendLine(" where ");

                foreach (var condition in _conditions)
                {
                    // Use the 'GetCondition' to determine if something is present or empty
                    var code = condition.GetCondition();

                    if (!string.IsNullOrEmpty(code))
                    {
                        rule.Append(code);
                        rule.AppendLine(" and ");
                    }
                }
            }
            // Each emitted condition is followed by " and " and a newline, so after the last
            // condition the text ends with exactly this string.
            rule.TrimRight(" and " + System.Environment.NewLine);
            rule.AppendLine();

            // Count type
            var operatorToken = "=";

            switch (Comparison)
            {
                case OperatorType.LessOrEqual:
                    operatorToken = "<=";
                    break;
                case OperatorType.Equal:
                    operatorToken = "=";
                    break;
                case OperatorType.GreaterOrEqual:
                    operatorToken = ">=";
                    break;
            }

            rule.Append(string.Format(") {0} {1}", operatorToken, Count));

            return rule.ToString();
        }

        #endregion

        #region Protected methods (notifications)

        /// <summary>
        /// Called when a change in the model has occured.
        /// </summary>
        protected void OnModified()
        {
            // Raised for a property change, any change to the Conditions collection, and any
            // Modified event from a contained condition.
            Modified?.Invoke(this, EventArgs.Empty);
        }

        #endregion


        /// <summary>
        /// Null items are ignored, so the collection handler can call this for every entry.
        /// </summary>
        private void SubscribeCondition(ConditionModel item)
        {
            if (item != null)
            {
                item.Modified += OnConditionItemModified;
            }
        }

        private void UnsubscribeCondition(ConditionModel item)
        {
            if (item != null)
            {
                item.Modified -= OnConditionItemModified;
            }
        }

        #region Callback

        protected static void OnPropertyBindingOperatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PostConditionModel)?.OnModified();
        }
        protected static void OnPropertyComparisonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PostConditionModel)?.OnModified();
        }

        protected static void OnPropertyCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PostConditionModel)?.OnModified();
        }

        /// <summary>
        /// Only Add and Remove set Parent and change subscriptions; every action, including Move,
        /// Replace and Reset, still raises Modified.
        /// </summary>
        private void OnConditionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Every added item must be a ConditionModel, otherwise the cast in the loop
                    // throws.
                    foreach (ConditionModel item in e.NewItems)
                    {
                        item.Parent = this;
                        SubscribeCondition(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ConditionModel item in e.OldItems)
                    {
                        item.Parent = null;
                        UnsubscribeCondition(item);
                    }
                    break;
            }

            // Notify that this has been modified
            OnModified();
        }

        private void OnConditionItemModified(object sender, EventArgs e)
        {
            OnModified();
        }

        #endregion
    }
}
