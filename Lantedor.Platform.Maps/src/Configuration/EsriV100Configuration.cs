namespace Lantedor.Platform.Maps.Configuration
{
    using System.Collections.Generic;
    using Lantedor.Mapping.Interface;

    /// <summary>
    /// The configuration given to an Esri engine of the 100 generation: the configurers of its map servers and of the
    /// local layers, in the order they were built.
    /// </summary>
    public sealed class EsriV100Configuration : IEsriConfiguration
    {
        public EsriV100Configuration(IEnumerable<IEsriConfigurer> configurers)
        {
            Configurers = new List<IEsriConfigurer>(configurers);
        }

        public IList<IEsriConfigurer> Configurers { get; }
    }
}
