// Stand-in for the host platform's context an action is picked for (Lantedor.Synergis.Common.Interfaces.Actions.ActionUsage).
namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public enum ActionUsage
    {
        Action,
        AllActions,
        BeautificationInterface,
        CreateNew,
        DynamicEmail,
        EmailActionCustomWithLocalization,
        GlobalRule,
        HotAction,
        OneShot,
        Reaction,
        Rule
    }
}
