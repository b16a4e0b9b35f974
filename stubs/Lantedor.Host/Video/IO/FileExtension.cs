// Stand-in for the host platform's kinds of video archive files (the extension a reserved file gets).
namespace Lantedor.Video.IO
{
    public enum FileExtension
    {
        G64I,
    }
}
