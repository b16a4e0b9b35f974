// Stand-in for the host platform's generic event arguments.
using System;

namespace Lantedor
{
    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data) { Data = data; }
        public T Data { get; }
    }
}
