// Stand-in for the host platform's process helper (Lantedor.Utils.ProcessHelper): keeps the parent
// process id and the process's role name given at startup.
namespace Lantedor.Utils
{
    public static class ProcessHelper
    {
        public static int ParentProcessId { get; private set; }

        public static string ProcessRoleName { get; private set; }

        public static void EarlyInitializeProcessInfo(int parentProcessId, string processRoleName)
        {
            ParentProcessId = parentProcessId;
            ProcessRoleName = processRoleName;
        }
    }
}
