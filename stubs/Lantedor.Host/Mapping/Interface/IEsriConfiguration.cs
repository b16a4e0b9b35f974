// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the configuration an Esri engine is given (its server configurers).
namespace Lantedor.Mapping.Interface
{
    public interface IEsriConfiguration
    {
        System.Collections.Generic.IList<IEsriConfigurer> Configurers { get; }
    }
}
