/*
 * Data contract base for user management replies, holding a single error code. The internal
 * constructor keeps construction and subclassing inside this assembly.
 */
using System.Runtime.Serialization;

namespace Lantedor.UnitAssistant.Security.Interface.UserManagement.Routables
{
    [DataContract]
    public class UserManagementGenericResponse
    {
        internal UserManagementGenericResponse(UserManagementErrorCode result)
        {
            Result = result;
        }

        [DataMember]
        public UserManagementErrorCode Result { get; private set; }
    }
}
