/*
 * Data contract for a user account: first and last names, login name, password, active flag, a
 * password-change flag and the password expiration date.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [DataContract(Name = "UserInfo", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class UserInfo
    {
        [DataMember]
        public string FirstName { get; set; }
        /// <summary>
        /// Id and LoginName are required; a message lacking either fails to deserialize, while the
        /// other members fall back to their type defaults.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }
        [DataMember]
        public bool IsActif { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember(IsRequired = true)]
        public string LoginName { get; set; }
        [DataMember]
        public bool NeedChangePassword { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public DateTime PasswordExpirationDate { get; set; }

        public UserInfo()
        {

        } 
    }
}
