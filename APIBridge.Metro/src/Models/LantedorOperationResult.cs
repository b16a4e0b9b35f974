using System;

namespace APIBridge.Metro.Models
{
    /// <summary>Outcome of a Security Center operation: success, its data, a message and the failure's exception.</summary>
    public class LantedorOperationResult<T>
    {
        public bool Success { get; set; }
        public T Data { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }
        public LantedorOperationType OperationType { get; set; }
    }
}
