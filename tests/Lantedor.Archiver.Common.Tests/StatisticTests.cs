/*
 * Checks that statistics act as dictionary keys by their two names, not by their value, so a newer
 * reading replaces an older one.
 */
using System.Collections.Generic;
using Lantedor.Archiver.Common.Statistics;
using Lantedor.Drawing;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class StatisticTests
    {
        [Fact]
        public void UpdatedStatisticReplacesTheOldOneByIdentityNotValue()
        {
            var latest = new Dictionary<IStatistic, IStatistic>();
            var first = new Statistic<int>("Camera 1", "Frames", default(StatisticType), 10);
            var update = new Statistic<int>("Camera 1", "Frames", default(StatisticType), 25);
            var other = new Statistic<int>("Camera 2", "Frames", default(StatisticType), 25);

            // first and update share both names and collide as keys; the dictionary keeps first as
            // the key with update as the value, so latest[first] reads 25.
            foreach (var statistic in new UpdateStatisticEventArgs(new List<IStatistic> { first, update, other }).Statistics)
                latest[statistic] = statistic;

            Assert.Equal(2, latest.Count);
            Assert.Equal(25, ((Statistic<int>)latest[first]).Value);
        }
    }
}
