using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.DateAndTime;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Reporting.AutoVu;
using Lantedor.Synergis.Reporting.AutoVu.Enumerations;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Xunit;
using LpmEnums = Lantedor.LicensePlateManagement.Contracts.Enumerations;
using RangeBound = Lantedor.Sentinel.Windows.Data.DataRanges.FieldRangeType;

namespace Lantedor.LicensePlateManagement.Reporting.Tests
{
    public class QueryTests
    {
        [Fact]
        public void AnEnhancedSearchsCriteriaBecomeTheQueryFilters()
        {
            // As a saved LPR report filter holds them (each criteria as JSON), read back and turned into query filters by its report.
            // (Saving them is left out: Mono's DependencyObject.Equals, which the JSON writer calls, is not implemented.)
            string Saved(System.Type criteria, string values) => $"{{\"DependencyObjectType\":{{\"SystemType\":\"{criteria.AssemblyQualifiedName}\"}},{values}}}";
            var byType = new EnhancedCriteria { Name = "D8D19EA3-05BE-4403-8E4A-EBBD257056B1", SerializedCriteria = Saved(typeof(EnumCriteria<HitType>), "\"Value\":[0,3]") };
            var byPlate = new EnhancedCriteria { Name = "84856A44-10FA-446C-9AFB-8E835A9B3579", SerializedCriteria = Saved(typeof(PlateCriteria), "\"Plate\":\"ABC1; XYZ2\",\"IsPartial\":true") };

            var type = Assert.IsType<HitReportQueryFilter>(Assert.Single(byType.ConvertToReportQueryFilters(null)));
            Assert.Equal(HitFilter.Type, type.Name);
            Assert.Equal(new[] { "Hotlist", "SharedPermit" }, ((IEnumerable<LpmEnums.HitType>)type.Value).Select(t => t.ToString()));
            var plates = Assert.IsType<ReadReportQueryFilter>(Assert.Single(byPlate.ConvertToReportQueryFilters(null)));
            Assert.Equal(ReadFilter.PlateList, plates.Name);
            Assert.Equal(new[] { "ABC1", "XYZ2" }, (IEnumerable<string>)plates.Value);
        }

        /// <summary>The recurrence dates a report queries within a period, as UTC start and end pairs.</summary>
        private static IEnumerable<string> Recurrences(RecurrenceDatesCriteria criteria, DateTime fromUtc, DateTime toUtc) =>
            criteria.ComputeRecurrenceDates(new Lantedor.Sentinel.Windows.Data.DataRanges.DataRange<DateTime>(fromUtc, RangeBound.GreaterThanOrEqualTo, toUtc, RangeBound.LessThanOrEqualTo))
                .Select(r => $"{r.StartTime:yyyy-MM-dd HH:mm}-{r.EndTime:yyyy-MM-dd HH:mm}");

