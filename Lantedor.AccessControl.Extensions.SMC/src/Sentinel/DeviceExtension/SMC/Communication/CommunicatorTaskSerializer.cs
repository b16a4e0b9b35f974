/*
 * Declares a public class in the communication namespace that has no members, fields or methods.
 */
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication {
    public class CommunicatorTaskSerializer {
    }
}
