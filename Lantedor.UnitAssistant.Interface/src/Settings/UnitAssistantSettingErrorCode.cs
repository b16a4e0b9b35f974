namespace Lantedor.UnitAssistant.Interface.Settings
{
    /// <summary>
    /// Represents a Unit Assistant setting error code.
    /// </summary>
    public enum UnitAssistantSettingErrorCode
    {
        /// <summary>
        /// Success
        /// </summary>
        Success,

        /// <summary>
        /// The entity update failed
        /// </summary>
        UpdateFailed,

        /// <summary>
        /// The PasswordChangeScheduledTime is invalid
        /// </summary>
        InvalidSetting,

        /// <summary>
        /// No role with the specified GUID was found
        /// </summary>
        RoleNotFound,

        /// <summary>
        /// An unexpected error occurred during operation
        /// </summary>
        UnexpectedError,

        /// <summary>
        /// The call returned an error proxy error
        /// </summary>
        ProxyError,

        /// <summary>
        /// The call returned a serialization error
        /// </summary>
        SerializationError,

        /// <summary>
        /// The call timed out
        /// </summary>
        Timeout
    }
}
