// Stand-in for the host platform's contract of a map item that turns toward a smart click (Lantedor.Platform.Interfaces.Maps.ISmartClickCapable).
namespace Lantedor.Platform.Interfaces.Maps
{
    public interface ISmartClickCapable
    {
        SmartClickInformations GetSmartClickInformations();

        void OnSmartClick(SmartClickPosition smartClickPosition);

        /// <summary>Turns the object (a PTZ camera) to the absolute position given.</summary>
        void OnSmartClick(PtzValues ptzValues);
    }
}
