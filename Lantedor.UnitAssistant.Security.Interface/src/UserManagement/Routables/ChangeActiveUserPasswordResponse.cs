/*
 * Reply to a password change, holding only the UserManagementErrorCode result it inherits.
 */
using System.Runtime.Serialization;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables
{
    [DataContract]
    public class ChangeActiveUserPasswordResponse : UserManagementGenericResponse
    {
        public ChangeActiveUserPasswordResponse(UserManagementErrorCode result) : base(result)
        {
        }
    }
}
