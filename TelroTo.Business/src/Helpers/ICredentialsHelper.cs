namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for an credentials helper.
    /// </summary>
    public interface ICredentialsHelper
    {
        /// <summary>
        /// Determines whether [is user admin] [the specified full name].
        /// </summary>
        /// <param name="fullUserName">Full name of the user.</param>
        /// <param name="password">The password.</param>
        /// <returns>
        ///   <c>true</c> if [is user admin] [the specified full name]; otherwise, <c>false</c>.
        /// </returns>
        bool IsUserAdmin(string fullUserName, string password);
    }
}
