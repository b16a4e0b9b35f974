using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security;
using Microsoft.FSharp.Core;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts
{
    /// <summary>
    /// A log-on account the host keeps on the unit (for a peer unit or an integration such as the intrusion manager).
    /// The password is None when it must stay as it is on the unit.
    /// </summary>
    public sealed class ManagedAccount
    {
        public ManagedAccount(string username, FSharpOption<string> password, CertificateId[] certificates,
            bool isUpdatedPasswordReversible, bool isLogOnDisabled, string description)
        {
            Username = username;
            Password = password;
            Certificates = certificates ?? new CertificateId[0];
            IsUpdatedPasswordReversible = isUpdatedPasswordReversible;
            IsLogOnDisabled = isLogOnDisabled;
            Description = description;
        }

        public string Username { get; }

        public FSharpOption<string> Password { get; }

        public CertificateId[] Certificates { get; }

        public bool IsUpdatedPasswordReversible { get; }

        public bool IsLogOnDisabled { get; }

        public string Description { get; }

        public override string ToString() => $"account {Username}";
    }
}
