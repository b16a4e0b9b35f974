using System;
using System.Linq;
using Lantedor.Automation.Grammar;
using Lantedor.Automation.Grammar.Models.Rules;
using Lantedor.Automation.Grammar.Models.Rules.Transitions;
using Lantedor.Platform.Interfaces.Rules;

namespace Lantedor.Platform.Windows.Data.Rules
{
    /// <summary>
    /// This helper class allows you to manipulate rule definitions without including the rules parser engine in your client.
    /// </summary>
    public static class RuleDefinitionParser
    {
        /// <summary>
        /// The current default definition version of the <see cref="SupportedVersions"/>.
        /// </summary>
        public const int DefaultDefinitionVersion = 0;

        /// <summary>
        /// Extracts the event rule.
        /// </summary>
        /// <param name="definition">The rule definition.</param>
        /// <param name="version">The definition version == 0 is the current version.</param>
        /// <returns></returns>
        public static IEventRuleDefinition Extract(string definition, int version = DefaultDefinitionVersion)
        {
            // An unsupported version yields the empty rule rather than an exception.
            if (!SupportedVersions.IsSupportedRuleVersion(version))
            {
                return ExtractedRule.Empty();
            }

            var result = ExtractedRule.Empty();

            try
            {
                var set = ModelBuilder.FromRuleBody(definition, "x");

                if (set.Rules.Any())
                {
                    // Only the first rule of the parsed set is extracted; any further rules in the
                    // definition are ignored.
                    result = ExtractedRule.FromModel(set.Rules.First(), definition, version);
                }
            }
            catch (SyntaxException)
            {
                // This is not a valid rule.
            }

            // On a syntax error this is the empty rule; other exceptions propagate to the caller.
            return result;
        }

        /// <summary>
        /// Determines whether the specified definition is valid.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <returns></returns>
        public static bool IsValid(string definition)
        {
            var result = false;

            if (!string.IsNullOrWhiteSpace(definition))
            {
                try
                {
                    var rule = Extract(definition);
                    // The empty rule has no states, so unsupported versions, syntax errors and
                    // rules with no event transition in the first state all count as invalid. The
                    // default definition version is always used.
                    result = rule?.States?.Any() == true;
                }
                catch (ArgumentException)
                {
                    // Invalid object type found in rule.
                }
            }

            return result;
        }
    }
}
