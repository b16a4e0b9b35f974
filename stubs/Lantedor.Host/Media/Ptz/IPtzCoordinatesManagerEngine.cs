// Stand-in for the host media stack's PTZ engine (Lantedor.Media.Ptz.IPtzCoordinatesManagerEngine).
using System;

namespace Lantedor.Media.Ptz
{
    public interface IPtzCoordinatesManagerEngine : IDisposable
    {
    }
}
