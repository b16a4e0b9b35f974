// Stand-in for the host platform's state of a Server Admin logon and of its remote-log subscription (Lantedor.ServiceModel.Security.ServerAdminLoginStatus).
namespace Lantedor.ServiceModel.Security
{
    public enum ServerAdminLoginStatus
    {
        WaitingForPassword,
        Connected,
        ConnectionFailed,
        TryConnectionTimeout,
        ConnectionToRemoteLoggerCompleted,
        SubscribingRemoteLoggersSuccessful,
        SubscribingRemoteLoggersFailed
    }
}
