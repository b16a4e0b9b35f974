// Stand-in for the host platform's reader of a schedule's coverage XML. The tree's own plain form:
//   <Coverage Type="Daily|Weekly|Specific|DailyRepetition">
//     <Range Start="08:00:00" End="17:00:00" [Day="Monday"] [Date="2026-12-24"] [StartOffset="SameDay"] [EndOffset="NextDay"] />
//   </Coverage>
// Weekly ranges name their day, specific ones their date (a date with no range is the whole day); an empty text or
// another kind covers nothing.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Lantedor.Sentinel.Common.Config;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public static class CoverageSerializer
    {
        public static CoverageBase Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return new NullCoverage();
            var root = XElement.Parse(xml);
            var ranges = root.Elements("Range").ToList();
            switch ((string)root.Attribute("Type"))
            {
                case "Daily":
                    var daily = new DailyCoverage();
                    ranges.ForEach(r => daily.AddCoverage(new AtomicCoverage(TimeOf(r, "Start"), TimeOf(r, "End"))));
                    return daily;
                case "Weekly":
                    var weekly = new WeeklyCoverage();
                    ranges.ForEach(r => weekly.AddCoverage(new AtomicCoverage(TimeOf(r, "Start"), TimeOf(r, "End")),
                        (WeekDays)(1 << (int)Enum.Parse(typeof(DayOfWeek), (string)r.Attribute("Day")))));
                    return weekly;
                case "DailyRepetition":
                    var fuzzy = new FuzzyDailyCoverage();
                    ranges.ForEach(r => fuzzy.AddCoverage(Fuzzy(r)));
                    return fuzzy;
                case "Specific":
                    var specific = new SpecificCoverage();
                    foreach (var r in ranges)
                    {
                        var date = new Date(DateTime.ParseExact((string)r.Attribute("Date"), "yyyy-MM-dd", CultureInfo.InvariantCulture));
                        if (r.Attribute("Start") == null)
                        {
                            specific.AddCoverage(date);
                            continue;
                        }
                        var day = new FuzzyDailyCoverage();
                        day.AddCoverage(Fuzzy(r));
                        specific.AddCoverage(date, day);
                    }
                    return specific;
                default:
                    return new NullCoverage();
            }
        }

        private static Time TimeOf(XElement range, string name)
            => new Time(TimeSpan.Parse((string)range.Attribute(name), CultureInfo.InvariantCulture));

        private static FuzzyAtomicCoverage Fuzzy(XElement range)
            => new FuzzyAtomicCoverage(TimeOf(range, "Start"), OffsetOf(range, "StartOffset"), TimeOf(range, "End"), OffsetOf(range, "EndOffset"));

        private static CoverageDayOffset OffsetOf(XElement range, string name)
            => range.Attribute(name) == null ? CoverageDayOffset.SameDay : (CoverageDayOffset)Enum.Parse(typeof(CoverageDayOffset), (string)range.Attribute(name));
    }
}
