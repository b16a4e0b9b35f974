// A reader descriptor of a Talrorix (SMC) unit.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    public interface ISMCReaderDescriptor : ISMCDescriptor
    {
        DeviceReaderType ReaderType { get; set; }
        /// <summary>
        /// Held apart from ReaderType, so the type in use and the types that may be chosen are kept
        /// separately.
        /// </summary>
        List<DeviceReaderType> ConfigurableReaderTypes { get; set; }
        DeviceReaderEncryptionStatus EncryptionStatus { get; set; }
    }
}
