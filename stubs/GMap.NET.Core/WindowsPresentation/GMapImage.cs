// Stand-in for GMap.NET.WindowsPresentation.GMapImage (assembly GMap.NET.WindowsPresentation): a tile image kept as its bytes.
namespace GMap.NET.WindowsPresentation
{
    public class GMapImage : PureImage
    {
        public override void Dispose()
        {
            Data?.Dispose();
            Data = null;
        }
    }
}
