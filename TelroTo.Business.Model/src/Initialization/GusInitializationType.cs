namespace TelroTo.Business.Model.Initialization
{
    /// <summary>
    /// None means the machine has not been initialized in any role.
    /// </summary>
    public enum GusInitializationType
    {
        None,

        /// <summary>
        /// Represents that the current machine has been initialized as a master GUS.
        /// </summary>
        Master,

        /// <summary>
        /// Represents that the current machine has been initialized as a slave machine.
        /// </summary>
        Slave,

        /// <summary>
        /// Represents that the current machine has been initialized as a standalone machine.
        /// </summary>
        Standalone,
        PasswordFromSc,
        NewPasswordFromMaster,
        NewPassword
    }
}
