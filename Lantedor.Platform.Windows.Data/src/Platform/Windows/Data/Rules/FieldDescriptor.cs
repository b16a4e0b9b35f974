using Lantedor.Platform.Correlation.Helpers;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations.Correlation;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// 
    /// </summary>
    public class FieldDescriptor : IFieldDescriptor, ISupportTokens
    {
        /// <summary>
        /// 
        /// </summary>
        public OperatorType DefaultOperator { get; protected set; }

        /// <summary>
        /// 
        /// </summary>
        public string FieldName { get; }

        /// <summary>
        /// Used for preview purposes by the QueryAPI, defines in a human-readable way
        /// what's the name of the CorrelationRecord's property used in this fieldname.
        /// </summary>
        public string MetadataFieldName { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// 
        /// </summary>
        public SmallImage Icon { get; }

        /// <summary>
        /// 
        /// </summary>
        public IList<ParameterComparison> SupportedComparisons { get; }

        /// <summary>
        /// 
        /// </summary>
        public IList<OperatorType> SupportedOperators { get; }

        /// <summary>
        /// 
        /// </summary>
        public IEnumerable<ITokenItem> Tokens
        {
            // The token list can be read but not replaced; subclasses add to m_tokens instead.
            get => m_tokens;
            // Assigning Tokens always throws.
            set => throw new System.NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        public ExtendedSearchParameterType Type { get; }

        /// <summary>
        /// 
        /// </summary>
        protected readonly IList<ITokenItem> m_tokens = new List<ITokenItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDescriptor" /> class.
        /// </summary>
        /// <param name="term">The term.</param>
        /// <param name="prefixFieldName"></param>
        public FieldDescriptor(CorrelationSupportedSearchParameter term, bool prefixFieldName = true)
        {
            // Characters outside [a-zA-Z0-9_] become '_', for example "Door Name" gives
            // "Record.Door_Name".
            FieldName = (prefixFieldName ? "Record." : string.Empty) + Sanitize(term.FieldName);
            Icon = term.Icon;
            Type = term.ValueType;
            SupportedComparisons = term.SupportedComparisons;
            var name = term.DisplayName;
            // The display name is localized when a translation exists and otherwise kept as given.
            if (LocalizationHelper.TryLocalizeSecurityCenter(name, out var localizedBase))
            {
                name = localizedBase;
            }
            DisplayName = name;

            // Regions always get the two spatial operators, whatever comparisons the term lists.
            if (Type == ExtendedSearchParameterType.RegionOption)
            {
                SupportedOperators = new List<OperatorType>
                {
                    OperatorType.Within,
                    OperatorType.NotWithin
                };
            }
            else
            {
                // Convert the term's supported comparisons to operators.
                var supportedOperator = new List<OperatorType>();
                // Comparisons that map to None are skipped, and duplicate operators are kept only
                // once, in the order they first appear.
                foreach (var comparison in term.SupportedComparisons)
                {
                    var @operator = RulesHelper.ToOperatorType(comparison);
                    if (@operator != OperatorType.None && !supportedOperator.Contains(@operator))
                    {
                        supportedOperator.Add(@operator);
                    }
                }
                // If nothing maps, the list is empty and DefaultOperator falls to the enum
                // default.
                SupportedOperators = supportedOperator;
            }

            // Pick the first supported Operator as the default one.
            DefaultOperator = SupportedOperators.FirstOrDefault();

            // This runs last because tokens use the final FieldName, DisplayName and Icon;
            // overrides run before any derived constructor body.
            AddDefaultTokens();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDescriptor" /> class.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="type">The type.</param>
        public FieldDescriptor(string fieldName, ExtendedSearchParameterType type)
            : this(fieldName, type, SmallImage.Unknown, fieldName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDescriptor" /> class.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="type">The type.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="defaultOperator">The default operator used for this field.</param>
        public FieldDescriptor(string fieldName, ExtendedSearchParameterType type, SmallImage icon, string displayName, OperatorType? defaultOperator = null)
        {
            FieldName = fieldName;
            Type = type;
            Icon = icon;
            DisplayName = displayName;

            SupportedComparisons = RulesHelper.ExtractComparisons(type);
            SupportedOperators = RulesHelper.ExtractOperators(type);
            // An explicit default operator is used even when it is not in SupportedOperators.
            DefaultOperator = defaultOperator == null ? SupportedOperators.FirstOrDefault() : defaultOperator.Value;

            // Virtual calls here reach subclass overrides before their own constructors have run.
            AddDefaultTokens();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return GetType().Name + ": " + FieldName;
        }

        /// <summary>
        /// 
        /// </summary>
        protected virtual void AddDefaultTokens()
        {
            var bmp = ImageProvider.GetImageSource(Icon);
            m_tokens.Add(new TokenItem(DisplayName, FieldName, bmp));
        }

        /// <summary>
        /// Assures that the input string is a valid variable name 
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private static string Sanitize(string input)
        {
            if (input == null)
            {
                return null;
            }
            try
            {
                // The timeout bounds the regex on very long input.
                return Regex.Replace(input, @"[^a-zA-Z0-9_]", "_", RegexOptions.None, TimeSpan.FromSeconds(1.5));
            }
            catch (RegexMatchTimeoutException)
            {
                // On timeout the name becomes empty; with the prefix that leaves just "Record.".
                return string.Empty;
            }
        }
    }
}
