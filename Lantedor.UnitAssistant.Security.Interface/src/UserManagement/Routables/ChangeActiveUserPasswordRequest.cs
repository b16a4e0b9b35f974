/*
 * Data contract request asking a unit to change its active user's password. It carries the unit
 * guid and the password in a SecureStringContainer. Its security evaluation demands the
 * ModifyVideoUnits privilege.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Security;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.ActionRequests;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables
{
    [DataContract]
    public class ChangeActiveUserPasswordRequest : IPrivilegedActionRequest
    {
        public ChangeActiveUserPasswordRequest(Guid unitGuid, SecureStringContainer password)
        {
            UnitGuid = unitGuid;
            Password = password;
        }

        [DataMember]
        public Guid UnitGuid { get; private set; }

        [DataMember]
        public SecureStringContainer Password { get; private set; }

        //~ Begin IPrivilegedActionRequest Members
        public void EvaluateSecurityParameters(IPrivilegeCheckContext securityContext,
            IActionRequestContext requestContext)
        {
            // Adds the privilege once for each recipient, so a request with no recipients adds no
            // requirement.
            foreach (var recipient in requestContext.Recipients)
                securityContext.AddRequiredPrivilege(recipient, Privilege.ModifyVideoUnits);
        }
    }
}
