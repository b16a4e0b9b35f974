namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Handles a PTZ command sent by a video content
    /// </summary>
    public delegate void PTZCommandEventHandler(object sender, PTZCommandEventArgs e);

    /// <summary>
    /// Handles the reception of the playback sequence list
    /// </summary>
    public delegate void PlaybackSequenceListReceivedEventHandler(object sender, PlaybackSequenceListEventArgs e);
}
