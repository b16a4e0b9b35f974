namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    /// <summary>
    /// User management error codes.
    /// </summary>
    public enum UserManagementErrorCode
    {
        /// <summary>
        /// Success.
        /// </summary>
        Success,

        /// <summary>
        /// Unknown error.
        /// </summary>
        UnexpectedError,

        /// <summary>
        /// Unit not found.
        /// </summary>
        UnitNotFound,

        /// <summary>
        /// Proxy error.
        /// </summary>
        ProxyError,

        /// <summary>
        /// Request failed.
        /// </summary>
        RequestFailed,

        /// <summary>
        /// Account is blocked.
        /// </summary>
        AccountBlocked,

        /// <summary>
        /// Unauthorized.
        /// </summary>
        Unauthorized,

        /// <summary>
        /// Not secure.
        /// </summary>
        NotSecure,

        /// <summary>
        /// Not supported.
        /// </summary>
        NotSupported,

        /// <summary>
        /// Timeout.
        /// </summary>
        Timeout,

        /// <summary>
        /// Unit already online.
        /// </summary>
        UnitAlreadyOnline,

        /// <summary>
        /// Another operation is already pending.
        /// </summary>
        OperationAlreadyPending,

        /// <summary>
        /// Unit is offline.
        /// </summary>
        UnitOffline
    }
}
