namespace TelroTo.Modules.Core.PrivilegeManager
{
    /// <summary>
    /// The roles an authenticated caller of the update service gets.
    /// </summary>
    public static class GusRoles
    {
        /// <summary>Signed in with the update service password, or an administrator of the directory.</summary>
        public const string Administrator = "Administrator";

        /// <summary>A user of the directory who is not an administrator.</summary>
        public const string User = "User";

        /// <summary>Another update service, signed in with its certificate.</summary>
        public const string UpdateService = "UpdateService";

        /// <summary>Added to an administrator who also gave the debug API key.</summary>
        public const string Debug = "Debug";
    }
}
