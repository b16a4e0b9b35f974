// Stand-in for the host platform's catalogue of vector shapes (drawn by the shape provider). The shapes are not in this tree: only Undefined.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum Shape
    {
        Undefined = 0,
    }
}
