using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using Lantedor.Automation.Grammar;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Synergis.Common.Enumerations.Correlation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// Base class of any condition defined for rule.
    /// </summary>
    public abstract class ConditionModel : DependencyObject
    {
        /// <summary>
        /// The string used for user-input parameters
        /// </summary>
        public const string UserInputKey = "userInput";

        /// <summary>
        /// The Operator DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty OperatorProperty =
            DependencyProperty.Register(nameof(Operator), typeof(OperatorType), typeof(ConditionModel), new PropertyMetadata(OperatorType.Equal, OnPropertyOperatorChanged));

        /// <summary>
        /// The Variable DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty VariableProperty =
            DependencyProperty.Register(nameof(Variable), typeof(IFieldDescriptor), typeof(ConditionModel), new PropertyMetadata(null, OnPropertyVariableChanged));

        /// <summary>
        /// The Warning DependencyProperty.
        /// </summary>
        /// <remarks>
        /// This field is automatically set by the rule analyzer.
        /// It is used by the GUI to determine if there is any warning to display for this condition.
        /// </remarks>
        public static readonly DependencyProperty WarningProperty =
            DependencyProperty.Register(nameof(Warning), typeof(string), typeof(ConditionModel), new PropertyMetadata(null));

        /// <summary>
        /// The RowIntroduction DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty RowIntroductionProperty =
            DependencyProperty.Register(nameof(RowIntroduction), typeof(string), typeof(ConditionModel));

        /// <summary>
        /// Must be non-null; the constructor reads it at once and throws otherwise.
        /// </summary>
        private readonly IFieldDescriptor _field;

        /// <summary>
        /// Raised when the condition is changed.
        /// </summary>
        public event EventHandler Modified;

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="field">The field to use.</param>
        protected ConditionModel(IFieldDescriptor field)
        {
            _field = field;
            DisplayName = _field.DisplayName;
            SupportedOperators = field.SupportedOperators;

            // Operator still holds its default of Equal here; an empty supported list makes
            // FirstOrDefault return the enum's default value.
            if (!SupportedOperators.Contains(Operator))
            {
                // Setting Operator fires OnOperatorChanged, and so Modified, from inside the
                // constructor, before derived constructors have run.
                Operator = SupportedOperators.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the type of search parameter for the condition.
        /// </summary>
        public abstract ExtendedSearchParameterType Type { get; }

        /// <summary>
        /// Gets the display name of the condition.
        /// </summary>
        public string DisplayName { get; internal set; }

        /// <summary>
        /// Gets the field name of the condition as used by the rule system.
        /// </summary>
        public string FieldName => _field.FieldName;

        /// <summary>
        /// Gets the operator for the condition.
        /// </summary>
        public OperatorType Operator
        {
            get => (OperatorType)GetValue(OperatorProperty);
            set => SetValue(OperatorProperty, value);
        }

        /// <summary>
        /// Gets the parent containing this condition.
        /// </summary>
        public IParentCondition Parent { get; internal set; }

        /// <summary>
        /// Gets the full sentence to be displayed regarding the condition.
        /// </summary>
        public string RowIntroduction
        {
            get => (string)GetValue(RowIntroductionProperty);
            set => SetValue(RowIntroductionProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether the condition should be expanded as a whole.
        /// </summary>
        public virtual bool ShouldExpand => false;

        /// <summary>
        /// Gets the list of supported operators for the condition.
        /// </summary>
        public IList<OperatorType> SupportedOperators { get; }

        /// <summary>
        /// Gets a value indicating whether the condition supports variables.
        /// </summary>
        public virtual bool SupportsVariable => false;

        /// <summary>
        /// Gets the value to be used by the condition.
        /// </summary>
        public object Value
        {
            // Routes to the abstract accessors so that derived types decide how values are stored
            // and converted.
            get => GetValue();
            set => SetValue(value);
        }

        /// <summary>
        /// Gets or sets the variable to be used by the condition.
        /// </summary>
        public IFieldDescriptor Variable
        {
            get => (IFieldDescriptor)GetValue(VariableProperty);
            set => SetValue(VariableProperty, value);
        }

        /// <summary>
        /// Gets or sets a warning which may exist for the condition.
        /// </summary>
        /// <remarks>
        /// This property should be set by the rule analyzer.
        /// The GUI will use <see cref="WarningProperty"/> to determine if a warning must be displayed for this condition.
        /// </remarks>
        public string Warning
        {
            get => (string)GetValue(WarningProperty);
            set => SetValue(WarningProperty, value);
        }

        public IDatastoreProxy Proxy { get; private set; }
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this must be surrounded by quotes.
        /// </summary>
        protected virtual bool RequireQuotes => false;

        /// <summary>
        /// Gets the value of the condition.
        /// </summary>
        /// <returns>The value of the condition.</returns>
        protected abstract object GetValue();

        /// <summary>
        /// Sets the value of the condition.
        /// </summary>
        /// <param name="value">The value of the condition.</param>
        protected abstract void SetValue(object value);

        /// <summary>
        /// Workspace must be non-null; Proxy is null until this is called.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
        }
        /// <summary>
        /// Gets the string representation of the condition.
        /// </summary>
        /// <returns>String representation of the condition.</returns>
        public string GetCondition()
        {
            string result = null;
            var value = GetValueAsString();

            // A null value string leaves the condition out; derived types return an empty string
            // instead of null to keep it.
            if (value != null)
            {
                var boundParameter = new StringBuilder();
                var requireQuotes = RequireQuotes;

                IFieldDescriptor v = Variable;
                if (v != null)
                {
                    // A variable replaces the literal value and skips quoting and list splitting.
                    value = $"init[0][{v.FieldName}]";
                }
                else if (Operator == OperatorType.In || Operator == OperatorType.NotIn)
                {
                    // Semicolons separate items; outer and inner spaces are trimmed and a trailing
                    // ';' is dropped, so " a; b;" gives a and b, joined as a b, or "a" "b" with
                    // quotes. Empty items in the middle, such as "a;;b", are kept as empty
                    // strings.
                    var splittedItems = value.Trim().Trim(';').Split(new[] { ';' }).Select(s => s.Trim());
                    if (requireQuotes)
                    {
                        splittedItems = splittedItems.Select(s => "\"" + s + "\"");
                    }

                    value = string.Join(" ", splittedItems);
                }
                else if (requireQuotes)
                {
                    value = $"\"{value}\"";
                }

                if (ShouldExpand)
                {
                    // Expanded form: for field F with operator In this gives
                    // [Expanded_F{expand="F"}] followed by the any-of operator literal and the
                    // value.
                    boundParameter.Append($"[Expanded_{GetFieldNameAsString()}{{expand=\"{GetFieldNameAsString()}\"}}] {GetExpansionOperatorAsString()} {value}");
                }
                else
                {
                    boundParameter.Append($"[{GetFieldNameAsString()}] {GetOperatorAsString()} {value}");
                }

                result = boundParameter.ToString();
            }

            return result;
        }


        protected virtual string GetFieldNameAsString()
        {
            // Adjust the field name if this IDependent field happens to be an XML Metadata field
            if (_field.MetadataFieldName != null)
            {
                // The metadata name is inserted unescaped, so a quote or apostrophe in it changes
                // the XPath.
                return $@"xml.AttributesXml {{ path=""//Attribute[@name='{_field.MetadataFieldName}']/text()"" }}";
            }

            return FieldName;
        }

        protected virtual string GetOperatorAsString()
        {
            return RulesHelper.GetLiteralName(Operator);
        }

        protected virtual string GetExpansionOperatorAsString()
        {
            if (Operator == OperatorType.In)
            {
                return Automation.Grammar.OperatorMapper.GetLiteral(Automation.Grammar.Operator.InAnyOf);
            }
            else if (Operator == OperatorType.NotIn)
            {
                return Automation.Grammar.OperatorMapper.GetLiteral(Automation.Grammar.Operator.NotInAnyOf);
            }

            return GetOperatorAsString();
        }

        protected virtual string GetValueAsString()
        {
            // Invariant culture keeps decimal points and number formats stable in rule text on
            // every locale.
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Char and Boolean are not counted as numeric.
        /// </summary>
        protected static bool IsNumericType(object value)
        {
            if (value == null)
            {
                return false;
            }

            switch (System.Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
                default:
                    return false;
            }
        }

        protected void OnModified()
        {
            Modified?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when the operator of the condition has changed.
        /// </summary>
        protected virtual void OnOperatorChanged()
        {
            OnModified();
        }

        /// <summary>
        /// Called when the variable has changed.
        /// </summary>
        protected virtual void OnVariableChanged()
        {
            OnModified();
        }

        /// <summary>
        /// Declared as protected static callbacks so derived types can reuse them when registering
        /// their own properties.
        /// </summary>
        protected static void OnPropertyOperatorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ConditionModel)?.OnOperatorChanged();
        }

        protected static void OnPropertyVariableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ConditionModel)?.OnVariableChanged();
        }
    }
}
