// Stand-in for AForge.Video.NewFrameEventHandler: the handler of a video source's new frames.
namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
}