        [Fact]
        public void DailyRecurrenceTimesFallOnTheUsersOwnDays()
        {
            // A user in Tokyo (UTC+9) asks for 10 to 12 March, each day from 08:00 to 10:00, then each night from 22:00 to 02:00.
            var daily = new RecurrenceDatesCriteria(TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo"))
            {
                RecurrenceUnitType = DurationUnit.Day, RepeatRate = 1, IsSpecificTime = true,
                TimeFrom = new DateTime(2026, 1, 1, 8, 0, 0), TimeTo = new DateTime(2026, 1, 1, 10, 0, 0)
            };
            var from = new DateTime(2026, 3, 9, 15, 0, 0);
            var to = new DateTime(2026, 3, 12, 15, 0, 0);

            Assert.Equal(new[] { "2026-03-09 23:00-2026-03-10 01:00", "2026-03-10 23:00-2026-03-11 01:00", "2026-03-11 23:00-2026-03-12 01:00" }, Recurrences(daily, from, to));

            daily.TimeFrom = new DateTime(2026, 1, 1, 22, 0, 0);
            daily.TimeTo = new DateTime(2026, 1, 1, 2, 0, 0);
            Assert.Equal(new[] { "2026-03-10 13:00-2026-03-10 17:00", "2026-03-11 13:00-2026-03-11 17:00", "2026-03-12 13:00-2026-03-12 17:00" }, Recurrences(daily, from, to));

            // Each Tuesday from 08:00 to 10:00, over a week and a day from Tuesday 10 March.
            var weekly = new RecurrenceDatesCriteria(TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo"))
            {
                RecurrenceUnitType = DurationUnit.Week, RepeatRate = 1, IsSpecificTime = true, WeekDays = { WeekDays.Tuesday },
                TimeFrom = new DateTime(2026, 1, 1, 8, 0, 0), TimeTo = new DateTime(2026, 1, 1, 10, 0, 0)
            };
            Assert.Equal(new[] { "2026-03-09 23:00-2026-03-10 01:00", "2026-03-16 23:00-2026-03-17 01:00" }, Recurrences(weekly, from, to.AddDays(5)));
        }

        [Fact]
        public void RecurrencesOnFebruary29thComeInEveryLeapYearTheyReach()
        {
            var utc = TimeZoneInfo.Utc;
            var to = new DateTime(2033, 1, 1);
            RecurrenceDatesCriteria Of(DurationUnit unit, int rate) => new RecurrenceDatesCriteria(utc) { RecurrenceUnitType = unit, RepeatRate = rate, RecurrenceType = DateTimeRangeType.Absolute, OnDayNumber = 29, OfMonth = Month.February };

            // Every 12 months on the 29th, from February 2025: each February 29th.
            Assert.Equal(new[] { "2028-02-29 00:00-2028-03-01 00:00", "2032-02-29 00:00-2032-03-01 00:00" }, Recurrences(Of(DurationUnit.Month, 12), new DateTime(2025, 2, 1), to));

            // Every 4 years on February 29th from 2026: no year of that series is a leap year.
            Assert.Empty(Recurrences(Of(DurationUnit.Year, 4), new DateTime(2026, 1, 1), to));

            // Every year on the last Monday of February, from 2016 when it is the 29th: each year's, not only the leap years'.
            var lastMonday = Of(DurationUnit.Year, 1);
            lastMonday.RecurrenceType = DateTimeRangeType.Relative;
            lastMonday.OnTheOrdinal = DayOrdinal.Last;
            lastMonday.OnTheWeekDay = WeekDays.Monday;
            Assert.Equal(new[] { "2016-02-29", "2017-02-27", "2018-02-26", "2019-02-25" }, Recurrences(lastMonday, new DateTime(2016, 1, 1), new DateTime(2019, 12, 31)).Select(r => r.Substring(0, 10)));
        }

        /// <summary>A reads report that takes a server's answer to its query as the proxy hands it over.</summary>
        private sealed class ReadsReport : LprReadsReport
        {
            public void Receive(System.Data.DataSet answer) => MergeQueryResult(new ReportQueryResultReceivedEventArgs { Result = answer });
        }

        [Fact]
        public void ACountOnlyRunKeepsTheCountsOfOtherServersWhenOneAnswersNeitherStatisticsNorReads()
        {
            var report = new ReadsReport { IsReportCountOnly = true };
            var counted = new AutoVuDataSet();
            counted.Tables.Add(new AutoVuDataSet.StatisticsDataTable());
            counted.Statistics.Rows.Add(10);

            report.Receive(counted);
            report.Receive(new AutoVuDataSet());

            Assert.Equal(10, report.TotalCount);
        }

        /// <summary>A hits report that takes a batch of its query's answer as the proxy hands it over.</summary>
        private sealed class HitsReport : LprHitsReport
        {
            public void Receive(System.Data.DataSet answer) => MergeQueryResult(new ReportQueryResultReceivedEventArgs { Result = answer });
        }

        [Fact]
        public void ACountOnlyHitsRunKeepsTheCountsOfOtherBatchesWhenOneHoldsNeitherStatisticsNorHits()
        {
            var report = new HitsReport { IsReportCountOnly = true };
            var counted = new AutoVuDataSet();
            counted.Tables.Add(new AutoVuDataSet.StatisticsDataTable());
            counted.Statistics.Rows.Add(10);

            report.Receive(counted);
            report.Receive(new AutoVuDataSet());

            Assert.Equal(10, report.TotalCount);
        }
    }
}
