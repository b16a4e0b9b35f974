/*
 * Pairs a Guid with a payload of any reference type; both can be given to the constructor or set
 * afterwards.
 */
using System;

namespace TelroTo.Business.Model.Callbacks
{
    public class AsyncCallback<T> where T : class
    {
        public AsyncCallback() { }

        public AsyncCallback(Guid id, T payload)
        {
            Id = id;
            Payload = payload;
        }

        public Guid Id { get; set; }

        public T Payload { get; set; }
    }
}
