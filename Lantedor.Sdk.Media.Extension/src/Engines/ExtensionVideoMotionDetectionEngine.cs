/*
 * Exposes a motion-detection extension through internal types. Configuration and
 * IsMotionDetectionEnabled convert between internal and SDK forms and forward to the extension.
 * Without an extension they read as null or false and ignore writes. The extension's
 * MotionDetected events are marshalled onto EventDispatcher's thread and re-raised with internal
 * args, but only between AttachExtension and DetachExtension.
 */
using System;
using Lantedor.Media.MediaExtensions;
using Lantedor.Codec;
using Lantedor.Media.Events;
using Lantedor.Sdk.Media.Extension.Video;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    sealed class ExtensionVideoMotionDetectionEngine : ExtensionVideoEngineBase<IMotionDetectionExtension>
    {
        public MotionDetectionConfiguration Configuration
        {
            get
            {
                // Each read converts the extension's current configuration anew with ToInternal.
                // No copy is kept in this engine.
                return Extension != null ? Extension.Configuration.ToInternal() : null;
            }
            set
            {
                if (Extension != null)
                {
                    Extension.Configuration = new Sdk.Media.Video.MotionDetectionConfiguration(value);
                }
            }
        }

        public bool IsMotionDetectionEnabled
        {
            get
            {
                // The getter reads the extension's own flag, so it reflects TurnOn and TurnOff
                // only as far as the extension reports them.
                return Extension != null && Extension.IsMotionDetectionEnabled;
            }
            set
            {
                if (Extension == null) return;
                if (value)
                {
                    Extension.TurnOn();
                }
                else
                {
                    Extension.TurnOff();
                }
            }
        }

        public event EventHandler<MotionMapEventArgs> MotionDetected;

        public ExtensionVideoMotionDetectionEngine(IMotionDetectionExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session, capabilitySet)
        {
        }

        protected override void OnDispose()
        {
        }

        private void OnMotionDetected(object sender, Lantedor.Sdk.Media.Video.MotionMapEventArgs e)
        {
            // When called off the dispatcher thread, the method queues itself through BeginInvoke
            // and returns. The queued run passes this check and raises the event, so handlers
            // always run on the dispatcher thread.
            if (!EventDispatcher.CheckAccess())
            {
                EventDispatcher.BeginInvoke(new Action(() => OnMotionDetected(sender, e)));
                return;
            }

            var handler = MotionDetected;
            if (handler != null)
            {
                handler(this, e.ToInternal());
            }
        }

        /// <summary>
        /// Attaches the extension to the engine, once the engine is started
        /// </summary>
        public override void AttachExtension()
        {
            // The engine subscribes its own handler before calling the base attach.
            // DetachExtension mirrors this by unsubscribing before calling the base detach.
            Extension.MotionDetected += OnMotionDetected;
            base.AttachExtension();
        }

        /// <summary>
        /// Detaches the extension from the engine, once the engine is started
        /// </summary>
        public override void DetachExtension()
        {
            Extension.MotionDetected -= OnMotionDetected;
            base.DetachExtension();
        }

    }
}
