// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.User.UserBurningConfiguration (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.User
{
    public class UserBurningConfiguration
    {
    }
}
