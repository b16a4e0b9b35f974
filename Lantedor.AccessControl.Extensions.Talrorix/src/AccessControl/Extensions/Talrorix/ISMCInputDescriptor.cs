// An input descriptor of a Talrorix (SMC) unit.
using System;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    public interface ISMCInputDescriptor : ISMCDescriptor
    {
        bool CanChangeNONC { get; set; }
        ESupervisedInput SupervisedCapability { get; set; }
        bool NormallyOpen { get; set; }
        ESupervisedInput Supervised { get; set; }
    }
}
