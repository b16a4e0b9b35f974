// Stand-in for the host platform's query the correlation engine sends to a data source.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Sentinel.Common.DataSet.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;

namespace Lantedor.Sentinel.Common.DataSet.Correlation
{
    public class CorrelationDataSourceQuery
    {
        public bool UseDeviceTimeZone { get; set; }
        public Guid Instigator { get; set; }
        public Guid UserToImpersonate { get; set; }
        public string TokenString { get; set; }
        public Dictionary<Guid, EntityType> QueryEntities { get; set; } = new Dictionary<Guid, EntityType>();
        public int MaxResultsCount { get; set; }
        public DateTimeRange TimeRange { get; set; }
        public Collection<CorrelationSearchParameter> AdditionalParameters { get; set; } = new Collection<CorrelationSearchParameter>();
        public List<CustomFieldFilter> CustomFields { get; set; } = new List<CustomFieldFilter>();
        public string CultureName { get; set; }
    }
}
