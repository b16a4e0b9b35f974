using Lantedor.Diagnostics;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Async
{
}
