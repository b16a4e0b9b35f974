/*
 * A PTZ engine over an IPtzExtension. It converts the internal PTZ command type to the SDK command
 * type and forwards each command with its two arguments, and it owns nothing extra to release on
 * dispose.
 */
using Lantedor.Media.Core;
using Lantedor.Sdk.Media.Extension.Video;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    internal sealed class ExtensionVideoPtzEngine : ExtensionVideoEngineBase<IPtzExtension>
    {
        #region Constructors

        public ExtensionVideoPtzEngine(IPtzExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session, capabilitySet)
        {
        }

        #endregion

        #region Methods

        protected override void OnDispose()
        {
        }

        public void ControlPtz(Lantedor.Synergis.Common.Enumerations.PtzCommandType commandType, int arg1, int arg2)
        {
            if (Extension != null)
            {
                // When Extension is null, the command is dropped without error.
                Extension.ControlPtz(EnumerationConverter<Lantedor.Sdk.PtzCommandType>.ConvertToExternal(commandType), arg1, arg2);
            }
        }

        #endregion
    }
}
