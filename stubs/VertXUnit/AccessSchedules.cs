// The unit's time rule for a card, from the files the host sent: an access group's line of AccessLvls ("group door
// schedule door schedule …") names the schedules of its doors; a schedule's intervals are the Schedules file's lines,
// "i id weekday interval h m s h m s" (weekday 0 is Sunday) or "h id holiday interval h m s h m s" for a date the
// Holidays file gives ("holiday month day year"); an interval's end second is part of it. Lines starting "#" are comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VertXUnit
{
    internal static class AccessSchedules
    {
        /// <summary>Whether one of the access groups grants a door under a schedule that covers the unit's time.</summary>
        public static bool Allow(Unit unit, IEnumerable<string> groups, DateTime now)
        {
            var schedules = new HashSet<string>(Lines(unit, "AccessLvls").Where(f => groups.Contains(f[0]))
                .SelectMany(f => f.Skip(2).Where((s, i) => i % 2 == 0)));
            var today = Lines(unit, "Holidays").Where(f => f.Length >= 4 && f[1] == now.Month.ToString() && f[2] == now.Day.ToString() && f[3] == now.Year.ToString())
                .Select(f => f[0]).ToList();
            var time = now.TimeOfDay;
            return Lines(unit, "Schedules").Any(f => f.Length >= 10 && schedules.Contains(f[1])
                && (f[0] == "i" && f[2] == ((int)now.DayOfWeek).ToString() || f[0] == "h" && today.Contains(f[2]))
                && Time(f, 4) <= time && time < Time(f, 7) + TimeSpan.FromSeconds(1));
        }

        private static TimeSpan Time(string[] f, int at) => new TimeSpan(int.Parse(f[at]), int.Parse(f[at + 1]), int.Parse(f[at + 2]));

        private static IEnumerable<string[]> Lines(Unit unit, string file)
        {
            var path = unit.LocalPath(Unit.ConfigFolder + file);
            return File.Exists(path)
                ? File.ReadAllLines(path).Where(l => !l.StartsWith("#")).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where(f => f.Length > 0)
                : Enumerable.Empty<string[]>();
        }
    }
}
