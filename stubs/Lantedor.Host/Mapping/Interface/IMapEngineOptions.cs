// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): a map engine whose settings are saved in the workspace options.
namespace Lantedor.Mapping.Interface
{
    public interface IMapEngineOptions
    {
        void LoadOptions(byte[] data);
    }
}
