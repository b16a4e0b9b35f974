
/*
 * Declares a dialog that raises protocol-specific PTZ commands through one event.
 */
namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    public interface IPtzSpecificDialog
    {
        event System.EventHandler<PtzSpecificCommandEventsArgs> PtzSpecificCommand;
    }
}
