// Stand-in for the host platform's Lantedor.Synergis.Reporting.RDL.RdlSource (a data table and the fields an RDL data set takes from it).
using System;
using System.Collections.Generic;
using System.Data;

namespace Lantedor.Synergis.Reporting.RDL
{
    public class RdlSource
    {
        public RdlSource(DataTable data)
        {
            Guard.ArgumentNotNull(data, nameof(data));
            Data = data;
        }

        /// <summary>The name of the RDL data source.</summary>
        public Guid Id { get; } = Guid.NewGuid();

        public DataTable Data { get; }

        public IList<RdlField> Fields { get; } = new List<RdlField>();
    }
}
