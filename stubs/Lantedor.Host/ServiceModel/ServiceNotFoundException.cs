// Stand-in for the platform's error of a service that is gone (Lantedor.ServiceModel.ServiceNotFoundException).
using System;

namespace Lantedor.ServiceModel
{
    [Serializable]
    public class ServiceNotFoundException : Exception
    {
        public ServiceNotFoundException(string message)
            : base(message)
        {
        }
    }
}
