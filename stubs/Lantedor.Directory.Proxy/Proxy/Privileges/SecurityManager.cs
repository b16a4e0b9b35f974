// Stand-in for the host platform's directory security manager: the exception raised when a privilege is missing.
using System;

namespace Lantedor.Directory.Proxy.Privileges
{
    public static class SecurityManager
    {
        public static Exception ThrowPrivilegeException(string message) => new UnauthorizedAccessException(message);
    }
}
