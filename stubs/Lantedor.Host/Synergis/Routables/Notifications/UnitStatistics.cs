// Stand-in for the host platform's statistics a unit reports (members as the code names them).
namespace Lantedor.Synergis.Routables.Notifications
{
    public enum UnitStatistics
    {
        MainMemory,
        AddOnMemory,
        ExpansionCardType,
        TargetExpansionCard,
        CredentialsLimit,
        CredentialCount,
    }
}
