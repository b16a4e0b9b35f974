/*
 * Event data carrying a list of statistics. One constructor keeps the caller's list as is, and the
 * other wraps a single statistic in a new one-item list.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Archiver.Common.Statistics 
{
    public class UpdateStatisticEventArgs : System.EventArgs 
    {
        public List<IStatistic> Statistics {get; private set;}

        public UpdateStatisticEventArgs(List<IStatistic> statistics) 
        {
            Statistics = statistics;
        }

        public UpdateStatisticEventArgs(IStatistic statistic) 
        {
            Statistics = new List<IStatistic>();
            Statistics.Add(statistic);
        }
}
}
