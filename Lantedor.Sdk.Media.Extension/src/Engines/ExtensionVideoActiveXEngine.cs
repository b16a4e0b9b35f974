/*
 * Adapts an ActiveX control extension to the video engine base. Initialize takes the first
 * multicast video stream from the player configuration and passes it to the extension, together
 * with the compositor's primary output control cast to Canvas. Clean, and disposal through it,
 * calls the extension's Clean only when an extension is present.
 */
using System.Linq;
using System.Windows.Controls;
using Lantedor.Media.Core;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Media.Core.Helpers;
using Lantedor.Media;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    sealed class ExtensionVideoActiveXEngine : ExtensionVideoEngineBase<IActiveXControlExtension>
    {
        #region Constructor

        public ExtensionVideoActiveXEngine(IActiveXControlExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session, capabilitySet)
        {
        }

        #endregion

        #region Dispose Callflow

        protected override void OnDispose()
        {
            Clean();
        }

        #endregion

        #region Public methods

        internal void Clean()
        {
            if(this.Extension != null)
            {
                this.Extension.Clean();
            }
        }

        internal bool Initialize(IMediaPlayerConfiguration configuration)
        {
            // FirstOrDefault yields null when no multicast video stream exists, and a missing
            // compositor yields a null canvas. Both nulls are passed on as they are.
            var streamInfo = configuration.StreamSpecifications.Streams.Get(StreamingType.Video, StreamingMode.Multicast).FirstOrDefault();
            // Not starting playback there

            return this.Extension.Initialize(streamInfo, (Canvas)configuration.RenderingSpecifications.Compositor?.PrimaryOutputControl);
        }

        #endregion


    }
}
