using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    /// <summary>
    /// Defines methods exposed by instances able to convert themselves into InputStateLog items for the Lantedor soft synergis service.
    /// </summary>
    public interface IInputStateConvertible
    {
        /// <summary>
        /// Updates the Inputs' state in the Lantedor soft synergis service from a VertX response object
        /// </summary>
        /// <param name="oExtension">The Vertx extension that hosts both the object passed as parameter and the Input whose state must be updated.</param>
        /// <param name="dtTimestamp">The timestamp of the message being processed</param>
        /// <param name="inputStateLogs">Temporary Log to fill but not dispatch immediately</param>
        /// <remarks>The State information is contained within the vertXResponseObject itself.</remarks>
        void UpdateInputState(ExtensionBase oExtension, DateTime dtTimestamp, List<InputStateLog> inputStateLogs);
    }
}
