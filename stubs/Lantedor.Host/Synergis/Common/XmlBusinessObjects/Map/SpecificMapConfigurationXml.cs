// Stand-in for the host platform's saved configuration of one specific map
// (Lantedor.Synergis.Common.XmlBusinessObjects.Map.SpecificMapConfigurationXml): its id and its layers.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Map
{
    public class SpecificMapConfigurationXml
    {
        public Guid Id { get; set; }

        public List<LayerXml> Layers { get; set; } = new List<LayerXml>();
    }
}
