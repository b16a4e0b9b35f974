// Stand-in for the host platform's PTZ command of a sequence step (Lantedor.Synergis.Common.Enumerations.PatternPresetCommand).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum PatternPresetCommand
    {
        GOTO,
    }
}
