/*
 * Windows service control by name: startup type, running check, and start and stop reporting
 * success as a bool.
 */
namespace TelroTo.Common.Helpers
{
    public interface IServiceManager
    {
        StartupType GetStartupType(string serviceName);
        
        bool IsServiceRunning(string serviceName);
        
        bool StartService(string serviceName);
        
        bool StopService(string serviceName);

        string GetDatabaseServiceName();
    }
}
