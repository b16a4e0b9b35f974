// Stand-in for the host platform's annotation (metadata) field of the licence plate report settings.
using System;
using System.Collections.Generic;
using Lantedor.LicensePlateManagement.Common.Enumerations;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Sentinel.Common.Interfaces.CustomFields;

namespace Lantedor.Synergis.Common.Interfaces.XmlBusinessObject
{
    public class Metadata : IMetadata
    {
        public string FieldName { get; set; }

        public MetadataType Type { get; set; }

        public Guid CustomFieldGuid { get; set; }

        public CustomFieldType ValueType { get; set; }

        public List<string> KnownValues { get; set; }
    }
}
