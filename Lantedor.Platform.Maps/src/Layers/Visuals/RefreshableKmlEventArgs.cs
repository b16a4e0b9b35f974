using System;

using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Platform.Maps.Layers.Visuals
{
    /// <summary>
    /// Event arguments to a TimerTick event.
    /// </summary>
    public class RefreshableKmlEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the URL watched by timer.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the entity for the KML layer.
        /// </summary>
        public XmlMapLayerConfiguration XmlLayer { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshableKmlEventArgs"/> class.
        /// </summary>
        /// <param name="url">A new URL.</param>
        /// <param name="xmlLayer">The related XML <see cref="XmlMapLayerConfiguration"/>.</param>
        public RefreshableKmlEventArgs(string url, XmlMapLayerConfiguration xmlLayer)
        {
            // The values are copied from the layer when the tick fires, so later changes to the
            // layer do not reach handlers that are already running.
            Url = url;
            XmlLayer = xmlLayer;
        }
    }
}
