// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the configurer of one Esri map server
// (or of the local layers) an Esri engine creates.
namespace Lantedor.Mapping.Interface
{
    public interface IEsriConfigurer
    {
        string Name { get; set; }

        bool UseWebTokenAuthentication { get; set; }

        bool PreferServerSide { get; set; }

        bool IsInDesignMode { get; set; }

        void Initialize(string serverUrl, string username, string password, bool useTokenAuthentication);
    }
}
