/*
 * Checks that rule text round-trips: condition models write conditions, RuleDefinitionParser reads
 * them back into an ExtractedRule, and SourceEntityValidator decides whether an event's conditions
 * name a valid source. Event builds the Guid text a rule uses for a built-in event type, and Model
 * builds one condition from a minimal field descriptor; the mapping between operators and grammar
 * literals is checked last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Automation.Grammar;
using Lantedor.Platform.Interfaces.Rules;
using Lantedor.Platform.Windows.Data.Rules;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Xunit;
using ParamType = Lantedor.Synergis.Common.Enumerations.Correlation.ExtendedSearchParameterType;

// Mono's WindowsBase registers dependency properties in a dictionary that is not thread-safe: the classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lantedor.Platform.Windows.Data.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// The first operator passed becomes DefaultOperator; the rest are the other allowed
        /// choices.
        /// </summary>
        private sealed class Field : IFieldDescriptor
        {
            public Field(string name, ParamType type, params OperatorType[] operators)
            {
                FieldName = name;
                Type = type;
                SupportedOperators = operators.ToList();
            }

            public OperatorType DefaultOperator => SupportedOperators[0];
            public string FieldName { get; }
            public string MetadataFieldName => null;
            public string DisplayName => FieldName;
            public SmallImage Icon => default;
            public IList<OperatorType> SupportedOperators { get; }
            public ParamType Type { get; }
        }

        /// <summary>The id of a built-in event as rules name it: its number in the last four bytes.</summary>
        private static string Event(EventType type)
        {
            // For a value of 5 on a little-endian machine, bytes 12 to 15 are 05 00 00 00 and the
            // text is {00000000-0000-0000-0000-000005000000}; every other byte stays zero.
            var bytes = new byte[16];
            BitConverter.GetBytes((int)type).CopyTo(bytes, 12);
            return new Guid(bytes).ToString("B");
        }

        private static ConditionModel Model(string name, ParamType type, object value, params OperatorType[] operators)
        {
            var model = ConditionModelBuilder.Build(null, new Field(name, type, operators));
            model.Value = value;
            return model;
        }

        [Fact]
        public void ConditionModelsWriteARuleThatParsesBackIntoTheSameRule()
        {
            var door = Guid.NewGuid();
            var plate = Model("Plate", ParamType.StringOption, new List<string> { " ab ", "c d" }, OperatorType.Equal, OperatorType.In);
            // Set after building because the descriptor lists Equal first, while a list value
            // needs In.
            plate.Operator = OperatorType.In;
            var models = new[]
            {
                Model("Source", ParamType.Entity, door, OperatorType.Equal),
                plate,
                Model("Speed", ParamType.IntOption, 80.6, OperatorType.GreaterThan),
                Model("Flag", ParamType.BoolOption, true, OperatorType.Equal),
            };
            // The event condition comes first, then each model adds one condition, all joined with
            // and.
            var text = $"[EventType] = {Event(EventType.DoorForced)} and " + string.Join(" and ", models.Select(m => m.GetCondition()));

            var rule = (ExtractedRule)RuleDefinitionParser.Extract(text);

            Assert.True(RuleDefinitionParser.IsValid(text));
            Assert.True(rule.HasValidSourceConditions());
            Assert.Equal(new[] { Guid.Parse(Event(EventType.DoorForced)) }, rule.Triggers);
            Assert.Equal(new[] { door }, rule.ExtractEntities());
            var conditions = rule.InitialConditions;
            // Conditions come back in the order written, EventType first.
            Assert.Equal(new[] { "EventType", "Source", "Plate", "Speed", "Flag" }, conditions.Select(c => c.FieldName));
            Assert.Equal(new[] { OperatorType.Equal, OperatorType.Equal, OperatorType.In, OperatorType.GreaterThan, OperatorType.Equal }, conditions.Select(c => c.Operator).ToArray());
            // Skip(1) leaves out the event; the strings come back trimmed (" ab " becomes "ab",
            // the inner space of "c d" stays) and the integer field rounds 80.6 to 81.
            Assert.Equal(new object[] { door, new List<string> { "ab", "c d" }, 81, true }, conditions.Skip(1).Select(c => c.Value));
        }
    

        [Fact]
        public void InvalidRuleIsRefusedAndExtractsAsEmpty()
        {
            var forced = $"[EventType] = {Event(EventType.DoorForced)}";

            // Blank text, a condition without a value and an unknown form are all invalid.
            Assert.False(RuleDefinitionParser.IsValid(" "));
            Assert.False(RuleDefinitionParser.IsValid("[Plate] = "));
            Assert.False(RuleDefinitionParser.IsValid("after 5"));
            // Version 1 text extracts with no states, and the source validator does not accept
            // version 1 at all.
            Assert.Empty(RuleDefinitionParser.Extract(forced, version: 1).States);
            Assert.Throws<NotSupportedException>(() => SourceEntityValidator.IsValid(forced, 1));
        }

        [Fact]
        public void EventThatNeedsASourceNeedsAValidSourceInEveryBranch()
        {
            var forced = $"[EventType] = {Event(EventType.DoorForced)}";
            var source = $"[Source] = {Guid.NewGuid():B}";

            // DoorForced needs a source: a non-empty Source compared with = makes it valid, while
            // the Unknown event is valid with none.
            Assert.True(SourceEntityValidator.IsValid($"{forced} and {source}", 0));
            Assert.True(SourceEntityValidator.IsValid($"[EventType] = {Event(EventType.Unknown)}", 0));
            Assert.False(SourceEntityValidator.IsValid(forced, 0));
            // Each remaining case fails: an empty Guid as source, a != source, an or branch
            // without a source, and != on the event itself.
            Assert.False(SourceEntityValidator.IsValid($"{forced} and [Source] = {Guid.Empty:B}", 0));
            Assert.False(SourceEntityValidator.IsValid($"{forced} and {source.Replace("=", "!=")}", 0));
            Assert.False(SourceEntityValidator.IsValid($"({forced} and {source}) or {forced}", 0));
            Assert.False(SourceEntityValidator.IsValid($"[EventType] != {Event(EventType.DoorForced)}", 0));
        }

        [Fact]
        public void CountConditionBecomesAPostConditionWhoseEntitiesAreExtracted()
        {
            var record = Guid.NewGuid();
            var camera = Guid.NewGuid();

            // The count expression names a record type Guid, a condition on Source, and a
            // threshold of 2 compared with >=.
            var rule = (ExtractedRule)RuleDefinitionParser.Extract(
                $"[EventType] = \"{Event(EventType.AccessGranted)}\" and count({record:B} where [Source] = \"{camera}\") >= 2");

            var post = Assert.Single(rule.PostConditions);
            // The count is joined to the event condition with and, hence the AND binding operator.
            Assert.Equal((record, 2, OperatorType.GreaterThanOrEqual, LogicalOperatorType.AND), (post.RecordType, post.Count, post.Operator, post.BindingOperator));
            Assert.Equal("Source", Assert.Single(post.Conditions).FieldName);
            // The camera is found inside the count's condition, and the quoted event Guid still
            // makes one trigger.
            Assert.Equal(new[] { camera }, rule.ExtractEntities());
            Assert.Single(rule.Triggers);
        }

        [Fact]
        public void VariableAndRadiusConditionsKeepWhatTheUserChose()
        {
            var speed = Model("Speed", ParamType.IntOption, 50, OperatorType.LessThan);
            // With a variable set, the condition compares Speed to the Limit field instead of a
            // fixed value.
            speed.Variable = new Field("Limit", ParamType.IntOption, OperatorType.Equal);
            var radius = Model("Radius", ParamType.Radius, "1.5 km", OperatorType.In);

            var rule = RuleDefinitionParser.Extract($"[EventType] = {Event(EventType.Entry)} and {speed.GetCondition()} and {radius.GetCondition()}");

            var variable = rule.InitialConditions[1];
            Assert.Equal(("Speed", OperatorType.LessThan, "Limit"), (variable.FieldName, variable.Operator, variable.Variable));
            var distance = rule.InitialConditions[2];
            // The text "1.5 km" becomes the value 1500 (1.5 × 1000), while what the user typed is
            // kept under the userInput attribute.
            Assert.Equal(("Radius", OperatorType.In, (object)1500, "1.5 km"), (distance.FieldName, distance.Operator, distance.Value, distance.Attributes["userInput"]));
        }

        [Fact]
        public void OperatorTypesConvertToGrammarLiteralsAndBack()
        {
            // Covers every operator offered for string and long parameters plus In and NotIn; each
            // literal name must parse to a grammar operator that maps back to the same type.
            foreach (var type in RulesHelper.ExtractOperators(ParamType.String).Concat(RulesHelper.ExtractOperators(ParamType.Long)).Concat(new[] { OperatorType.In, OperatorType.NotIn }))
            {
                Assert.True(OperatorMapper.TryParse(RulesHelper.GetLiteralName(type), out var grammar));
                Assert.Equal(type, grammar.ToOperatorType());
            }

            // BeginsWith has no OperatorType counterpart and maps to UnDefined.
            Assert.Equal(OperatorType.UnDefined, ParameterComparison.BeginsWith.ToOperatorType());
        }
    }
}
