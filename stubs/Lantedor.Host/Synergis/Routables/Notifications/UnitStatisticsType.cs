// Stand-in for the host platform's statistics a unit reports (members as the code names them; the legacy VertX driver
// names four of them otherwise, the same statistics in the same order).
namespace Lantedor.Synergis.Routables.Notifications
{
    public enum UnitStatisticsType
    {
        MainMemory,
        SecondaryMemory,
        ExpansionCardType,
        ActualExpansionCardType,
        MaxMemory,
        NumberOfCredentialsLoaded,
        AddOnMemory = SecondaryMemory,
        TargetExpansionCard = ActualExpansionCardType,
        CredentialsLimit = MaxMemory,
        CredentialCount = NumberOfCredentialsLoaded,
    }
}
