/*
 * Result codes carried in SystemError.ErrorType, with Success fixed at 0 and every later member
 * numbered by its position.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.Enumerations
{
    [Serializable]
    [DataContract(Name = "ErrorType", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common.Enumerations")]
    public enum ErrorType
    {
        [EnumMember]
        Success = 0,
        /// <summary>
        /// Values after Success are implicit, so Failure is 1 and EmptyQuery is 12; inserting a
        /// member renumbers every member after it.
        /// </summary>
        [EnumMember]
        Failure,
        [EnumMember]
        LicenseCheckFailed,
        [EnumMember]
        TooManyResults,
        [EnumMember]
        ConstraintViolation,
        [EnumMember]
        DeleteForeignKeyViolation,
        [EnumMember]
        RecursionViolation,
        [EnumMember]
        ProxyDeniedModifications,
        [EnumMember]
        UserLackPrivilege,
        [EnumMember]
        ChangePasswordFailed,
        [EnumMember]
        InvalidUserName,
        [EnumMember]
        RemoteProxyDeniedModifications,
        [EnumMember]
        EmptyQuery
    }
}
