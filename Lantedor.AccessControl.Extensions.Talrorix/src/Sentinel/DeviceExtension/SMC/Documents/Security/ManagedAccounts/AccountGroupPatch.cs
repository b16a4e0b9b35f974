namespace Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts
{
    /// <summary>
    /// The accounts of one group the host manages on the unit; the unit replaces the group's accounts with these.
    /// </summary>
    public sealed class AccountGroupPatch
    {
        public AccountGroupPatch(ManagedAccount[] loginAccounts, string group)
        {
            LoginAccounts = loginAccounts ?? new ManagedAccount[0];
            Group = group;
        }

        public ManagedAccount[] LoginAccounts { get; }

        public string Group { get; }
    }
}
