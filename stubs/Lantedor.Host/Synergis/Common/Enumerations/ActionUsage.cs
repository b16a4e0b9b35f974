// Stand-in for the host platform's contexts an action is configured in (flags).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [Flags]
    public enum ActionUsage
    {
        None = 0,
        Action = 1,
        HotAction = 2,
        Rule = 4,
        GlobalRule = 8,
        Reaction = 16,
        OneShot = 32,
        CreateNew = 64,
        DynamicEmail = 128,
        EmailActionCustomWithLocalization = 256,
        BeautificationInterface = 512,
        AllActions = Action | HotAction | Rule | GlobalRule | Reaction | OneShot,
    }
}
