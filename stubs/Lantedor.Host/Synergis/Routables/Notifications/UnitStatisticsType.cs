// Stand-in for the host platform's kinds of unit statistics. The legacy driver names four of them otherwise
// (add-on memory, target expansion card, credentials limit, credential count): the same statistics.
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
