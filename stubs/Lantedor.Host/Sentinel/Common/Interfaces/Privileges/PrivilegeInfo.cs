// Stand-in for the host's state of a privilege for the logged-on user.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.Privileges
{
    public class PrivilegeInfo
    {
        public PrivilegeInfo(Privilege privilege, bool isGranted)
        {
            Privilege = privilege;
            IsGranted = isGranted;
        }

        public Privilege Privilege { get; }
        public bool IsGranted { get; }
    }
}
