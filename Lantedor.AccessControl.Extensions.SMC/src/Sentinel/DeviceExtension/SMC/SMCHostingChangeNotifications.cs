/*
 * Shared singleton that reacts to gaining or losing ownership of a unit only by checking that the
 * descriptor is an SMCDescriptor; it keeps no state and starts no work.
 */
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Sentinel.DeviceExtension.SMC.Stores;
using SMC.Protocol;
using CcrWorkflow.Ccr;
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Lantedor.AccessControl.Extensions.Talrorix;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class SMCHostingChangeNotifications : IHostingChangeAware
    {
        public static IHostingChangeAware Instance = new SMCHostingChangeNotifications();

        public void OnOwnershipGained(IUnitConnectionInfo connectionInfo, IDeviceExtensionDescriptor descriptor)
        {
            // Both ownership callbacks perform the same type check on the descriptor and nothing
            // else.
            Lantedor.Guard.ObjectIsInstanceOf<SMCDescriptor>(descriptor, nameof(descriptor));
        }

        public void OnOwnershipLost(IUnitConnectionInfo connectionInfo, IDeviceExtensionDescriptor descriptor)
        {
            Lantedor.Guard.ObjectIsInstanceOf<SMCDescriptor>(descriptor, nameof(descriptor));
        }
    }
}
