/*
 * Kinds of gateway file, numbered from zero, so Root is the default value.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;

public enum GatewayFileType
{
    Root,

    Configuration,

    Format,

    Network,

    App,

    StartupScript
}
