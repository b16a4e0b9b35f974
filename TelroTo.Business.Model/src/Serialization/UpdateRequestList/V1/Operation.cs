using System;
using System.Xml.Serialization;

namespace TelroTo.Business.Model.Serialization.UpdateRequestList.V1
{
    /// <summary>
    /// One step of an update request; the concrete kinds must be listed by XmlInclude here for the
    /// serializer to write and read them through this base.
    /// </summary>
    [XmlInclude(typeof(DownloadOperation))]
    [XmlInclude(typeof(ExtractOperation))]
    [XmlInclude(typeof(InstallOperation))]
    public abstract class Operation
    {
        public Guid Id { get; set; }

        /// <summary>
        /// The request the operation belongs to, or null.
        /// </summary>
        public Guid? RequestId { get; set; }
    }
}
