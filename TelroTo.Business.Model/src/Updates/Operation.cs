/*
 * Base for download, extract and install steps. Each instance gets a fresh Guid when created and
 * may carry an optional request id.
 */
using System;

namespace TelroTo.Business.Model.Updates
{
    public abstract class Operation
    {
        protected Operation()
        {
            Id = Guid.NewGuid();
        }

        public Guid Id { get; set; }

        public Guid? RequestId { get; set; }
    }
}
