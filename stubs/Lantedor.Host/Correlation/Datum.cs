// Stand-in for the host platform's correlation datum: one record a data source gives the correlation engine.
using System;
using System.Collections.Generic;

namespace Lantedor.Correlation
{
    public class Datum
    {
        public Guid SourceRole { get; set; }
        public Guid DataType { get; set; }
        public Lantedor.Geometry.Coordinate Location { get; set; }
        public DateTime TimestampUtc { get; set; }
        public string SourceId { get; set; }
        public Dictionary<string, string> AdditionalParameters { get; set; }


        /// <summary>The key the datum is known by (source role, data type and source id).</summary>
        public DatumKey DatumKey => new DatumKey(this);
    }
}
