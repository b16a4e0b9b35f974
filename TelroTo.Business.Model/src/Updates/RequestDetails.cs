using System;

namespace TelroTo.Business.Model.Updates
{
    /// <summary>
    /// A download request recorded on an <see cref="UpdateRequest"/>, so progress and failure of the
    /// update request can be traced through the download it started.
    /// </summary>
    public class RequestDetails
    {
        public Guid Id { get; set; }
    }
}
