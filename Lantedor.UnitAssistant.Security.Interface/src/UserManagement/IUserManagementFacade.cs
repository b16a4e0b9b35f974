using Lantedor.Synergis.Routables.Actions.Unit;
using Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule;
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement
{
    /// <summary>
    /// Exposes services to manage active user in units.
    /// </summary>
    public interface IUserManagementFacade : IDisposable
    {
        /// <summary>
        /// Changes the password for the active user on the unit.
        /// </summary>
        /// <param name="unitGuid">GUID of the unit.</param>
        /// <remarks>The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.UserManagement.UserManagementException"/></remarks>
        Task ChangeActiveUserPasswordAsync(Guid unitGuid);

        /// <summary>
        /// Changes the password for the active user on the unit.
        /// </summary>
        /// <param name="unitGuid">GUID of the unit.</param>
        /// <param name="password">The password to set on the unit.</param>
        /// <remarks>The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.UserManagement.UserManagementException"/></remarks>
        Task ChangeActiveUserPasswordAsync(Guid unitGuid, SecureString password);

        /// <summary>
        /// Gets and returns password policy rules for the unit identified by unit GUID.
        /// </summary>
        /// <param name="unitGuid">GUID of the unit.</param>
        /// <returns>Collection of password policy rules of type <see cref="Lantedor.UnitAssistant.Security.Interface.UserManagement.Policy.Rule.IPolicyRule"/></returns>
        /// <remarks>The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.UserManagement.UserManagementException"/></remarks>
        Task<IReadOnlyCollection<IPolicyRule>> GetPasswordPolicyRulesAsync(Guid unitGuid);

        /// <summary>
        /// Gets and returns password change attempts for the unit identified by unit GUID.
        /// </summary>
        /// <param name="unitGuid">GUID of the unit.</param>
        /// <returns>Collection of password change attempts</returns>
        /// <remarks>The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.UserManagement.UserManagementException"/></remarks>
        Task<IReadOnlyCollection<PasswordChangeAttempt>> GetPasswordChangeAttemptsAsync(Guid unitGuid);

        /// <summary>
        /// Recovers unit from password backups without specifying a password.
        /// </summary>
        /// <param name="unitGuid">GUID of the unit.</param>
        /// <remarks>The method throws <see cref="Lantedor.UnitAssistant.Security.Interface.UserManagement.UserManagementException"/></remarks>
        Task RecoverUnitFromPasswordBackupsAsync(Guid unitGuid);
    }
}
