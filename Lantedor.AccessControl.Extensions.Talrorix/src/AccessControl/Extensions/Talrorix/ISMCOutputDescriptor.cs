// An output descriptor of a Talrorix (SMC) unit.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    public interface ISMCOutputDescriptor : ISMCDescriptor
    {
        OutputState StateOnStartup { get; set; }
    }
}
