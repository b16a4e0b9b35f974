/*
 * Maps a unit input state onto the shared InputState enumeration. OffTrouble becomes TroubleClear,
 * Normal becomes Clear, Active becomes Alarm and Trouble stays Trouble.
 */
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
    public static class VertxInputStateExtensionMethods
    {
        public static Lantedor.Synergis.Common.Enumerations.InputState ConvertToDeviceExtensionInputState(this InputState inputState)
        {
            switch (inputState)
            {
                case InputState.OffTrouble:
                    return Lantedor.Synergis.Common.Enumerations.InputState.TroubleClear;
                case InputState.Trouble:
                    return Lantedor.Synergis.Common.Enumerations.InputState.Trouble;
                case InputState.Normal:
                    return Lantedor.Synergis.Common.Enumerations.InputState.Clear;
                case InputState.Active:
                    return Lantedor.Synergis.Common.Enumerations.InputState.Alarm;
                // Any state not listed above, including values cast from unlisted integers, is
                // reported as Unknown rather than throwing.
                default:
                    return Lantedor.Synergis.Common.Enumerations.InputState.Unknown;
            }
        }
    }
}
