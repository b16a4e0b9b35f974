// Stand-in for the host platform's service model: marks the End half of an asynchronous pair.
using System;

namespace Lantedor.ServiceModel
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class EndAsynchronousMethodAttribute : Attribute
    {
        public EndAsynchronousMethodAttribute(string beginName)
        {
            BeginName = beginName;
        }

        public string BeginName { get; }
    }
}
