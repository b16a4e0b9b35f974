// Stand-in for the host platform's licence as a whole (Lantedor.Platform.Interfaces.License.ILicense); the licence document is one.
namespace Lantedor.Platform.Interfaces.License
{
    public interface ILicense
    {
    }
}
