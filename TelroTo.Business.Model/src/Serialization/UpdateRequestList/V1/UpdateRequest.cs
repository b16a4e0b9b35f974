using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V1
{
    /// <summary>
    /// A request to bring updates onto the machine: its operations in order, and its state.
    /// </summary>
    public class UpdateRequest
    {
        public Guid Id { get; set; }

        [XmlArray(ElementName = "Operations", IsNullable = false)]
        [XmlArrayItem(Type = typeof(DownloadOperation))]
        [XmlArrayItem(Type = typeof(ExtractOperation))]
        [XmlArrayItem(Type = typeof(InstallOperation))]
        public List<Operation> Operations { get; set; } = new List<Operation>();

        public UpdateRequestState State { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
