// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): constants of the Esri engine.
using System;

namespace Lantedor.Mapping.Interface
{
    public static class EsriConstants
    {
        /// <summary>The id of the configurer of the local layers (Default.ESRI.xml).</summary>
        public static readonly Guid LocalLayersConfigurer = new Guid("5B0C3D2E-8A41-4F6B-9C7D-1E2F3A4B5C6D");
    }
}
