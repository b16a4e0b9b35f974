// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Joystick.IJoystick (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Joystick
{
    public interface IJoystick
    {
    }
}
