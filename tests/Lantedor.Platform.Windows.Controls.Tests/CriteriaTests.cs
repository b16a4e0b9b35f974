/*
 * Tests the report filter criteria: their summaries, XML reading, set-based equality, entity name
 * lists with a length cut-off, enumeration values, and conversion of date and time criteria to
 * data ranges in the user's time zone. ProxyWith builds a fake datastore proxy that supplies
 * entity names and the current user's zone. One test changes the static summary cut-off and resets
 * it in finally, so other tests are not affected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Platform;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Platform.Windows.Data.Tests;
using Lantedor.Sentinel.Windows.Data.DataRanges;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Criterias;
using Xunit;
using ReportingSettings = Lantedor.Synergis.Configuration.ApplicationSettings.Reporting.Settings;

// Mono's WindowsBase registers dependency properties in a dictionary that is not thread-safe: the classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lantedor.Platform.Windows.Controls.Tests
{
    /// <summary>
    /// The resource ids run opposite to declaration order, so sorting by text can be told apart
    /// from declaration order. Unnamed has no id.
    /// </summary>
    public enum Fruit
    {
        [Enumeration(ResourceId = 30)] Pear,
        [Enumeration(ResourceId = 10)] Apple,
        Unnamed,
    }

    /// <summary>The report filters' criteria: what they summarise, how they compare, and what a saved filter keeps.</summary>
    public class CriteriaTests
    {
        /// <summary>
        /// Reads a criteria object from an XML string with XmlSerializer.
        /// </summary>
        private static T Read<T>(string xml) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));

        private static IDatastoreProxy ProxyWith(Dictionary<Guid, string> names, TimeZoneInfo userZone = null)
        {
            // The current user's SelectedTimeZone is userZone, which is null when no zone is
            // given.
            var user = Fake<IBOUser>.Of((n, a) => n == "get_SelectedTimeZone" ? userZone : null);
            // GetEntity answers only for guids in names, with an entity whose Name comes from the
            // dictionary; any other guid gets null.
            var manager = Fake<IEntityManager>.Of((n, a) => n == "get_CurrentUser" ? user
                : n == "GetEntity" && a.Length > 0 && a[0] is Guid g && names.ContainsKey(g) ? Fake<IBOEntity>.Of((m, b) => m == "get_Name" ? names[g] : null) : null);
            return Fake<IDatastoreProxy>.Of((n, a) => n == "get_EntityManager" ? manager : null);
        }

        [Fact]
        public void SimpleCriteriaSummariseTheirValueAndFallBackToNoneWithoutOne()
        {
            Assert.Equal("795", new BooleanCriteria(true).GetSummary(null).Values.Single());
            Assert.Equal("786", new BooleanCriteria(false).GetSummary(null).Values.Single());
            // A string criteria puts its value in quotes after the prefix text.
            Assert.Equal("7276 \"door\"", new StringCriteria("door").GetSummary(null).Values.Single());
            Assert.Null(new StringCriteria().GetSummary(null));
        }

        /// <summary>A saved filter's XML is read back into its criteria (Mono's DependencyObject has no hash code, so writing is not run here).</summary>
        [Fact]
        public void ASavedFilterIsReadBackIntoItsCriteria()
        {
            // From is read even though IsFromChecked is false.
            var numeric = Read<NumericCriteria>("<NumericCriteria From='2.5' To='7' IsFromChecked='false' IsToChecked='true' />");
            Assert.Equal((2.5, 7.0, false, true), (numeric.From, numeric.To, numeric.IsFromChecked, numeric.IsToChecked));

            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            // The included and excluded guids are given as element text.
            var entities = Read<EntityCriteria>($"<EntityCriteria RequiresExpansion='true'><IncludedEntities>{a}</IncludedEntities><ExcludedEntities>{b}</ExcludedEntities></EntityCriteria>");
            Assert.True(entities.Equals(new EntityCriteria { IncludedEntities = { a }, ExcludedEntities = { b }, RequiresExpansion = true }));

            // EnumCriteriaOfFruit is the element name XmlSerializer uses for EnumCriteria<Fruit>.
            Assert.Equal(Fruit.Apple, Read<EnumCriteria<Fruit>>("<EnumCriteriaOfFruit><Value>Apple</Value></EnumCriteriaOfFruit>").Value.Single());

            var time = Read<DateTimeCriteria>("<DateTimeCriteria IsRelativeInFuture='true' Quanta='3' TimeUnit='Hours' Extra='kept' />");
            // No attribute sets absolute bounds, so IsAbsolute reads as false.
            Assert.Equal((false, true, 3, RelativeTimeUnit.Hours), (time.IsAbsolute, time.IsRelativeInFuture, time.Quanta, time.TimeUnit));
            Assert.Equal("kept", time.CompatibilityAttributes.Single().Value); // an unknown attribute survives
        }

        [Fact]
        public void CriteriaOnTheSameSetsAreEqualWhateverTheOrder()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            var ab = new EntityCriteria { IncludedEntities = { a, b } };
            // The included guids compare as sets, so order does not matter; RequiresExpansion
            // takes part in equality.
            Assert.True(ab.Equals(new EntityCriteria { IncludedEntities = { b, a } }));
            Assert.False(ab.Equals(new EntityCriteria { IncludedEntities = { a } }));
            Assert.False(ab.Equals(new EntityCriteria { IncludedEntities = { a, b }, RequiresExpansion = true }));

            var one = new DataTypeCriteria { DataTypes = { a } };
            var two = new DataTypeCriteria { DataTypes = { b, a } };
            Assert.True(two.Equals(new DataTypeCriteria { DataTypes = { a, b } }));
            Assert.False(two.Equals(one));
            Assert.False(one.Equals(two)); // fewer data types are another filter, not the same one
        }

        [Fact]
        public void AnEntitySummaryNamesTheEntitiesSortedAndIsTrimmedAtTheCutOff()
        {
            var names = new Dictionary<Guid, string> { [Guid.NewGuid()] = "Gate", [Guid.NewGuid()] = "Annex", [Guid.NewGuid()] = "Lobby" };
            // Three named entities plus one guid the proxy does not know.
            var criteria = new EntityCriteria { IncludedEntities = names.Keys.Concat(new[] { Guid.NewGuid() }).ToList() }; // one unknown
            var proxy = ProxyWith(names);

            // The unknown guid is skipped and the names are sorted.
            Assert.Equal("Annex, Gate, Lobby", criteria.GetSummary(proxy).Values.Single());
            // The cut-off is a static setting, so it is reset in finally.
            ReportingSettings.SummaryLengthCutOff = 6;
            try
            {
                // With a cut-off of 6, the summary stops after Gate and adds a text plus the count
                // left out, +1 for Lobby.
                Assert.Equal("Annex, Gate, 3441 +1", criteria.GetSummary(proxy).Values.Single());
            }
            finally
            {
                ReportingSettings.SummaryLengthCutOff = null;
            }
            criteria.ExcludedEntities.Add(Guid.NewGuid());
            Assert.Null(criteria.GetSummary(proxy)); // with exclusions the names are not listed
        }

        [Fact]
        public void AnEnumerationCriteriaHoldsEachValueOnceAndNamesThemSorted()
        {
            var criteria = new EnumCriteria<Fruit>();
            // Pear is added twice and kept once; the int 1 is not a Fruit and is ignored. Value
            // keeps the order of insertion.
            criteria.AddItem(Fruit.Pear);
            criteria.AddItem(Fruit.Pear);
            criteria.AddItem(Fruit.Unnamed);
            criteria.AddItem(Fruit.Apple);
            criteria.AddItem(1); // not a Fruit
            Assert.Equal("Pear Unnamed Apple", string.Join(" ", criteria.Value));
            // The summary lists the ids 10 and 30 sorted; Unnamed has no resource id and is left
            // out.
            Assert.Equal("10, 30", criteria.GetSummary(null).Values.Single()); // Unnamed has no text

            criteria.RemoveItem(Fruit.Pear);
            Assert.False(criteria.Contains(Fruit.Pear));
        }

        [Fact]
        public void ADateCriteriaIsValidOnlyWithAForwardRangeAndKeepsItsOperatorsAsARange()
        {
            DateTime from = new DateTime(2020, 3, 5, 14, 0, 0), to = from.AddDays(2);
            Assert.True(new DateTimeCriteria(from, to).IsValid());
            Assert.False(new DateTimeCriteria(to, from).IsValid());
            // With neither bound enabled, a date criteria is not valid.
            Assert.False(new DateTimeCriteria(from, to, false, false).IsValid());
            Assert.True(new DateTimeCriteria(1, RelativeTimeUnit.Days).IsValid());

            // A strict GreaterThan lower bound is not kept as From. The range comes back with an
            // Unlimited lower operator, still holding the from value, while the inclusive upper
            // bound is kept.
            var criteria = DateTimeCriteria.FromDataRange(new DataRange<DateTime>(from, FieldRangeType.GreaterThan, to, FieldRangeType.LessThanOrEqualTo));
            Assert.Equal((true, false, true), (criteria.IsAbsolute, criteria.IsFrom, criteria.IsTo));
            var range = criteria.ToDataRange();
            Assert.Equal((from, FieldRangeType.Unlimited, to, FieldRangeType.LessThanOrEqualTo), (range.LowerBound, range.LowerBoundOperator, range.UpperBound, range.UpperBoundOperator));
        }

        [Fact]
        public void ADateRangeCoversWholeDaysInTheUsersZoneAndATimeRangeOnlyTheOpenSidesItHas()
        {
            var plusTwo = TimeZoneInfo.CreateCustomTimeZone("Plus2", TimeSpan.FromHours(2), "Plus2", "Plus2");
            var proxy = ProxyWith(new Dictionary<Guid, string>(), plusTwo);
            DateTime from = new DateTime(2020, 3, 5, 14, 0, 0), to = new DateTime(2020, 3, 6, 9, 0, 0);

            // In the +2 zone, 5 March 14:00 to 6 March 09:00 widens to whole local days. 5 March
            // 00:00 local is 4 March 22:00 UTC, and the end of 6 March local is 21:59:59.998 UTC.
            var days = DateTimeCriteria.FlattenDate(proxy, new DateTimeCriteria(from, to));
            Assert.Equal(new DateTime(2020, 3, 4, 22, 0, 0), days.LowerBound);
            Assert.Equal(new DateTime(2020, 3, 6, 21, 59, 59, 998), days.UpperBound);

            // Only From is enabled. 14:00 local becomes 12:00 UTC, inclusive, and the open upper
            // side is Unlimited at year 3000.
            var time = DateTimeCriteria.FlattenTime(proxy, new DateTimeCriteria(from, to, true, false));
            Assert.Equal((new DateTime(2020, 3, 5, 12, 0, 0), FieldRangeType.GreaterThanOrEqualTo), (time.LowerBound, time.LowerBoundOperator));
            Assert.Equal((new DateTime(3000, 1, 1), FieldRangeType.Unlimited), (time.UpperBound, time.UpperBoundOperator));

            // The relative range ends at the current UTC time and starts 3 hours earlier.
            var lastHours = DateTimeCriteria.FlattenRelativeTimeRange(new DateTimeCriteria(3, RelativeTimeUnit.Hours));
            Assert.Equal(TimeSpan.FromHours(3), lastHours.UpperBound - lastHours.LowerBound);
            Assert.InRange(lastHours.UpperBound, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
        }

        [Fact]
        public void ASpanFromAReportRowBecomesTheLargestWholeUnit()
        {
            (int, RelativeTimeUnit) Relative(TimeSpan span)
            {
                var criteria = new DateTimeCriteria(new DateTime(2020, 1, 1), new DateTime(2020, 1, 2));
                // Taking a span from a report row turns the criteria relative, whatever absolute
                // range it held.
                criteria.InitializeFromFields(null, "Span", span, null);
                Assert.False(criteria.IsAbsolute);
                return (criteria.Quanta, criteria.TimeUnit);
            }
            Assert.Equal((1, RelativeTimeUnit.Years), Relative(TimeSpan.FromDays(400)));
            Assert.Equal((1, RelativeTimeUnit.Months), Relative(TimeSpan.FromDays(61)));
            // 36 hours is not a whole number of days; the remainder is dropped, giving 1 day.
            Assert.Equal((1, RelativeTimeUnit.Days), Relative(TimeSpan.FromHours(36)));
            Assert.Equal((1, RelativeTimeUnit.Hours), Relative(TimeSpan.FromHours(1)));

            (int, RelativeTimeUnit) Last(TimeSpan span)
            {
                // Starting from 5 weeks shows that every span replaces both the count and the
                // unit.
                var criteria = new TimeSpanCriteria(5, RelativeTimeUnit.Weeks);
                criteria.InitializeFromFields(null, "Span", span, null);
                return (criteria.Quanta, criteria.TimeUnit);
            }
            Assert.Equal((2, RelativeTimeUnit.Months), Last(TimeSpan.FromDays(62)));
            Assert.Equal((30, RelativeTimeUnit.Minutes), Last(TimeSpan.FromMinutes(30)));
            Assert.Equal((1, RelativeTimeUnit.Seconds), Last(TimeSpan.FromSeconds(1))); // not left at 5 weeks
            Assert.Equal(TimeSpan.FromHours(2), TimeSpanCriteria.GetTimeSpan(new TimeSpanCriteria(2, RelativeTimeUnit.Hours)));
            // A null criteria gives a zero span.
            Assert.Equal(TimeSpan.Zero, TimeSpanCriteria.GetTimeSpan(null));
        }
    }
}
